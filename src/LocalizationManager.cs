/*
 * Reads every line once, when Instance is first touched; Localize falls back to the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key, from the key=text lines of Resources/Localization.txt.
/// </summary>
public class LocalizationManager
{
	public static LocalizationManager Instance = new LocalizationManager();
	private Dictionary<string, string> _texts = new Dictionary<string, string>();

	LocalizationManager()
	{
		foreach(string line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
		{
			// A count of 2 keeps any later '=' in the text; lines without '=' are skipped, and a
			// repeated key keeps its last text.
			string[] parts = line.Trim().Split('=', 2);
			if(parts.Length == 2)
				_texts[parts[0]] = parts[1];
		}
	}

	public string Localize(string key)
	{
		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}
}
