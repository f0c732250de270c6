// Stand-in for the Unity engine, not the engine: the frame loop, which the host runs a frame a call,
// and the host's input calls.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		/// <summary>
		/// Forgets every object and resets time and input, so that a new world starts.
		/// </summary>
		public static void Reset() {
			objects.Clear();
			touching.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Input.axes.Clear();
			Input.clicked = false;
			Input.mousePosition = Vector3.zero;
		}

		/// <summary>
		/// Holds an axis, clamped to -1..1, until it is set again.
		/// </summary>
		public static void SetAxis(string name, float value) {
			Input.axes[name] = System.Math.Clamp(value, -1f, 1f);
		}

		/// <summary>
		/// Presses the left button at a screen point; it is down for the next frame only.
		/// </summary>
		public static void Click(Vector3 screenPoint) {
			Input.mousePosition = screenPoint;
			Input.clicked = true;
		}

		/// <summary>
		/// Runs one frame of 1/60 s: bodies move, new overlaps send their messages, then Start and
		/// Update run.
		/// </summary>
		public static void Step() {
			Time.deltaTime = 1f / 60f;
			Time.time += Time.deltaTime;
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
				body.step(Time.deltaTime);
			}
			collide();
			MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour script in scripts) {
				if (script.enabled && !script.started) {
					script.started = true;
					send(script, "Start", null);
				}
			}
			foreach (MonoBehaviour script in scripts) {
				if (script.enabled && script.gameObject.activeInHierarchy) {
					send(script, "Update", null);
				}
			}
			Input.clicked = false;
		}

		static void collide() {
			CircleCollider2D[] colliders = Object.FindObjectsOfType<CircleCollider2D>();
			Rigidbody2D[] bodies = System.Array.ConvertAll(colliders, c => c.attachedRigidbody);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					CircleCollider2D a = colliders[i], b = colliders[j];
					Vector3 apart = a.transform.position - b.transform.position;
					if ((!bodies[i] && !bodies[j]) || bodies[i] == bodies[j] || new Vector2(apart.x, apart.y).magnitude >= a.radius + b.radius) {
						continue;
					}
					now.Add((a, b));
					if (touching.Contains((a, b))) {
						continue;
					}
					if (a.isTrigger || b.isTrigger) {
						sendAll(a, "OnTriggerEnter2D", b);
						sendAll(b, "OnTriggerEnter2D", a);
					} else {
						sendAll(a, "OnCollisionEnter2D", new Collision2D { collider = b });
						sendAll(b, "OnCollisionEnter2D", new Collision2D { collider = a });
					}
				}
			}
			touching = now;
		}

		static void sendAll(Component target, string message, object argument) {
			foreach (Component c in target.gameObject.components.ToArray()) {
				if (c is MonoBehaviour) {
					send((MonoBehaviour)c, message, argument);
				}
			}
		}

		internal static void enable(Component c) {
			if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) {
				send((MonoBehaviour)c, "OnEnable", null);
			}
		}

		internal static void enableTree(GameObject go) {
			if (go.activeInHierarchy) {
				foreach (Component c in go.components.ToArray()) {
					enable(c);
				}
				foreach (Transform child in go.transform.children.ToArray()) {
					enableTree(child.gameObject);
				}
			}
		}

		/// <summary>
		/// Calls the script's own method of that name, private ones included, if it has one.
		/// </summary>
		static void send(MonoBehaviour script, string message, object argument) {
			System.Type type = script.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo method)) {
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(type, message)] = method;
			}
			if (method != null) {
				object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
				method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
		}
	}
}
