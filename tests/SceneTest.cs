using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so test classes never run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and the example's scene loaded on a fresh profile, the
/// store unpaid and the carrier money system.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Engine.Reset();
		CmBillingAndroid.Instance.answerPaid = false;
		GameManager.moneySystem = 0;
		GameScene.Load();
	}

	/// <summary>
	/// Quits and starts the game again on the same saved data, through the prefs file the host
	/// keeps between runs.
	/// </summary>
	protected static void Relaunch()
	{
		string file = Path.Combine(Path.GetTempPath(), "relaunch-" + Guid.NewGuid().ToString("N") + ".prefs");
		Engine.PrefsFile = file;
		PlayerPrefs.Save();
		Engine.Reset();
		Engine.PrefsFile = file;
		Engine.PrefsFile = null;
		File.Delete(file);
		GameScene.Load();
	}

	/// <summary>A tap as the host's send delivers it.</summary>
	protected static void Tap(string target, string method, string argument = null)
	{
		GameObject go = Find(target);
		if (argument == null)
		{
			go.SendMessage(method);
		}
		else
		{
			go.SendMessage(method, Find(argument));
		}
	}

	/// <summary>An endless run started from the lobby and its first frame run.</summary>
	protected static void StartRun()
	{
		Tap("UI Controller", "StartToOldGameMode");
		Frames(1);
	}

	protected static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "no active object " + path);
		return go;
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
		}
	}

	/// <summary>What the code prints while <paramref name="action"/> runs.</summary>
	protected static string Output(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter text = new StringWriter();
		Console.SetOut(text);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return text.ToString();
	}

	protected static DataManager Data { get { return DataManager.Instance; } }
	protected static GameManager Game { get { return GameManager.Instance; } }
}
