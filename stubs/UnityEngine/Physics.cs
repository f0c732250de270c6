// Stand-in for the Unity engine, not the engine: cameras, rays, colliders and 2D bodies. Bodies pass
// through each other; the frame loop only sends the messages.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// An orthographic view of 800x600 pixels at 100 pixels a world unit, centred on the camera's
	/// x,y, with the origin bottom-left.
	/// </summary>
	public class Camera : Behaviour {
		public Ray ScreenPointToRay(Vector3 point) {
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (point.x - 400) / 100, c.y + (point.y - 300) / 100, c.z), new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 point) {
			Vector3 c = transform.position;
			return new Vector3((point.x - c.x) * 100 + 400, (point.y - c.y) * 100 + 300, point.z - c.z);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public class Collider : Component {
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public static class Physics {
		/// <summary>
		/// Every live box whose x,y rectangle holds the ray's x,y.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>()) {
				Vector3 p = box.transform.position;
				if (System.Math.Abs(ray.origin.x - p.x) <= box.size.x / 2 && System.Math.Abs(ray.origin.y - p.y) <= box.size.y / 2) {
					hits.Add(new RaycastHit { collider = box });
				}
			}
			return hits.ToArray();
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1;
		public float drag;
		Vector2 force;

		public void AddForce(Vector2 f) { force += f; }

		internal void step(float dt) {
			velocity += force / mass * dt;
			force = Vector2.zero;
			velocity *= System.Math.Max(0, 1 - drag * dt);
			transform.position += (Vector3)(velocity * dt);
		}
	}

	public class Collider2D : Component {
		public bool isTrigger;

		/// <summary>
		/// The nearest body on this object or above it.
		/// </summary>
		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t; t = t.parent) {
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body) {
						return body;
					}
				}
				return null;
			}
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class Collision2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) {
			List<Collider2D> found = new List<Collider2D>();
			foreach (CircleCollider2D c in Object.FindObjectsOfType<CircleCollider2D>()) {
				Vector3 p = c.transform.position;
				if (new Vector2(p.x - point.x, p.y - point.y).magnitude <= radius + c.radius) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}
	}
}
