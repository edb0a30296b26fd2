// Stand-in for the Unity engine, not the engine: objects, components and the scene's object list,
// just enough for the game's scripts to run. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal static List<GameObject> all = new List<GameObject> ();
		internal static HashSet<GameObject> doomed = new HashSet<GameObject> ();

		internal static List<T> Live<T> () => all.Where (g => g.live).SelectMany (g => g.components).OfType<T> ().ToList ();
		public static T FindObjectOfType<T> () where T : Object => Live<T> ().FirstOrDefault ();
		public static T[] FindObjectsOfType<T> () where T : Object => Live<T> ().ToArray ();
		/// <summary>
		/// The cast makes a component passed here throw InvalidCastException, whereas Unity's
		/// Destroy removes just that component.
		/// </summary>
		public static void Destroy (Object obj) => doomed.Add ((GameObject)obj);

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject g = (GameObject)Instantiate (original);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}
		public static Object Instantiate (Object original) {
			var map = new Dictionary<object, object> ();
			GameObject g = Copy ((GameObject)original, map, null);
			foreach (Component c in map.Values.OfType<Component> ())
				for (System.Type t = c.GetType (); t != typeof (Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (c);
						if (v is System.Array a) {
							a = (System.Array)a.Clone ();
							for (int i = 0; i < a.Length; i++)
								if (a.GetValue (i) is Object o && map.TryGetValue (o, out object m)) a.SetValue (m, i);
							f.SetValue (c, a);
						} else if (v is Object o && map.TryGetValue (o, out object m)) f.SetValue (c, m);
					}
			return g;
		}
		static GameObject Copy (GameObject o, Dictionary<object, object> map, Transform parent) {
			var g = new GameObject (o.name) { tag = o.tag, activeSelf = o.activeSelf };
			map [o] = g;
			g.components.Clear ();
			foreach (Component c in o.components) {
				var k = (Component)c.MemberwiseClone ();
				k.gameObject = g;
				if (k is UI.Button b) b.onClick = new UI.Button.ButtonClickedEvent ();
				g.components.Add (k);
				map [c] = k;
			}
			g.transform.parent = parent;
			g.transform.children = o.transform.children.Select (c => Copy (c.gameObject, map, g.transform).transform).ToList ();
			return g;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		/// <summary>Host-facing: a prefab and its children are never live (no messages, not found, not hit).</summary>
		public bool prefab;
		internal bool destroyed;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name = "") {
			this.name = name;
			all.Add (this);
			AddComponent<Transform> ();
		}
		public Transform transform => (Transform)components [0];
		internal bool live => !destroyed && activeSelf && (transform.parent == null ? !prefab : transform.parent.gameObject.live);
		public void SetActive (bool value) => activeSelf = value;
		/// <summary>
		/// Awake waits for the next Awaken here, after the caller has set fields; Unity runs Awake
		/// inside AddComponent on an active object, before any field is assigned.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public bool CompareTag (string tag) => this.tag == tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T[] GetComponentsInChildren<T> () => transform.Tree ().SelectMany (t => t.gameObject.components).OfType<T> ().ToArray ();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal object Send (string message, params object[] args) =>
			GetType ().GetMethod (message, Any)?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		public void StartCoroutine (string methodName) => Application.Run (this, (IEnumerator)Send (methodName));
	}

	public class Transform : Component {
		internal Transform parent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition, localEulerAngles;
		public Quaternion rotation;

		public Vector3 position {
			// Position is the plain sum of local offsets, ignoring a parent's rotation and scale,
			// which Unity applies.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];
		public void Translate (Vector3 translation) => localPosition += translation;
		public void SetParent (Transform p) {
			Vector3 world = position;
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
			position = world;
		}
		/// <summary>x is the pitch (up 270..360, down 0..90), y the heading; the forward axis is z.</summary>
		public void LookAt (Vector3 target) {
			Vector3 d = target - position;
			if (d.magnitude > 0)
				localEulerAngles = new Vector3 (Degrees (-System.Math.Asin (d.y / d.magnitude)), Degrees (System.Math.Atan2 (d.x, d.z)), 0);
		}
		static float Degrees (double radians) => (float)((radians * 180 / System.Math.PI % 360 + 360) % 360);
		internal IEnumerable<Transform> Tree () => children.SelectMany (c => c.Tree ()).Prepend (this);
	}
}
