// Stand-in for the Unity engine's player loop and scene manager: a plain loop on game time with a fixed
// step that the start (example/) and the tests drive. Not Unity: scenes are builders registered in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float step = 1f / 30f;
		/// <summary>While true, new GameObjects are prefabs: outside the scene, running nothing.</summary>
		public static bool MakingAssets;
		public static bool quit;
		/// <summary>What the phone's activity was asked, in order.</summary>
		public static readonly List<string> phone = new List<string>();
		internal static int frame;
		internal static string pending;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static List<Component> awaiting;

		internal class Routine
		{
			public IEnumerator body;
			public float until;
			public int frame;
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes.RemoveAll(s => s.name == name);
			scenes.Add((name, build));
		}

		/// <summary>Forgets every object and the clock, as a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (var g in objects) g.destroyed = true;
			objects.Clear(); destroys.Clear(); keys.Clear(); phone.Clear();
			pending = null; frame = 0; quit = false;
		}

		/// <summary>Leaves the loaded scene (all but the objects kept by DontDestroyOnLoad) and builds the named one.</summary>
		public static void Load(string name)
		{
			foreach (var g in objects.Where(g => !g.kept && g.transform.parent == null).ToList()) DestroyNow(g);
			Application.loadedLevel = scenes.FindIndex(s => s.name == name);
			Application.loadedLevelName = name;
			awaiting = new List<Component>();
			scenes[Application.loadedLevel].build();
			var built = awaiting;
			awaiting = null;
			foreach (var c in built) if (c) Awake(c);
		}

		/// <summary>Holds a key down for the next frame.</summary>
		public static void Press(KeyCode key) { keys.Add(key); }

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / step); i > 0 && !quit; i--) Frame();
		}

		public static void Frame()
		{
			frame++;
			var live = objects.ToArray();
			foreach (var b in Behaviours(live).Where(b => b.enabled && !b.started)) { b.started = true; Call(b, "Start"); }
			foreach (var b in Behaviours(live).Where(b => b.enabled && b.started)) Call(b, "Update");
			foreach (var b in Behaviours(live))
				foreach (var r in b.routines.ToArray())
					if (b && r.frame < frame && Time.time >= r.until - 1e-4f) Resume((MonoBehaviour)b, r);
			foreach (var b in Behaviours(live).Where(b => b.enabled && b.started)) Call(b, "LateUpdate");
			foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-4f).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
			keys.Clear();
			if (pending != null) { var p = pending; pending = null; Load(p); }
		}

		static IEnumerable<Behaviour> Behaviours(GameObject[] live)
		{
			return live.SelectMany(g => g.components.ToArray()).OfType<Behaviour>().Where(b => b).ToArray();
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => g); }

		internal static void Resume(MonoBehaviour b, Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); more = false; }
			b.routines.Remove(r);
			if (!more) return;
			b.routines.Add(r);
			r.frame = frame;
			// In this stub, any yielded value other than WaitForSeconds, including the Coroutine
			// that StartCoroutine returns, resumes the routine on the next frame. Unity instead
			// waits for a yielded Coroutine to finish.
			r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static void Awake(Component c)
		{
			if (awaiting != null) awaiting.Add(c);
			else if (c is Behaviour b) Call(b, "Awake");
		}

		/// <summary>Calls a message method, private ones too, as Unity does; false when there is none.</summary>
		internal static bool Call(Behaviour b, string method, object value = null)
		{
			MethodInfo m = null;
			for (var t = b.GetType(); m == null && t != null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == method && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
			if (m == null) return false;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			return true;
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				g.transform.parent = null;
				foreach (var t in g.transform.children.ToList()) DestroyNow(t.gameObject);
				foreach (var c in g.components.ToList()) DestroyNow(c);
				objects.Remove(g);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b) Call(b, "OnDestroy");
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		/// <summary>Instantiate: clones an object with its children and its components' public fields, then wakes them.</summary>
		internal static GameObject Clone(GameObject source, Transform parent, string suffix)
		{
			var made = new List<Component>();
			var g = Copy(source, parent, made);
			g.name = source.name + suffix;
			foreach (var c in made) Awake(c);
			return g;
		}

		static GameObject Copy(GameObject source, Transform parent, List<Component> made)
		{
			bool assets = MakingAssets;
			MakingAssets = false;
			var g = new GameObject(source.name) { tag = source.tag };
			MakingAssets = assets;
			g.transform.parent = parent;
			foreach (var c in source.components)
			{
				var n = c is Transform ? g.transform : g.AddComponentUnwoken(c.GetType());
				foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(n, f.GetValue(c));
				if (n != g.transform) made.Add(n);
			}
			foreach (var t in source.transform.children) Copy(t.gameObject, g.transform, made);
			return g;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.pending = name; }
		public static void LoadLevel(int index) { Engine.pending = Engine.scenes[index].name; }
		public static void Quit() { PlayerPrefs.Save(); Engine.quit = true; }
	}

	public static class Time
	{
		public static float time { get { return Engine.frame * Engine.step; } }
		/// <summary>
		/// In this stub deltaTime is always the fixed step of 1/30 s, and Time.time is the frame
		/// count times that step. In Unity both follow how long the frames really took.
		/// </summary>
		public static float deltaTime { get { return Engine.step; } }
	}

	/// <summary>
	/// In this stub KeyCode holds only Escape, unlike Unity's full set of keys.
	/// </summary>
	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
	}
}
