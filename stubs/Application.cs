// Stand-in for the Unity engine, not the engine: the frame loop, coroutines, scene loading, 2D trigger
// boxes and raycasts, and an orthographic camera's world/screen mapping. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Application {
		/// <summary>Host-facing: the scene builders by name; Unity would load scene files instead.</summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static string level;
		static List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)> ();
		static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour> (), started = new HashSet<MonoBehaviour> ();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)> ();

		public static void LoadLevel (string name) => level = name;

		internal static void Run (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext ())
				routines.Add ((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		/// <summary>Host-facing: plays one frame of the given length.</summary>
		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> behaviours = Awaken ();
			foreach (MonoBehaviour b in behaviours)
				if (b.enabled && b.gameObject.live && started.Add (b)) b.Send ("Start");
			foreach (MonoBehaviour b in behaviours)
				if (b.enabled && b.gameObject.live && started.Contains (b)) b.Send ("Update");

			List<BoxCollider2D> boxes = BoxCollider2D.Enabled ();
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)> ();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if ((boxes [i].isTrigger || boxes [j].isTrigger) && boxes [i].Overlaps (boxes [j])) {
						// Only enter and stay messages are sent, with no Rigidbody2D needed; Unity
						// also sends OnTriggerExit2D when a pair parts, and reports trigger
						// contact only where one of the pair has a Rigidbody2D.
						if (!touching.Contains ((boxes [i], boxes [j]))) Tell ("OnTriggerEnter2D", boxes [i], boxes [j]);
						Tell ("OnTriggerStay2D", boxes [i], boxes [j]);
						now.Add ((boxes [i], boxes [j]));
					}
			touching = now;

			foreach (var r in routines.ToList ())
				if (r.owner.gameObject.destroyed) routines.Remove (r);
				else if (Time.time >= r.wake) {
					routines.Remove (r);
					Run (r.owner, r.routine);
				}

			foreach (GameObject g in Object.doomed) {
				foreach (Transform t in g.transform.Tree ()) {
					Object.all.Remove (t.gameObject);
					t.gameObject.destroyed = true;
				}
				g.transform.parent?.children.Remove (g.transform);
			}
			Object.doomed.Clear ();

			if (level != null) {
				Object.all.Clear ();
				routines.Clear ();
				awoken.Clear ();
				started.Clear ();
				touching.Clear ();
				string name = level;
				level = null;
				scenes [name] ();
				Awaken ();
			}
		}

		/// <summary>Awake once on each live behaviour that has not had it: at a scene's load, else at the next frame.</summary>
		static List<MonoBehaviour> Awaken () {
			List<MonoBehaviour> behaviours = Object.Live<MonoBehaviour> ();
			foreach (MonoBehaviour b in behaviours)
				if (awoken.Add (b)) b.Send ("Awake");
			return behaviours;
		}

		static void Tell (string message, BoxCollider2D a, BoxCollider2D b) {
			foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour> ().ToList ()) m.Send (message, b);
			foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour> ().ToList ()) m.Send (message, a);
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1, 1);

		internal static List<BoxCollider2D> Enabled () => Object.Live<BoxCollider2D> ().Where (b => b.enabled).ToList ();

		internal bool Overlaps (BoxCollider2D o) {
			Vector3 p = transform.position, q = o.transform.position;
			return Math.Abs (p.x - q.x) * 2 < size.x + o.size.x && Math.Abs (p.y - q.y) * 2 < size.y + o.size.y;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public Transform transform => collider.transform;
		public static implicit operator bool (RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D {
		/// <summary>The nearest enabled box along the ray; a box holding the origin is hit at distance 0.</summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance) {
			float length = (float)Math.Sqrt (direction.x * direction.x + direction.y * direction.y);
			float dx = direction.x / length, dy = direction.y / length;
			RaycastHit2D hit = default;
			foreach (BoxCollider2D b in BoxCollider2D.Enabled ()) {
				Vector3 c = b.transform.position;
				float near = 0, far = distance;
				if (Slab (origin.x, dx, c.x, b.size.x, ref near, ref far) && Slab (origin.y, dy, c.y, b.size.y, ref near, ref far)) {
					distance = near;
					hit = new RaycastHit2D { collider = b, point = new Vector2 (origin.x + dx * near, origin.y + dy * near) };
				}
			}
			return hit;
		}
		static bool Slab (float origin, float direction, float centre, float size, ref float near, ref float far) {
			float low = centre - size / 2, high = centre + size / 2;
			if (direction == 0) return origin >= low && origin <= high;
			float a = (low - origin) / direction, b = (high - origin) / direction;
			near = Math.Max (near, Math.Min (a, b));
			far = Math.Min (far, Math.Max (a, b));
			return near <= far;
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public Rect rect = new Rect (0, 0, 1, 1);

		/// <summary>
		/// Here the first live camera is main; Unity's main is the first enabled camera tagged
		/// MainCamera, which untagged cameras are not.
		/// </summary>
		public static Camera main => Object.FindObjectOfType<Camera> ();
		float Scale => rect.height * Screen.height / (2 * orthographicSize);
		float CentreX => (rect.x + rect.width / 2) * Screen.width;
		float CentreY => (rect.y + rect.height / 2) * Screen.height;

		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3 (CentreX + (p.x - c.x) * Scale, CentreY + (p.y - c.y) * Scale, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - CentreX) / Scale, c.y + (p.y - CentreY) / Scale, c.z + p.z);
		}
	}
}
