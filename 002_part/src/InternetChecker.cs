/*
 * True when the device has carrier or local network reachability.
 */
using UnityEngine;

public static class InternetChecker {

	public static bool InternetAllowed() {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
