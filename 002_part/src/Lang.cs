using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key, read from a file of "key=text" lines. The file holds English only, so English is
/// the language in use whatever the device asks for. A key that is not in the file is shown as
/// the key itself.
/// </summary>
public class Lang {

	private Dictionary<string, string> strings = new Dictionary<string, string>();

	public Lang(TextAsset file, string language) {
		foreach (string line in file.text.Split('\n')) {
			int separator = line.IndexOf('=');
			if (separator > 0) {
				strings[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r');
			}
		}
	}

	public string Language {
		get { return "English"; }
	}

	public string GetString(string key) {
		string text;
		return strings.TryGetValue(key, out text) ? text : key;
	}
}
