// Stand-in for the Unity engine (not rebuilt): components (Transform, behaviours, renderer,
// animation, particles, sound) holding what the scripts set; nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Animation animation => gameObject.animation;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		// Runs to the first yield now; Engine.Frame resumes it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float until;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T o = Activator.CreateInstance<T>();
			Engine.Call(o, "Awake", null);
			return o;
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localPosition;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				Engine.Awaken(gameObject);
			}
		}

		public Transform GetChild(int index) => children[index];

		// A child's name, or a path "a/b" of names through direct children.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t?.children.Find(c => c.gameObject.name == part);
			}
			return t;
		}
	}

	public class Renderer : Component
	{
		Material shared;

		/// <summary>
		/// Returns a new empty Material made on first access; Unity instead gives a copy of the
		/// renderer's shared material.
		/// </summary>
		public Material material => shared ?? (shared = new Material());
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public enum WrapMode
	{
		Default,
		Once,
		Loop
	}

	// Records the clip last played.
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public string lastPlayed;

		/// <summary>
		/// Only records the name; unlike Unity, no clip is looked up or played.
		/// </summary>
		public void Play(string animation)
		{
			lastPlayed = animation;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool mute;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, whether or not a clip is set; in Unity it turns false
		/// when a clip that does not loop ends.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
