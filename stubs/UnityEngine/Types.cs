// Stand-in for the Unity engine's value types and services (UnityEngine is not served by any registry):
// maths, PlayerPrefs kept in a file, WWW as a real HTTP GET, a plain camera, collider and audio with no
// sound device, and the phone's Android activity answered on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// In this stub vectors are compared exactly, unlike Unity, whose == counts vectors within
		/// about 1e-5 of each other as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect r && r == this; }
		public override int GetHashCode() { return (x, y, width, height).GetHashCode(); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) { random = new System.Random(seed); }
		/// <summary>min inclusive, max exclusive.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Screen
	{
		/// <summary>
		/// In this stub the screen is a fixed 480 by 800, unlike Unity, which reports the real
		/// display or window size.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant(); }
		}
	}

	/// <summary>Kept in a file (PLAYERPREFS_PATH, or ~/.playerprefs), written by Save and Application.Quit.</summary>
	public static class PlayerPrefs
	{
		static string mPath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
		static Dictionary<string, object> values = Read();

		/// <summary>Where the values are kept; setting it reads the values kept there.</summary>
		public static string path { get { return mPath; } set { mPath = value; values = Read(); } }

		static Dictionary<string, object> Read()
		{
			var d = new Dictionary<string, object>();
			if (File.Exists(mPath))
				foreach (var f in File.ReadAllLines(mPath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
				{
					string v = Uri.UnescapeDataString(f[2]);
					d[Uri.UnescapeDataString(f[1])] = f[0] == "i" ? int.Parse(v) : f[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
				}
			return d;
		}

		public static void Save()
		{
			File.WriteAllLines(mPath, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
				+ Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	/// <summary>A real HTTP GET of the URL, done when it is made; error is null on success.</summary>
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = string.Empty;
		public string error;

		public WWW(string url)
		{
			try
			{
				// In this stub the download blocks inside the constructor, so text and error are
				// final at once. Unity's WWW downloads in the background and fills them in when
				// isDone becomes true.
				var response = http.GetAsync(url).Result;
				text = response.Content.ReadAsStringAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	/// <summary>Orthographic only; its pixel rect is rect over Screen.</summary>
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1;

		public static Camera main { get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			Vector3 d = p - transform.position;
			return new Vector3(rect.x * Screen.width + (d.x / (orthographicSize * w / h) + 1) / 2 * w,
				rect.y * Screen.height + (d.y / orthographicSize + 1) / 2 * h, d.z);
		}
	}

	public class BoxCollider : Component { public Vector3 size; }

	public class AudioClip : Object { public float length; public AudioClip(string name) { this.name = name; } }

	public static class AudioListener { public static float volume = 1; }

	/// <summary>No sound device: Play only marks the source as playing.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool playOnAwake = true;
		public bool isPlaying;
		void Awake() { if (playOnAwake && clip != null) Play(); }
		public void Play() { isPlaying = true; }
	}

	/// <summary>The phone's activity answered on this machine; each call is kept in Engine.phone.</summary>
	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args)
		{
			Engine.phone.Add(methodName);
			// In this stub a call only logs and records the method name, while Unity invokes the
			// Java method on the device.
			Debug.Log(methodName == "showFullAdsNormal" ? "phone: an ad would show" : methodName == "showDialogGame" ? "phone: the exit dialog would show" : "phone: " + methodName);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Engine.phone.Add(methodName);
			return (T)(object)(methodName == "getName" ? Environment.UserName : string.Empty);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		/// <summary>
		/// In this stub a new object is returned whatever the field name, unlike Unity, which reads
		/// the named static Java field.
		/// </summary>
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }
	}
}
