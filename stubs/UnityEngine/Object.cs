// Stand-in for the Unity engine (not rebuilt): the base object with Unity's null rules, and
// Destroy / Instantiate / FindObjectOfType over the one static world of this stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		// A GameObject goes with its children; a component leaves its object.
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				go.transform.parent?.children.Remove(go.transform);
				Engine.Walk(go, g =>
				{
					Engine.objects.Remove(g);
					g.destroyed = true;
					g.components.ForEach(c => c.destroyed = true);
				});
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
		}

		// Active objects only, as in Unity.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
			{
				Component c = go.activeInHierarchy ? go.components.Find(type.IsInstanceOfType) : null;
				if ((object)c != null)
				{
					return c;
				}
			}
			return null;
		}

		// Deep copy of a GameObject tree: same names (the root gets "(Clone)"), active flags and
		// component fields; fields pointing into the original tree point at the copies.
		public static Object Instantiate(Object original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Clone((GameObject)original, null, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					for (Type t = pair.Key.GetType(); !Engine.IsBase(t); t = t.BaseType)
					{
						foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
						{
							f.SetValue(pair.Value, Redirect(f.GetValue(pair.Key), map));
						}
					}
				}
			}
			Engine.Awaken(root);
			return root;
		}

		static GameObject Clone(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(from.name);
			go.active = from.active;
			go.transform.parent = parent;
			go.transform.localScale = from.transform.localScale;
			go.transform.localPosition = from.transform.localPosition;
			map[from] = go;
			map[from.transform] = go.transform;
			foreach (Component c in from.components)
			{
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType());
					copy.gameObject = go;
					go.components.Add(copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in from.transform.children)
			{
				Clone(child.gameObject, go.transform, map);
			}
			return go;
		}

		static object Redirect(object value, Dictionary<Object, Object> map)
		{
			if (value is Array array)
			{
				array = (Array)array.Clone();
				for (int i = 0; array.Rank == 1 && i < array.Length; i++)
				{
					array.SetValue(Redirect(array.GetValue(i), map), i);
				}
				return array;
			}
			Object mapped;
			return value is Object o && map.TryGetValue(o, out mapped) ? mapped : value;
		}
	}
}
