// Stand-in for the Unity engine, not the engine: objects, components and the transform hierarchy.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Only null is false here, and == compares references. In Unity a destroyed object also
		/// tests false and equals null.
		/// </summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !ReferenceEquals(a, b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Copies a GameObject with its children and components; public fields are copied, and
		/// references into the copied hierarchy point at the copies.
		/// </summary>
		public static Object Instantiate(Object original) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = copyTree((GameObject)original, copies);
			foreach (KeyValuePair<Object, Object> pair in copies) {
				if (pair.Key is Component) {
					// Only public fields are copied, whereas Unity's Instantiate also copies
					// private serialized fields.
					foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
						object value = field.GetValue(pair.Key);
						if (value is Object && copies.ContainsKey((Object)value)) {
							value = copies[(Object)value];
						}
						field.SetValue(pair.Value, value);
					}
				}
			}
			Engine.enableTree(copy);
			return copy;
		}

		static GameObject copyTree(GameObject original, Dictionary<Object, Object> copies) {
			// The copy keeps the original's name, where Unity appends "(Clone)".
			GameObject copy = new GameObject(original.name);
			copy.active = original.activeSelf;
			copies[original] = copy;
			foreach (Component c in original.components) {
				copies[c] = c is Transform ? copy.transform : copy.add(c.GetType());
			}
			foreach (Transform child in original.transform.children.ToArray()) {
				copyTree(child.gameObject, copies).transform.parent = copy.transform;
			}
			return copy;
		}

		/// <summary>
		/// Every component of type T on a live object, in the order the objects were made.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : class {
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is T) {
							found.Add(c as T);
						}
					}
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)add(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		internal Component add(System.Type type) {
			Component c = (Component)System.Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component {
			T c = (T)add(typeof(T));
			if (activeInHierarchy) {
				Engine.enable(c);
			}
			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T) {
					return c as T;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : class {
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Looks at this object and then its descendants, live ones only.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : class {
			List<T> found = new List<T>();
			collect(found);
			return found.ToArray();
		}

		void collect<T>(List<T> found) where T : class {
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components) {
				if (c is T) {
					found.Add(c as T);
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.collect(found);
			}
		}

		/// <summary>
		/// OnEnable runs on every enabled behaviour that becomes live by this call.
		/// </summary>
		public void SetActive(bool value) {
			bool wasLive = activeInHierarchy;
			active = value;
			// Turning an object off runs no OnDisable here, unlike Unity.
			if (!wasLive) {
				Engine.enableTree(this);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	/// <summary>
	/// Position only moves with the parent; scale and rotation are kept but not applied to children.
	/// </summary>
	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation;

		public Vector3 position {
			get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
			set { localPosition = parentTransform ? value - parentTransform.position : value; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value) {
					value.children.Add(this);
				}
				position = world;
			}
		}
	}
}
