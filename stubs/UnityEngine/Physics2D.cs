// Stand-in for the engine's 2D physics: Rigidbody2D (gravity, forces, sleep), axis-aligned BoxCollider2D,
// collision and trigger messages to both sides, Physics2D.RaycastAll by layer mask, LayerMask names.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;
		public float gravityScale = 1;
		public float drag, angularDrag = 0.05f;
		internal Vector2 force;
		internal float torque;
		internal bool sleeping;
		bool kinematic;

		// Kinematic bodies are not moved by physics; made kinematic, a body comes to rest.
		public bool isKinematic
		{
			get => kinematic;
			set
			{
				kinematic = value;
				if (value) { velocity = Vector2.zero; angularVelocity = 0; force = Vector2.zero; torque = 0; }
			}
		}

		public Vector2 position
		{
			get => transform.position;
			set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
		}

		// Degrees about z.
		public float rotation
		{
			get => transform.eulerAngles.z;
			set => transform.rotation = Quaternion.Euler(0, 0, value);
		}

		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			sleeping = false;
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}

		public void AddTorque(float t)
		{
			sleeping = false;
			torque += t;
		}

		// Asleep, a body keeps still and loses its velocity and pending forces.
		public void Sleep()
		{
			sleeping = true;
			velocity = Vector2.zero;
			angularVelocity = 0;
			force = Vector2.zero;
			torque = 0;
		}
		public void WakeUp() => sleeping = false;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;

		public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);

		// The body on this object or the nearest parent.
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D b = t.gameObject.GetComponent<Rigidbody2D>();
					if (b != null) return b;
				}
				return null;
			}
		}
		public new Rigidbody2D rigidbody2D => attachedRigidbody;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		// Axis-aligned: rotation is ignored.
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
		public Collider2D collider;
		public Collider2D otherCollider;
	}

	// One side's view of a collision: collider is the other one, otherCollider this side's own.
	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Vector2 normal;
		public float distance;
		public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
		public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "ground" };

		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };

		public static int NameToLayer(string name) => name == null ? -1 : System.Array.IndexOf(names, name);
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length && names[layer] != null ? names[layer] : "";
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		// Overlaps smaller than this are taken for touching; contacts reach this far (a resting body stays in contact).
		const float Eps = 1e-3f, Skin = 0.01f;

		struct Box
		{
			public float x0, y0, x1, y1;
			public static Box Of(Bounds b) => new Box { x0 = b.min.x, y0 = b.min.y, x1 = b.max.x, y1 = b.max.y };
			public float OverlapX(Box o) => Mathf.Min(x1, o.x1) - Mathf.Max(x0, o.x0);
			public float OverlapY(Box o) => Mathf.Min(y1, o.y1) - Mathf.Max(y0, o.y0);
			public void Shift(float dx, float dy) { x0 += dx; x1 += dx; y0 += dy; y1 += dy; }
		}

		// Per-pair state, kept across steps.
		class Pair { public Collider2D a, b; public bool trigger; public int stamp; }

		// Unordered pair of colliders, compared by reference.
		class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
		{
			public bool Equals((Collider2D, Collider2D) p, (Collider2D, Collider2D) q) =>
				ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2) || ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1);
			public int GetHashCode((Collider2D, Collider2D) p) =>
				System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
		}

		static readonly Dictionary<(Collider2D, Collider2D), Pair> pairs = new Dictionary<(Collider2D, Collider2D), Pair>(new PairComparer());
		static int stamp;

		// Scratch lists reused each step.
		static readonly List<Collider2D> cols = new List<Collider2D>();
		static readonly List<Box> boxes = new List<Box>();
		static readonly List<Rigidbody2D> owners = new List<Rigidbody2D>();
		static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static readonly List<List<int>> own = new List<List<int>>();
		static readonly Dictionary<Rigidbody2D, int> bodyIndex = new Dictionary<Rigidbody2D, int>(ReferenceEqualityComparer.Instance);
		static readonly List<(Collider2D self, string message, object arg)> messages = new List<(Collider2D, string, object)>();

		static Physics2D()
		{
			Engine.onReset += () => { pairs.Clear(); gravity = new Vector2(0, -9.81f); };
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 d = direction.normalized;
			if (d.x == 0 && d.y == 0) return hits.ToArray();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Box b = Box.Of(c.bounds);
				// Slab test: where the ray enters and leaves the box on each axis.
				float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
				Vector2 n = -d;
				if (!Slab(origin.x, d.x, b.x0, b.x1, ref tIn, ref tOut, ref n, new Vector2(d.x > 0 ? -1 : 1, 0))) continue;
				if (!Slab(origin.y, d.y, b.y0, b.y1, ref tIn, ref tOut, ref n, new Vector2(0, d.y > 0 ? -1 : 1))) continue;
				if (tIn > tOut || tOut < 0 || tIn > distance) continue;
				// A ray starting inside a box hits it where it starts.
				if (tIn < 0) { tIn = 0; n = -d; }
				hits.Add(new RaycastHit2D { collider = c, point = origin + d * tIn, normal = n, distance = tIn });
			}
			hits.Sort((p, q) => p.distance.CompareTo(q.distance));
			return hits.ToArray();
		}

		static bool Slab(float o, float d, float lo, float hi, ref float tIn, ref float tOut, ref Vector2 n, Vector2 axisNormal)
		{
			if (d == 0) return o >= lo && o <= hi;
			float t0 = (lo - o) / d, t1 = (hi - o) / d;
			if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
			if (t0 > tIn) { tIn = t0; n = axisNormal; }
			if (t1 < tOut) tOut = t1;
			return true;
		}

		// One physics step, run by the loop after each FixedUpdate.
		public static void Simulate(float step)
		{
			stamp++;
			Gather();
			for (int i = 0; i < bodies.Count; i++)
				if (!bodies[i].isKinematic && !bodies[i].sleeping) Move(i, step);
			FindContacts();
			EndStaleContacts();
			// Messages go out after the step, so handlers see a settled world.
			foreach (var m in messages) Send(m.self, m.message, m.arg);
			messages.Clear();
		}

		// Live bodies and enabled colliders on active objects; each body's own colliders (its and its children's).
		static void Gather()
		{
			bodies.Clear(); bodyIndex.Clear(); cols.Clear(); boxes.Clear(); owners.Clear();
			foreach (Rigidbody2D b in Object.FindObjectsOfType<Rigidbody2D>())
			{
				bodyIndex[b] = bodies.Count;
				if (own.Count <= bodies.Count) own.Add(new List<int>());
				own[bodies.Count].Clear();
				bodies.Add(b);
			}
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled) continue;
				Rigidbody2D b = c.attachedRigidbody;
				if (b != null && bodyIndex.TryGetValue(b, out int bi)) own[bi].Add(cols.Count);
				else b = null;
				cols.Add(c); boxes.Add(Box.Of(c.bounds)); owners.Add(b);
			}
		}

		// Integrates a dynamic body, then moves it along y and x in turn, pushing it out of solid colliders.
		static void Move(int bi, float step)
		{
			Rigidbody2D body = bodies[bi];
			Vector2 v = (body.velocity + (gravity * body.gravityScale + body.force / body.mass) * step) / (1 + body.drag * step);
			body.angularVelocity = (body.angularVelocity + body.torque / body.mass * step) / (1 + body.angularDrag * step);
			body.force = Vector2.zero;
			body.torque = 0;
			if (body.angularVelocity != 0) body.rotation += body.angularVelocity * step;

			Transform t = body.transform;
			Vector3 p0 = t.position;
			float dx = v.x * step, dy = v.y * step;
			t.position = new Vector3(p0.x, p0.y + dy, p0.z);
			List<int> mine = own[bi];
			foreach (int i in mine) boxes[i] = Box.Of(cols[i].bounds);

			// y first, so a body sliding over adjoining ground boxes does not snag on their seams.
			float sy = Resolve(body, mine, false, dy, ref v.y);
			foreach (int i in mine) { Box b = boxes[i]; b.Shift(dx, 0); boxes[i] = b; }
			float sx = dx + Resolve(body, mine, true, dx, ref v.x);
			t.position = new Vector3(p0.x + sx, p0.y + dy + sy, p0.z);
			body.velocity = v;
		}

		// Pushes the body's boxes out of every solid box they overlap along one axis; returns the total push.
		static float Resolve(Rigidbody2D body, List<int> mine, bool alongX, float move, ref float speed)
		{
			float total = 0;
			foreach (int i in mine)
			{
				if (cols[i].isTrigger) continue;
				for (int j = 0; j < cols.Count; j++)
				{
					if (ReferenceEquals(owners[j], body) || cols[j].isTrigger) continue;
					Box a = boxes[i], o = boxes[j];
					if (a.OverlapX(o) <= Eps || a.OverlapY(o) <= Eps) continue;
					float up = alongX ? o.x1 - a.x0 : o.y1 - a.y0;
					float down = alongX ? o.x0 - a.x1 : o.y0 - a.y1;
					float push = move < 0 ? up : move > 0 ? down : (up < -down ? up : down);
					foreach (int k in mine)
					{
						Box b = boxes[k];
						if (alongX) b.Shift(push, 0); else b.Shift(0, push);
						boxes[k] = b;
					}
					total += push;
					if (push > 0 && speed < 0 || push < 0 && speed > 0) speed = 0;
				}
			}
			return total;
		}

		// Pairs touching now: solid pairs with a dynamic body on one side (within the skin), and overlaps with a trigger.
		static void FindContacts()
		{
			for (int bi = 0; bi < bodies.Count; bi++)
			{
				Rigidbody2D body = bodies[bi];
				foreach (int i in own[bi])
				{
					for (int j = 0; j < cols.Count; j++)
					{
						Rigidbody2D other = owners[j];
						if (ReferenceEquals(other, body)) continue;
						// A pair of two bodies is looked at from the first of them only.
						if (other != null && bodyIndex[other] < bi) continue;
						bool trigger = cols[i].isTrigger || cols[j].isTrigger;
						Box a = boxes[i], o = boxes[j];
						float ox = a.OverlapX(o), oy = a.OverlapY(o);
						if (trigger)
						{
							if (ox < 0 || oy < 0) continue;
						}
						else
						{
							if (body.isKinematic && (other == null || other.isKinematic)) continue;
							if (ox < -Skin || oy < -Skin || ox <= 0 && oy <= 0) continue;
						}
						Touch(cols[i], cols[j], trigger, a, o, ox, oy);
					}
				}
			}
		}

		static void Touch(Collider2D ca, Collider2D cb, bool trigger, Box a, Box o, float ox, float oy)
		{
			bool enter = !pairs.TryGetValue((ca, cb), out Pair pair);
			if (enter) pairs[(ca, cb)] = pair = new Pair { a = ca, b = cb, trigger = trigger };
			pair.stamp = stamp;
			if (trigger)
			{
				if (!enter) return;
				messages.Add((ca, "OnTriggerEnter2D", cb));
				messages.Add((cb, "OnTriggerEnter2D", ca));
				return;
			}
			// The contact: the middle of the overlap, on the face they meet by; the normal points at a.
			Vector2 point = new Vector2((Mathf.Max(a.x0, o.x0) + Mathf.Min(a.x1, o.x1)) / 2, (Mathf.Max(a.y0, o.y0) + Mathf.Min(a.y1, o.y1)) / 2);
			Vector2 normal = oy < ox
				? new Vector2(0, a.y0 + a.y1 > o.y0 + o.y1 ? 1 : -1)
				: new Vector2(a.x0 + a.x1 > o.x0 + o.x1 ? 1 : -1, 0);
			string message = enter ? "OnCollisionEnter2D" : "OnCollisionStay2D";
			messages.Add((ca, message, View(ca, cb, point, normal)));
			messages.Add((cb, message, View(cb, ca, point, -normal)));
		}

		// The collision as the side of collider `self` sees it.
		static Collision2D View(Collider2D self, Collider2D other, Vector2 point, Vector2 normal)
		{
			Rigidbody2D ob = other.attachedRigidbody, sb = self.attachedRigidbody;
			return new Collision2D
			{
				gameObject = ob != null ? ob.gameObject : other.gameObject,
				collider = other,
				otherCollider = self,
				rigidbody = ob,
				contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } },
				relativeVelocity = (ob != null ? ob.velocity : Vector2.zero) - (sb != null ? sb.velocity : Vector2.zero),
			};
		}

		// Pairs not touching any more: exits to both sides, none when either was destroyed.
		static void EndStaleContacts()
		{
			List<(Collider2D, Collider2D)> stale = null;
			foreach (var kv in pairs)
				if (kv.Value.stamp != stamp) (stale ??= new List<(Collider2D, Collider2D)>()).Add(kv.Key);
			if (stale == null) return;
			foreach (var key in stale)
			{
				Pair p = pairs[key];
				pairs.Remove(key);
				if (!p.a || !p.b || !p.a.gameObject || !p.b.gameObject) continue;
				if (p.trigger)
				{
					messages.Add((p.a, "OnTriggerExit2D", p.b));
					messages.Add((p.b, "OnTriggerExit2D", p.a));
				}
				else
				{
					Collision2D ca = View(p.a, p.b, Vector2.zero, Vector2.zero), cb = View(p.b, p.a, Vector2.zero, Vector2.zero);
					ca.contacts = cb.contacts = new ContactPoint2D[0];
					messages.Add((p.a, "OnCollisionExit2D", ca));
					messages.Add((p.b, "OnCollisionExit2D", cb));
				}
			}
		}

		// To the collider's object and, when it is elsewhere, its body's object.
		static void Send(Collider2D self, string message, object arg)
		{
			if (!self || !self.gameObject) return;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.gameObject, self.gameObject))
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
