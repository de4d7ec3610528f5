// Stand-in for the Unity engine's physics: plain axis-aligned box colliders (3D and 2D), trigger and collision
// messages, solid colliders that do not pass into each other, raycasts, and the mouse messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		/// <summary>
		/// Unity keeps center and size on BoxCollider alone; here every Collider has them and is
		/// treated as an axis-aligned box, with no rotation or scale applied.
		/// </summary>
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;
		internal Vector3 Min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 Max { get { return transform.position + center + size * 0.5f; } }
	}
	public class BoxCollider : Collider { }

	public class Collider2D : Component
	{
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;
		public bool enabled = true;
	}
	public class BoxCollider2D : Collider2D { }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics
	{
		// A box of one object against one of another, with its centre and size in the xy plane (z kept for 3D).
		class Box
		{
			public Component c; public Vector3 min, max; public bool trigger;
			public Box(Component c)
			{
				this.c = c;
				if (c is Collider k) { min = k.Min; max = k.Max; trigger = k.isTrigger; }
				else
				{
					Collider2D k2 = (Collider2D)c;
					Vector3 centre = k2.transform.position + (Vector3)k2.offset, half = (Vector3)k2.size * 0.5f;
					min = new Vector3(centre.x - half.x, centre.y - half.y, -1); max = new Vector3(centre.x + half.x, centre.y + half.y, 1);
					trigger = k2.isTrigger;
				}
			}
			public bool Overlaps(Box o, float margin = 0f)
			{
				return min.x < o.max.x + margin && o.min.x < max.x + margin && min.y < o.max.y + margin && o.min.y < max.y + margin
					&& min.z < o.max.z + margin && o.min.z < max.z + margin;
			}
		}

		const float Touch = 0.045f;
		static readonly Dictionary<Component, Box> last = new Dictionary<Component, Box>();
		static readonly HashSet<(Component, Component)> triggers = new HashSet<(Component, Component)>();
		static readonly HashSet<(Component, Component)> collisions = new HashSet<(Component, Component)>();
		static Collider over, pressed;

		internal static void Reset() { last.Clear(); triggers.Clear(); collisions.Clear(); over = pressed = null; }

		static bool Live(Component c)
		{
			return c && c.go.activeInHierarchy && !c.go.asset && (c is Collider k ? k.enabled : ((Collider2D)c).enabled);
		}

		internal static void Step()
		{
			List<Component> all = Engine.world.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.Where(c => (c is Collider || c is Collider2D) && Live(c)).ToList();
			foreach (var pair in triggers.Where(p => !Live(p.Item1) || !Live(p.Item2)).ToList()) triggers.Remove(pair);
			foreach (var pair in collisions.Where(p => !Live(p.Item1) || !Live(p.Item2)).ToList()) collisions.Remove(pair);

			var stay = triggers.ToList();
			Dictionary<Component, Box> now = all.ToDictionary(c => c, c => new Box(c));
			List<Component> dirty = all.Where(c => !last.ContainsKey(c) || Changed(last[c], now[c])).ToList();
			Dictionary<Component, int> order = new Dictionary<Component, int>();
			foreach (Component d in dirty) order[d] = order.Count;
			foreach (Component d in dirty)
			{
				foreach (Component o in all)
				{
					if (o == (object)d || (d is Collider) != (o is Collider) || d.transform.root == o.transform.root) continue;
					int od;
					if (order.TryGetValue(o, out od) && od < order[d]) continue;
					Box a = now[d], b = now[o];
					var key = Key(d, o);
					// Trigger messages go out here with no Rigidbody on either object, unlike
					// Unity, where at least one of the pair needs one.
					if (a.trigger || b.trigger)
					{
						bool touching = a.Overlaps(b);
						if (touching && triggers.Add(key)) Message(d, o, d is Collider ? "OnTriggerEnter" : "OnTriggerEnter2D");
						else if (!touching && triggers.Remove(key)) Message(d, o, d is Collider ? "OnTriggerExit" : "OnTriggerExit2D");
					}
					else if (d is Collider && a.Overlaps(b))
					{
						Box wasD, wasO;
						bool hadD = last.TryGetValue(d, out wasD), hadO = last.TryGetValue(o, out wasO);
						if (!(hadD && hadO && wasD.Overlaps(wasO)))
						{
							// The solid colliders may not pass into each other: whoever moved goes back.
							if (hadD) { Undo(d, wasD); now[d] = new Box(d); }
							if (hadO) { Undo(o, wasO); now[o] = new Box(o); }
						}
						// Only 3D solid pairs are pushed apart and get collision messages here;
						// solid 2D pairs get none, whereas Unity sends OnCollisionEnter2D to them.
						if (collisions.Add(key)) Collide(d, o, "OnCollisionEnter");
					}
				}
			}
			foreach (var pair in collisions.ToList())
				if (!now[pair.Item1].Overlaps(now[pair.Item2], Touch)) { collisions.Remove(pair); Collide(pair.Item1, pair.Item2, "OnCollisionExit"); }
			foreach (var pair in stay.Where(p => triggers.Contains(p)))
				Message(pair.Item1, pair.Item2, pair.Item1 is Collider ? "OnTriggerStay" : "OnTriggerStay2D");
			last.Clear();
			foreach (Component c in all) if (Live(c)) last[c] = new Box(c);
		}

		static void Undo(Component c, Box was) { c.transform.root.position += was.min - new Box(c).min; }
		static bool Changed(Box a, Box b) { return a.min != b.min || a.max != b.max || a.trigger != b.trigger; }
		static (Component, Component) Key(Component a, Component b)
		{
			return a.id < b.id ? (a, b) : (b, a);
		}
		static void Message(Component a, Component b, string message)
		{
			Engine.SendAll(a.gameObject, message, b);
			Engine.SendAll(b.gameObject, message, a);
		}
		static void Collide(Component a, Component b, string message)
		{
			Engine.SendAll(a.gameObject, message, new Collision { collider = (Collider)b });
			Engine.SendAll(b.gameObject, message, new Collision { collider = (Collider)a });
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			float best = maxDistance;
			foreach (Collider c in Engine.world.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(Live))
			{
				Vector3 min = c.Min, max = c.Max;
				// With enter starting at 0, a ray whose origin lies inside a box hits it at
				// distance 0, unlike Unity, where such a collider is not detected.
				float enter = 0f, exit = float.PositiveInfinity;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = ray.origin[axis], d = ray.direction[axis];
					if (Mathf.Abs(d) < 1e-9f) { miss = o < min[axis] || o > max[axis]; continue; }
					float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
					enter = Mathf.Max(enter, Mathf.Min(t1, t2));
					exit = Mathf.Min(exit, Mathf.Max(t1, t2));
					miss = enter > exit;
				}
				if (!miss && enter <= best)
				{
					best = enter;
					hit = new RaycastHit { collider = c, distance = enter, point = ray.GetPoint(enter) };
				}
			}
			return hit.collider != null;
		}

		/// <summary>OnMouseOver/Exit/Down/Up go to the collider under Input.mousePosition, as the engine sends them.</summary>
		internal static void Mouse()
		{
			Camera cam = Camera.main;
			RaycastHit hit;
			Collider under = cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider : null;
			// Unity also sends OnMouseEnter and OnMouseDrag; this stub never does.
			if (over && under != over) Engine.SendAll(over.gameObject, "OnMouseExit", null);
			over = under;
			if (under) Engine.SendAll(under.gameObject, "OnMouseOver", null);
			if (Input.GetMouseButtonDown(0) && under) { pressed = under; Engine.SendAll(under.gameObject, "OnMouseDown", null); }
			if (Input.GetMouseButtonUp(0) && pressed) { Engine.SendAll(pressed.gameObject, "OnMouseUp", null); pressed = null; }
		}
	}
}
