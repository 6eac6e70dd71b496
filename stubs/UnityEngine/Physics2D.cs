// Stand-in for Unity's 2D physics as the game uses it: trigger colliders (box and circle, scaled by
// the transform), bodies moved by their velocity, OnTriggerEnter2D when two colliders start to
// overlap and one of them has a Rigidbody2D, and Physics2D.OverlapCircleAll.
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		internal bool Live {
			get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.dying; }
		}

		internal Vector2 Center { get { return transform.position; } }

		public abstract Bounds bounds { get; }

		internal abstract bool Overlaps(Vector2 center, float radius);

		internal abstract bool Overlaps(Collider2D other);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		public override Bounds bounds {
			get {
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), 0));
			}
		}

		internal Vector2 Half { get { Vector3 s = bounds.size; return new Vector2(s.x / 2, s.y / 2); } }

		internal override bool Overlaps(Vector2 center, float radius)
		{
			Vector2 c = Center, h = Half;
			float dx = center.x - Mathf.Clamp(center.x, c.x - h.x, c.x + h.x);
			float dy = center.y - Mathf.Clamp(center.y, c.y - h.y, c.y + h.y);
			return dx * dx + dy * dy < radius * radius;
		}

		internal override bool Overlaps(Collider2D other)
		{
			BoxCollider2D box = other as BoxCollider2D;
			if (box == null)
				return other.Overlaps(this);
			Vector2 d = Center - box.Center, a = Half, b = box.Half;
			return Mathf.Abs(d.x) < a.x + b.x && Mathf.Abs(d.y) < a.y + b.y;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal float WorldRadius {
			get { Vector3 s = transform.lossyScale; return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y)); }
		}

		public override Bounds bounds {
			get { return new Bounds(transform.position, new Vector3(2 * WorldRadius, 2 * WorldRadius, 0)); }
		}

		internal override bool Overlaps(Vector2 center, float r)
		{
			Vector2 d = Center - center;
			float reach = WorldRadius + r;
			return d.x * d.x + d.y * d.y < reach * reach;
		}

		internal override bool Overlaps(Collider2D other)
		{
			return other.Overlaps(Center, WorldRadius);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
	}

	public static class Physics2D
	{
		internal static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Engine.colliders.FindAll(c => c.Live && c.Overlaps(point, radius)).ToArray();
		}

		static bool HasBody(Collider2D collider)
		{
			// Only a Rigidbody2D on the collider's own object counts here, whereas Unity also
			// attaches a collider to a Rigidbody2D on a parent object.
			return collider.gameObject.GetComponent<Rigidbody2D>() != null;
		}

		internal static void Step()
		{
			foreach (Rigidbody2D rigidbody in Engine.bodies.ToArray()) {
				// No gravity is applied here, unlike a Unity dynamic body with its default gravity
				// scale of 1.
				if (!rigidbody.destroyed && rigidbody.gameObject.activeInHierarchy)
					rigidbody.position = rigidbody.position + rigidbody.velocity * Time.fixedDeltaTime;
			}
			List<Collider2D> live = Engine.colliders.FindAll(c => c.Live);
			List<KeyValuePair<Collider2D, Collider2D>> entered = new List<KeyValuePair<Collider2D, Collider2D>>();
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			bool[] body = live.ConvertAll(HasBody).ToArray();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					Collider2D a = live[i], b = live[j];
					if ((!body[i] && !body[j]) || a.gameObject == b.gameObject || !a.Overlaps(b))
						continue;
					KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
					now.Add(pair);
					if (!touching.Contains(pair))
						entered.Add(pair);
				}
			}
			touching.Clear();
			touching.UnionWith(now);
			foreach (KeyValuePair<Collider2D, Collider2D> pair in entered) {
				if (pair.Key.Live && pair.Value.Live) {
					Tell(pair.Key.gameObject, pair.Value);
					Tell(pair.Value.gameObject, pair.Key);
				}
			}
		}

		static void Tell(GameObject go, Collider2D other)
		{
			foreach (Component component in go.components.ToArray()) {
				if (component is MonoBehaviour && !component.destroyed)
					Engine.Send((MonoBehaviour)component, "OnTriggerEnter2D", other);
			}
		}
	}
}
