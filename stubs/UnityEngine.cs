// Stand-in for Unity's engine (UnityEngine and UnityEngine.SocialPlatforms). Unity is the host engine and
// is not rebuilt: this holds only the members the game's scripts call, doing their plain work, and the few
// that the host (player/) needs to run frames. What a device or service would do is printed.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// Only checks for null. Unity's test also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// The running coroutines; the host steps them once a frame and drops them with their scene.
		public static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

		public void StartCoroutine(string methodName)
		{
			Run((IEnumerator)GetType().GetMethod(methodName, GameObject.Members).Invoke(this, null));
		}

		public static void Run(IEnumerator routine)
		{
			if (Step(routine)) coroutines.Add(routine);
		}

		public static void StepCoroutines()
		{
			foreach (var routine in coroutines.ToArray())
				if (!Step(routine)) coroutines.Remove(routine);
		}

		static bool Step(IEnumerator routine)
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Debug.Log(e); return false; }
		}
	}

	public sealed class GameObject : Object
	{
		internal const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		/// <summary>
		/// Only the flag changes. Unity also calls OnEnable or OnDisable on the object's scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this, name = name };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		// Calls every method of that name on the enabled components, parameterless overloads first; a
		// returned IEnumerator runs as a coroutine, and an exception is printed as Unity does.
		public void SendMessage(string methodName, object value = null)
		{
			// A name that no component has is passed over silently. Unity by default logs an error
			// that the message has no receiver.
			foreach (var component in components.ToArray())
			{
				if (component is Behaviour behaviour && !behaviour.enabled) continue;
				foreach (var method in component.GetType().GetMethods(Members).Where(m => m.Name == methodName).OrderBy(m => m.GetParameters().Length))
				{
					var parameters = method.GetParameters();
					if (parameters.Length > 1 || parameters.Length == 1 && !parameters[0].ParameterType.IsInstanceOfType(value)) continue;
					try
					{
						if (method.Invoke(component, parameters.Length == 0 ? null : new[] { value }) is IEnumerator routine)
							MonoBehaviour.Run(routine);
					}
					catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
				}
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		// About the object's own axes.
		public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }

		public void LookAt(Transform target)
		{
			var d = target.position - position;
			rotation = Quaternion.Euler(-(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg,
				(float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(y, new Vector3(0, 1, 0)) * Axis(x, new Vector3(1, 0, 0)) * Axis(z, new Vector3(0, 0, 1));
		}

		static Quaternion Axis(float degrees, Vector3 axis)
		{
			float half = degrees * Mathf.Deg2Rad / 2, s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public Vector3 eulerAngles
		{
			get
			{
				return new Vector3(Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
					Degrees(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
					Degrees(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
			}
		}

		static float Degrees(double radians) { return Mathf.Repeat((float)radians * Mathf.Rad2Deg, 360); }

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			var q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			var t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
		public static float Clamp01(float t) { return Math.Clamp(t, 0, 1); }
		public static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }
		public static float PingPong(float t, float length) { return length - Math.Abs(Repeat(t, length * 2) - length); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360);
			return Lerp(a, a + (delta > 180 ? delta - 360 : delta), t);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Plain fields that the host writes each frame. In Unity, deltaTime and time are
		/// read-only.
		/// </summary>
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return string.Format("({0}, {1}, {2}, {3})", x, y, width, height); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Immediate-mode GUI: a Button returns true when the pending click lies in its rect, and uses the click.
	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static Vector2? click;
		public static readonly List<string> drawn = new List<string>();

		public static void DrawTexture(Rect position, Texture image) { drawn.Add(image.name + " " + position); }
		public static void Box(Rect position, string text) { drawn.Add("box '" + text + "' " + position); }
		public static bool Button(Rect position, Texture image) { return Button(position, image.name); }

		public static bool Button(Rect position, string text)
		{
			drawn.Add("button '" + text + "' " + position);
			if (click == null || !position.Contains(click.Value)) return false;
			click = null;
			return true;
		}
	}

	public class GUISkin : Object { }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class Sprite : Object
	{
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { name = texture.name, rect = rect };
		}
	}

	// Ints kept in the file that the PLAYERPREFS setting names, or in memory when it is unset.
	public static class PlayerPrefs
	{
		static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
		static readonly Dictionary<string, int> prefs = file != null && File.Exists(file)
			? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();

		public static IReadOnlyDictionary<string, int> all { get { return prefs; } }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out var value) ? value : 0; }
		/// <summary>
		/// Each SetInt writes the file at once. Unity writes on PlayerPrefs.Save or on quit.
		/// </summary>
		public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
		static void Save() { if (file != null) File.WriteAllText(file, JsonConvert.SerializeObject(prefs)); }
	}

	// LoadLevel is carried out by the host at the end of the frame; Quit ends the host after the frame.
	public static class Application
	{
		public static string loadedLevelName, pendingLevelName;
		public static bool isQuitting;
		public static void LoadLevel(string name) { pendingLevelName = name; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { Console.WriteLine("Quit"); isQuitting = true; }
	}

	public enum TouchPhase { Began, Moved, Stationary }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
	}

	public class Camera : Behaviour { }

	public class Collider : Component { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool blocksRaycasts = true;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale) { Console.WriteLine("PlayOneShot " + clip.name); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("PlayClipAtPoint " + clip.name + " " + position); }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	// A download: an http(s) URL is read from WWW_ROOT/host/path, a file:// URL from its file.
	public class WWW
	{
		public readonly string text, error;
		public readonly byte[] bytes;
		readonly string url;

		public WWW(string url)
		{
			this.url = url;
			var uri = new Uri(url);
			var path = uri.IsFile ? uri.LocalPath
				: Path.Combine(Environment.GetEnvironmentVariable("WWW_ROOT") ?? "", uri.Host, uri.AbsolutePath.TrimStart('/'));
			if (!File.Exists(path))
			{
				error = "404 Not Found: " + url;
				return;
			}
			bytes = File.ReadAllBytes(path);
			text = Encoding.UTF8.GetString(bytes);
		}

		// The size comes from the PNG header: width and height, big-endian, at bytes 16 and 20.
		public Texture2D texture
		{
			get
			{
				var texture = new Texture2D { name = Path.GetFileName(url) };
				if (bytes != null && bytes.Length >= 24)
				{
					texture.width = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16));
					texture.height = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20));
				}
				return texture;
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// The leaderboard is a sign-in service and is not rebuilt: a report is printed.
	public static class Social
	{
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("ReportScore " + score + " " + board);
			callback(true);
		}
	}
}
