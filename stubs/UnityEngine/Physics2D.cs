// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Physics2D queries,
// RaycastHit2D and the plain 2D step run once a frame after FixedUpdate (EngineHost.PhysicsFrame).
//
// What counts: enabled colliders on active GameObjects (and, with a Rigidbody2D, a simulated one). Layer
// masks test the collider's GameObject layer; the default mask is DefaultRaycastLayers (all but "Ignore
// Raycast"); minDepth/maxDepth test the collider's transform z. Results with the same distance are ordered
// by increasing z, then the collider created last first (OverlapPointAll is in increasing z, as
// documented; OverlapPoint and Raycast return the first of that order). A ray with a zero direction or a
// zero distance is a point query at its origin (distance 0); a ray that starts inside an area hits it at
// distance 0.
//
// The step, in order:
//  - each Dynamic body: velocity += (gravity * gravityScale + forces / mass) * dt, drag; it moves by
//    velocity * dt in small steps; where one of its non-trigger colliders would overlap another non-trigger
//    collider (not of the same body, not ignored by IgnoreCollision or IgnoreLayerCollision; any other collider counts, with or
//    without a body) it stops where they first meet (overlapping by a hair, as Unity's bodies rest within
//    a contact skin, so a trigger of the same outline touches too), its velocity becomes zero and that
//    pair is in contact. A body that already overlaps such a collider does not move. Kinematic bodies
//    move by their velocity only; Static ones stay. Rotation follows angularVelocity unless frozen.
//  - contacts: a pair new this frame gets OnCollisionEnter2D on both sides.
//  - triggers: every pair of colliders where one at least isTrigger and one at least has a Rigidbody2D
//    (not the same one), not ignored, whose shapes overlap: OnTriggerStay2D on both sides every frame
//    after the first (the only contact messages the game's scripts take).
// Each side's messages go to the scripts of the collider's GameObject (and of its body's GameObject when
// that is another one), disabled scripts too, as Unity sends them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		Collider2D colliderValue;
		Vector2 pointValue;

		internal RaycastHit2D(Collider2D collider, Vector2 point)
		{
			colliderValue = collider;
			pointValue = point;
		}

		public Collider2D collider { get { return colliderValue; } }
		public Transform transform { get { return colliderValue != null ? colliderValue.transform : null; } }
		public Vector2 point { get { return pointValue; } set { pointValue = value; } }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		static readonly Vector2 defaultGravity = new Vector2(0f, -9.81f);
		public static Vector2 gravity = defaultGravity;
		public static bool queriesHitTriggers = true;
		public static bool queriesStartInColliders = true;

		static readonly HashSet<long> ignoredPairs = new HashSet<long>();
		static readonly HashSet<int> ignoredLayers = new HashSet<int>();
		static Dictionary<long, Contact> collisions = new Dictionary<long, Contact>();
		static Dictionary<long, Contact> triggers = new Dictionary<long, Contact>();

		class Contact
		{
			public Collider2D a, b;
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return OverlapPoint(point, layerMask, float.NegativeInfinity, float.PositiveInfinity); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask, float minDepth, float maxDepth)
		{
			Collider2D[] all = OverlapPointAll(point, layerMask, minDepth, maxDepth);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapPointAll(point, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity); }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask, float minDepth, float maxDepth)
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in Queried(layerMask, minDepth, maxDepth))
				if (c.WorldShape().Contains(point)) found.Add(c);
			found.Sort(NearerFirst);
			return found.ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return Raycast(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
			return all.Length > 0 ? all[0] : new RaycastHit2D();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) { return RaycastAll(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			List<KeyValuePair<float, RaycastHit2D>> hits = new List<KeyValuePair<float, RaycastHit2D>>();
			bool pointQuery = direction.sqrMagnitude == 0f || !(distance > 0f);
			Vector2 dir = pointQuery ? Vector2.zero : direction.normalized;
			foreach (Collider2D c in Queried(layerMask, minDepth, maxDepth))
			{
				Shape2D shape = c.WorldShape();
				if (pointQuery)
				{
					if (shape.Contains(origin)) hits.Add(new KeyValuePair<float, RaycastHit2D>(0f, new RaycastHit2D(c, origin)));
					continue;
				}
				if (!queriesStartInColliders && shape.Contains(origin)) continue;
				float d;
				if (!shape.Raycast(origin, dir, distance, out d)) continue;
				hits.Add(new KeyValuePair<float, RaycastHit2D>(d, new RaycastHit2D(c, origin + dir * d)));
			}
			hits.Sort(delegate (KeyValuePair<float, RaycastHit2D> x, KeyValuePair<float, RaycastHit2D> y)
			{
				int byDistance = x.Key.CompareTo(y.Key);
				return byDistance != 0 ? byDistance : NearerFirst(x.Value.collider, y.Value.collider);
			});
			RaycastHit2D[] result = new RaycastHit2D[hits.Count];
			for (int i = 0; i < hits.Count; i++) result[i] = hits[i].Value;
			return result;
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			long key = PairKey(collider1, collider2);
			if (ignore) ignoredPairs.Add(key);
			else ignoredPairs.Remove(key);
		}

		// The layer collision matrix of the project settings: layers that neither collide nor trigger.
		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			int key = Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2);
			if (ignore) ignoredLayers.Add(key);
			else ignoredLayers.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignoredLayers.Contains(Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2));
		}

		static bool Ignored(Collider2D a, Collider2D b)
		{
			return ignoredPairs.Contains(PairKey(a, b)) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer);
		}

		// ---- internals ----
		internal static List<Collider2D> Colliders()
		{
			List<Collider2D> all = new List<Collider2D>();
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Collider2D col = c as Collider2D;
					if (col != null && col.Live) all.Add(col);
				}
			}
			return all;
		}

		static List<Collider2D> Queried(int layerMask, float minDepth, float maxDepth)
		{
			List<Collider2D> all = Colliders();
			all.RemoveAll(delegate (Collider2D c)
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) return true;
				if (c.isTrigger && !queriesHitTriggers) return true;
				float z = c.transform.position.z;
				return z < minDepth || z > maxDepth;
			});
			return all;
		}

		// Smaller z first; on a tie the collider created last first.
		internal static int NearerFirst(Collider2D a, Collider2D b)
		{
			int byZ = a.transform.position.z.CompareTo(b.transform.position.z);
			return byZ != 0 ? byZ : b.GetInstanceID().CompareTo(a.GetInstanceID());
		}

		static long PairKey(Collider2D a, Collider2D b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y) { int t = x; x = y; y = t; }
			return ((long)x << 32) | (uint)y;
		}

		internal static void ResetState()
		{
			ignoredPairs.Clear();
			ignoredLayers.Clear();
			collisions.Clear();
			triggers.Clear();
			gravity = defaultGravity;
			queriesHitTriggers = true;
			queriesStartInColliders = true;
		}

		// ---- the step ----
		internal static void Step(float dt)
		{
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Rigidbody2D rb = c as Rigidbody2D;
					if (rb != null && !rb.destroyed && rb.simulated) bodies.Add(rb);
				}
			}

			Dictionary<long, Contact> touching = new Dictionary<long, Contact>();
			foreach (Rigidbody2D rb in bodies)
			{
				if (rb.destroyed || !rb.gameObject.activeInHierarchy || !rb.simulated) continue;
				if (rb.bodyType == RigidbodyType2D.Dynamic) StepDynamic(rb, dt, touching);
				else if (rb.bodyType == RigidbodyType2D.Kinematic) StepKinematic(rb, dt);
			}
			SendContacts(touching, ref collisions, true);

			Dictionary<long, Contact> overlapping = new Dictionary<long, Contact>();
			List<Collider2D> all = Colliders();
			List<Shape2D> shapes = new List<Shape2D>();
			List<Rigidbody2D> owners = new List<Rigidbody2D>();
			foreach (Collider2D c in all) { shapes.Add(c.WorldShape()); owners.Add(c.attachedRigidbody); }
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (owners[i] == null && owners[j] == null) continue;
					if (owners[i] == owners[j]) continue;
					long key = PairKey(a, b);
					if (Ignored(a, b) || !shapes[i].Overlaps(shapes[j])) continue;
					overlapping[key] = new Contact { a = a, b = b };
				}
			SendContacts(overlapping, ref triggers, false);
		}

		static void StepKinematic(Rigidbody2D rb, float dt)
		{
			Rotate(rb, dt);
			Vector2 v = rb.velocity;
			if (v != Vector2.zero) rb.transform.position += new Vector3(v.x * dt, v.y * dt, 0f);
		}

		static void Rotate(Rigidbody2D rb, float dt)
		{
			if (rb.freezeRotation) { rb.angularVelocity = 0f; return; }
			if (rb.angularVelocity != 0f) rb.transform.Rotate(new Vector3(0f, 0f, rb.angularVelocity * dt), Space.World);
		}

		static void StepDynamic(Rigidbody2D rb, float dt, Dictionary<long, Contact> touching)
		{
			Vector2 v = rb.velocity + (gravity * rb.gravityScale + rb.pendingForce / rb.mass) * dt;
			if (rb.drag > 0f) v *= 1f / (1f + rb.drag * dt);
			rb.pendingForce = Vector2.zero;
			rb.velocity = v;
			Rotate(rb, dt);

			List<Collider2D> own = new List<Collider2D>();
			List<Collider2D> others = new List<Collider2D>();
			List<Shape2D> otherShapes = new List<Shape2D>();
			foreach (Collider2D c in Colliders())
			{
				if (c.isTrigger) continue;
				if (c.attachedRigidbody == rb) own.Add(c);
				else { others.Add(c); otherShapes.Add(c.WorldShape()); }
			}

			Transform t = rb.transform;
			Vector3 start = t.position;
			Vector2 delta = v * dt;
			if (own.Count == 0)
			{
				t.position = start + new Vector3(delta.x, delta.y, 0f);
				return;
			}

			List<Contact> hits = Blockers(own, others, otherShapes);
			if (hits.Count == 0 && delta != Vector2.zero)
			{
				float step = 0.02f;
				Vector2 size = Vector2.zero;
				foreach (Collider2D c in own) { Shape2D s = c.WorldShape(); size = Vector2.Max(size, s.max - s.min); }
				float smallest = Mathf.Min(size.x, size.y);
				if (smallest > 0.08f) step = smallest * 0.25f;
				int n = Mathf.Clamp((int)Math.Ceiling(delta.magnitude / step), 1, 400);
				float free = 0f;
				for (int i = 1; i <= n; i++)
				{
					float f = (float)i / n;
					t.position = start + new Vector3(delta.x * f, delta.y * f, 0f);
					hits = Blockers(own, others, otherShapes);
					if (hits.Count == 0) { free = f; continue; }
					float blocked = f;
					for (int k = 0; k < 12; k++)
					{
						float mid = (free + blocked) * 0.5f;
						t.position = start + new Vector3(delta.x * mid, delta.y * mid, 0f);
						List<Contact> midHits = Blockers(own, others, otherShapes);
						if (midHits.Count == 0) free = mid;
						else { blocked = mid; hits = midHits; }
					}
					t.position = start + new Vector3(delta.x * blocked, delta.y * blocked, 0f);
					break;
				}
			}
			if (hits.Count == 0) return;

			rb.velocity = Vector2.zero;
			foreach (Contact c in hits) touching[PairKey(c.a, c.b)] = c;
		}

		static List<Contact> Blockers(List<Collider2D> own, List<Collider2D> others, List<Shape2D> otherShapes)
		{
			List<Contact> hits = new List<Contact>();
			foreach (Collider2D a in own)
			{
				Shape2D sa = a.WorldShape();
				for (int i = 0; i < others.Count; i++)
				{
					if (Ignored(a, others[i])) continue;
					if (sa.Overlaps(otherShapes[i])) hits.Add(new Contact { a = a, b = others[i] });
				}
			}
			return hits;
		}

		// Collisions: OnCollisionEnter2D for a pair new this frame; triggers: OnTriggerStay2D for a pair kept.
		static void SendContacts(Dictionary<long, Contact> now, ref Dictionary<long, Contact> before, bool collision)
		{
			Dictionary<long, Contact> previous = before;
			before = now;
			foreach (KeyValuePair<long, Contact> pair in now)
			{
				Contact c = pair.Value;
				if (previous.ContainsKey(pair.Key) == collision) continue;
				if (collision)
				{
					SendTo(c.a, "OnCollisionEnter2D", new Collision2D(c.b));
					SendTo(c.b, "OnCollisionEnter2D", new Collision2D(c.a));
				}
				else
				{
					SendTo(c.a, "OnTriggerStay2D", c.b);
					SendTo(c.b, "OnTriggerStay2D", c.a);
				}
			}
		}

		static void SendTo(Collider2D receiver, string message, object arg)
		{
			if (ReferenceEquals(receiver, null) || receiver.destroyed || receiver.gameObject == null) return;
			GameObject go = receiver.gameObject;
			SendToObject(go, message, arg);
			Rigidbody2D rb = receiver.attachedRigidbody;
			if (rb != null && rb.gameObject != go) SendToObject(rb.gameObject, message, arg);
		}

		static void SendToObject(GameObject go, string message, object arg)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) EngineHost.CallMessage(mb, message, arg, true);
			}
		}
	}

	public static partial class EngineHost
	{
		static partial void PhysicsFrame() { Physics2D.Step(Time.deltaTime); }
		static partial void ResetPhysics() { Physics2D.ResetState(); }
	}
}
