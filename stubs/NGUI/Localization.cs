// Stand-in for the NGUI plug-in (not rebuilt): texts come from the `key = value` lines of the
// language's text asset; an unknown key comes back as itself.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	public static Localization instance = new Localization();

	public string currentLanguage = "Chinese";

	Dictionary<string, string> mDictionary;

	public string Get(string key)
	{
		if (mDictionary == null)
		{
			mDictionary = new Dictionary<string, string>();
			TextAsset asset = Resources.Load(currentLanguage) as TextAsset;
			foreach (string line in asset.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq < 0 || line.TrimStart().StartsWith("//"))
				{
					continue;
				}
				mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
		string value;
		return mDictionary.TryGetValue(key, out value) ? value : key;
	}
}
