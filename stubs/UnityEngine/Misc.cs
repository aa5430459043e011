// Stand-in for the Unity engine (not rebuilt): values, time, random numbers, log, saved prefs,
// resources, file and web loading, and the Android bridge (this machine has no device, so the
// call is only printed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && v == this;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		// The upper bound is excluded.
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message);
	}

	// In memory; with Engine.PrefsFile set, kept in that file as "key<TAB>i|s<TAB>value" lines.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal static string file;

		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static void SetInt(string key, int value)
		{
			prefs[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			prefs.Clear();
			Save();
		}

		public static void Save()
		{
			if (file != null)
			{
				File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
			}
		}

		internal static void Load()
		{
			prefs.Clear();
			foreach (string[] parts in File.ReadAllLines(file).Select(line => line.Split('\t')))
			{
				prefs[parts[0]] = parts[1] == "i" ? int.Parse(parts[2]) : parts[2];
			}
		}
	}

	public static class Resources
	{
		// A registered asset, else the text file Resources/<path>.txt beside the program.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			Object asset = Engine.Asset(path);
			return asset == null && File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : asset;
		}
	}

	// Loads at once: a file:// URL or a path from disk, http(s) from the web. A failed load sets
	// error and leaves a blank placeholder texture, as the engine does.
	public class WWW : IDisposable
	{
		string fileName;
		byte[] bytes;

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("http"))
				{
					bytes = new System.Net.Http.HttpClient().GetByteArrayAsync(url).Result;
					fileName = Path.GetFileName(new Uri(url).AbsolutePath);
				}
				else
				{
					string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
					bytes = File.ReadAllBytes(path);
					fileName = Path.GetFileName(path);
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public bool isDone => true;
		public string error { get; private set; }
		public Texture2D texture => new Texture2D(0, 0) { name = fileName };

		public void Dispose()
		{
			bytes = null;
		}
	}

	public class AndroidJavaClass
	{
		string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Console.Out.WriteLine("[Android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}
}
