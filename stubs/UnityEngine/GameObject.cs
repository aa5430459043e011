// Stand-in for the Unity engine (not rebuilt): GameObject, a named node of the scene tree that
// holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool asset;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();

		public void SetActive(bool value)
		{
			active = value;
			Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		// Awake at once if the object is active (held back while Engine.LoadScene builds).
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			components.Add(c);
			if (Engine.loading)
			{
				Engine.held.Add(c);
			}
			else if (c is MonoBehaviour b)
			{
				Engine.Wake(b);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);

		// Calls the method on every MonoBehaviour of the object that has it.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				received |= c is MonoBehaviour && !c.destroyed && Engine.Call(c, methodName, value);
			}
			if (!received)
			{
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		// A name, or a path "a/b/c" from an object named a; active objects only.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new[] { '/' }, 2);
			foreach (GameObject go in Engine.objects)
			{
				Transform found = go.name != parts[0] ? null : parts.Length == 1 ? go.transform : go.transform.FindChild(parts[1]);
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}
	}
}
