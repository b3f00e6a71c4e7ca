// Stand-in for the game's servers: starts each part on loopback and runs until it is stopped.
using System;
using System.Threading;

public static class Program
{
	public static void Main()
	{
		Http.Start(int.Parse(Setting("HTTP_PORT", "8080")), Setting("OFFER_CODE", "4"));
		Photon.Start(int.Parse(Setting("PHOTON_PORT", "5055")));
		Thread.Sleep(Timeout.Infinite);
	}

	static string Setting(string name, string fallback)
	{
		return Environment.GetEnvironmentVariable(name) ?? fallback;
	}
}
