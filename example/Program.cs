using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then plays Unity's part for the commands read from standard input,
/// one a line: send, frames, show, inspect, and "#" comments. PlayerPrefs are kept in play.prefs
/// (or the file PLAY_PREFS names).
/// </summary>
public static class Program
{
	public static void Main()
	{
		Engine.PrefsFile = Environment.GetEnvironmentVariable("PLAY_PREFS") ?? "play.prefs";
		GameScene.Load();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// A word is "double quoted" (it may hold spaces) or plain.
			string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)")
				.Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			try
			{
				Run(words);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}

	static void Run(string[] words)
	{
		if (words[0] == "frames")
		{
			for (int i = int.Parse(words[1]); i > 0; i--)
			{
				Engine.Frame();
			}
			return;
		}
		if (words[0] != "send" && words[0] != "show" && words[0] != "inspect")
		{
			Console.WriteLine("unknown command: " + words[0]);
			return;
		}
		GameObject go = Find(words[1]);
		if (go == null)
		{
			return;
		}
		if (words[0] == "show")
		{
			Console.WriteLine(Engine.Show(go));
		}
		else if (words[0] == "inspect")
		{
			Console.WriteLine(Engine.Inspect(go));
		}
		else if (words.Length > 3)
		{
			GameObject argument = Find(words[3]);
			if (argument != null)
			{
				go.SendMessage(words[2], argument);
			}
		}
		else
		{
			go.SendMessage(words[2]);
		}
	}

	// An active object by name or path; an unknown one is reported.
	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Console.WriteLine("no active object \"" + name + "\"");
		}
		return go;
	}
}
