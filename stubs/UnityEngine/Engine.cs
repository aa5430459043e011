// Stand-in for the Unity engine (not rebuilt): the player loop of this stand-in, for the host and
// the tests. One static world (every live GameObject in creation order), frames of 0.02 s, the
// life-cycle calls found by reflection, and a text "screen" and inspector.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Component> held = new List<Component>();
		internal static bool loading;
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly string[] shown = { "text", "spriteName", "sliderValue", "isChecked", "fillAmount", "isEnabled" };

		// Where PlayerPrefs live between runs; setting it loads the file if there is one.
		public static string PrefsFile
		{
			get => PlayerPrefs.file;
			set
			{
				PlayerPrefs.file = value;
				if (value != null && File.Exists(value))
				{
					PlayerPrefs.Load();
				}
			}
		}

		// Runs build with Awake held back, then wakes the active components in creation order.
		public static void LoadScene(Action build)
		{
			loading = true;
			build();
			loading = false;
			List<Component> added = held;
			held = new List<Component>();
			added.OfType<MonoBehaviour>().ToList().ForEach(Wake);
		}

		// One frame: pending Starts, FixedUpdate (while time runs), Update, coroutines; then the
		// clock moves 0.02 s times the time scale.
		public static void Frame()
		{
			List<MonoBehaviour> all = objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
			List<Coroutine> routines = coroutines.ToList();
			foreach (MonoBehaviour b in all.Where(b => Runs(b) && !b.started))
			{
				b.started = true;
				Call(b, "Start", null);
			}
			foreach (MonoBehaviour b in Time.timeScale > 0 ? all : new List<MonoBehaviour>())
			{
				if (Runs(b) && b.started)
				{
					Call(b, "FixedUpdate", null);
				}
			}
			foreach (MonoBehaviour b in all)
			{
				if (Runs(b) && b.started)
				{
					Call(b, "Update", null);
				}
			}
			foreach (Coroutine c in routines)
			{
				if (c.owner.destroyed)
				{
					coroutines.Remove(c);
				}
				else if (coroutines.Contains(c) && Time.time >= c.until - 0.0001f)
				{
					Step(c);
				}
			}
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
		}

		// Destroys every object; clears prefs (memory only), assets and time.
		public static void Reset()
		{
			objects.ForEach(go => go.components.ForEach(c => c.destroyed = go.destroyed = true));
			objects.Clear();
			coroutines.Clear();
			held.Clear();
			loading = false;
			assets.Clear();
			PlayerPrefs.file = null;
			PlayerPrefs.prefs.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0.02f;
		}

		// Makes asset a prefab-like object outside the scene that Resources.Load(path) returns.
		public static void RegisterAsset(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject go)
			{
				Walk(go, g =>
				{
					objects.Remove(g);
					g.asset = true;
				});
			}
		}

		internal static Object Asset(string path)
		{
			Object asset;
			assets.TryGetValue(path, out asset);
			return asset;
		}

		// The active subtree, two spaces a level, each line the name and what a player would read.
		public static string Show(GameObject go)
		{
			List<string> lines = new List<string>();
			if (go.activeInHierarchy)
			{
				Show(go, 0, lines);
			}
			return string.Join("\n", lines);
		}

		static void Show(GameObject go, int depth, List<string> lines)
		{
			string line = new string(' ', depth * 2) + go.name;
			foreach (Component c in go.components)
			{
				foreach (string member in shown)
				{
					MemberInfo m = c.GetType().GetMember(member, MemberTypes.Field | MemberTypes.Property, BindingFlags.Public | BindingFlags.Instance).FirstOrDefault();
					if (m != null)
					{
						object value = m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c);
						line += member == "text" ? " text=\"" + value + "\"" : " " + member + "=" + Format(value);
					}
				}
			}
			lines.Add(line);
			foreach (Transform child in go.transform.children.Where(t => t.gameObject.activeSelf))
			{
				Show(child.gameObject, depth + 1, lines);
			}
		}

		// Each component's type name, then its public fields and properties (not the engine's
		// base members), one "name = value" a line.
		public static string Inspect(GameObject go)
		{
			List<string> lines = new List<string>();
			foreach (Component c in go.components)
			{
				lines.Add(c.GetType().Name);
				for (Type t = c.GetType(); !IsBase(t); t = t.BaseType)
				{
					const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
					lines.AddRange(t.GetFields(flags).Select(f => "  " + f.Name + " = " + Format(f.GetValue(c))));
					lines.AddRange(t.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0 && p.GetMethod != null && p.GetMethod.IsPublic)
						.Select(p => "  " + p.Name + " = " + Format(p.GetValue(c))));
				}
			}
			return string.Join("\n", lines);
		}

		internal static bool IsBase(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component);

		static string Format(object value)
		{
			if (value is Object o)
			{
				return o ? o.name + " (" + o.GetType().Name + ")" : "null";
			}
			if (value is Array array)
			{
				return "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]";
			}
			return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		internal static void Walk(GameObject go, Action<GameObject> action)
		{
			action(go);
			foreach (Transform child in go.transform.children.ToArray())
			{
				Walk(child.gameObject, action);
			}
		}

		// Awake for the components of the subtree that are active now and not yet awake.
		internal static void Awaken(GameObject go)
		{
			if (!loading && go.activeInHierarchy)
			{
				Walk(go, g => g.components.OfType<MonoBehaviour>().ToList().ForEach(Wake));
			}
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
		}

		static bool Runs(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.
		internal static void Step(Coroutine c)
		{
			if (!c.routine.MoveNext())
			{
				coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.until = wait != null ? Time.time + wait.seconds : float.MinValue;
		}

		// Calls the method of that name (public or private, on the type or a base; 0 or 1
		// parameter) if the target has one; game exceptions pass through unwrapped.
		internal static bool Call(object target, string name, object arg)
		{
			Type type = target.GetType();
			MethodInfo m;
			if (!methods.TryGetValue((type, name), out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				methods[(type, name)] = m;
			}
			m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
			return m != null;
		}
	}
}
