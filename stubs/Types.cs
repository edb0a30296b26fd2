// Stand-in for the Unity engine, not the engine: the plain types, the input, the clock, the save file and
// the placeholder parts for art and sound, which draw and play nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 right => new Vector2 (1, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 (0, 0);
		public static Vector3 right => new Vector3 (1, 0);
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y);
	}

	/// <summary>
	/// It carries no value, so any rotation stored or passed holds nothing; Unity's Quaternion has
	/// x, y, z and w.
	/// </summary>
	public struct Quaternion { }

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color green => new Color (0, 1, 0, 1);
		public static implicit operator Color (Color32 c) => new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public static float Pow (float f, float p) => (float)Math.Pow (f, p);
		public static int CeilToInt (float f) => (int)Math.Ceiling (f);
		public static float Clamp (float value, float min, float max) => Math.Max (min, Math.Min (max, value));
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
		/// <summary>
		/// The maximum is never returned here, while Unity's float Range includes it.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	/// <summary>The host sets the mouse here from the user's typed commands.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool[] mouseButtons = new bool[3];
		public static bool GetMouseButton (int button) => mouseButtons [button];
	}

	public static class Debug {
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>Keeps its keys in a file in the working folder, so a save outlives the program.</summary>
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, string> keys = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();

		static void Write () => File.WriteAllLines (path, keys.Select (p => p.Key + "\t" + p.Value));
		public static bool HasKey (string key) => keys.ContainsKey (key);
		public static string GetString (string key) => HasKey (key) ? keys [key] : "";
		public static int GetInt (string key) => HasKey (key) ? int.Parse (keys [key]) : 0;
		/// <summary>
		/// Each set rewrites the whole file at once; Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetString (string key, string value) { keys [key] = value; Write (); }
		public static void SetInt (string key, int value) => SetString (key, value.ToString ());
		public static void DeleteAll () { keys.Clear (); Write (); }
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}

	public class HideInInspector : Attribute { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume) { }
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public int sortingOrder;
	}

	public class ParticleSystem : Component {
		public bool enableEmission;
		public void Emit (int count) { }
	}

	public class EllipsoidParticleEmitter : Component {
		public bool emit;
	}

	/// <summary>Keeps the name of the clip last played; nothing animates, so none is ever playing.</summary>
	public class Animation : Behaviour {
		public string clip;
		public bool isPlaying => false;
		public void Play (string animation) => clip = animation;
	}
}

namespace UnityEngine.UI {
	public class Button : Behaviour {
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public class ButtonClickedEvent {
			List<Action> calls = new List<Action> ();
			public void AddListener (Action call) => calls.Add (call);
			public void Invoke () => calls.ForEach (c => c ());
		}
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Text : Behaviour {
		public string text = "";
	}

	public class Slider : Behaviour {
		public float maxValue = 1, value;
	}
}
