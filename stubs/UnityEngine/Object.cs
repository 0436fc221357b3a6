// Stand-in for the Unity engine's objects and components (UnityEngine is not served by any registry):
// plain classes with the members that the game's scripts and the start call, driven by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroys.Add((obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object obj) { ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true; }
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original, null, "(Clone)"); }
		public static T FindObjectOfType<T>() where T : Component
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			// In this stub only the first component of type T on each object is returned, unlike
			// Unity, which returns every instance.
			return Engine.Live().Select(g => g.GetComponent<T>()).Where(c => c).ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool asset, kept;

		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.MakingAssets;
			transform = AddComponent<Transform>();
			if (!asset) Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = AddComponentUnwoken(type);
			if (!asset) Engine.Awake(c);
			return c;
		}
		internal Component AddComponentUnwoken(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.Where(c => c).OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>()
		{
			return new[] { GetComponent<T>() }.Where(c => c != null)
				.Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in components.ToArray())
				if (c is Behaviour b && b) received |= Engine.Call(b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>
		/// In this stub only an exact name matches. Unity also reads a name that contains slashes
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
		public static GameObject FindWithTag(string tag) { return Engine.Live().FirstOrDefault(g => g.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;
		internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();
	}

	public class MonoBehaviour : Behaviour
	{
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Coroutine StartCoroutine(IEnumerator routine) { Engine.Resume(this, new Engine.Routine { body = routine }); return new Coroutine(); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Transform parent
		{
			get { return mParent; }
			set { mParent?.children.Remove(this); mParent = value; value?.children.Add(this); }
		}
		public Vector3 position
		{
			// In this stub position only adds up the parents' local positions and ignores their
			// scale and rotation, which Unity applies.
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class Coroutine { }
	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
