// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): the 2D colliders
// (Collider2D, BoxCollider2D, PolygonCollider2D, EdgeCollider2D) and the plain geometry behind them; the
// 3D Collider/CapsuleCollider as inert components.
//
// A collider's shape is its local outline (box, polygon paths, edge chain) moved by offset and put in the
// world through its transform (position, rotation and scale through the parents, projected on x/y). A box
// or polygon is an area (a point inside counts; paths are separate areas); an edge chain is lines only.
// A BoxCollider2D or PolygonCollider2D that is used before anything sets its size/offset/points takes the
// size of the sprite of a SpriteRenderer on its GameObject, as Unity fits it when the collider is added
// (a box of the sprite's bounds, a polygon of the sprite's bounds' four corners); without a sprite a 1x1
// box / square. bounds is the world AABB of the shape, empty while the collider is disabled or its
// GameObject inactive (as documented).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		bool isTriggerValue;
		Vector2 offsetValue = Vector2.zero;
		internal bool fitted;

		public bool isTrigger { get { return isTriggerValue; } set { isTriggerValue = value; } }
		public Vector2 offset { get { Fit(); return offsetValue; } set { Fit(); offsetValue = value; } }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				if (gameObjectValue == null) return null;
				for (Transform t = transform; t != null; t = t.parentValue)
				{
					Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				if (destroyed || !enabled || gameObjectValue == null || !gameObjectValue.activeInHierarchy) return new Bounds(Vector3.zero, Vector3.zero);
				Shape2D s = WorldShape();
				Vector2 center = (s.min + s.max) * 0.5f;
				Vector2 size = s.max - s.min;
				return new Bounds(new Vector3(center.x, center.y, transform.position.z), new Vector3(size.x, size.y, 0f));
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			if (!Live) return false;
			return WorldShape().Contains(point);
		}

		// ---- internals ----
		internal bool Live
		{
			get
			{
				if (destroyed || !enabled || gameObjectValue == null || !gameObjectValue.activeInHierarchy) return false;
				Rigidbody2D rb = attachedRigidbody;
				return rb == null || rb.simulated;
			}
		}

		internal void Fit()
		{
			if (fitted || gameObjectValue == null) return;
			fitted = true;
			SpriteRenderer sr = gameObjectValue.GetComponent<SpriteRenderer>();
			if (sr != null && sr.sprite != null) FitTo(sr.sprite.bounds);
		}
		internal virtual void FitTo(Bounds spriteBounds) { }
		internal virtual Vector2[][] LocalPaths() { return new Vector2[0][]; }
		internal virtual bool Closed { get { return true; } }

		internal Shape2D WorldShape()
		{
			Fit();
			Vector2[][] local = LocalPaths();
			Transform t = transform;
			Vector3 o3 = t.TransformPoint(Vector3.zero);
			Vector3 x3 = t.TransformPoint(new Vector3(1f, 0f, 0f)) - o3;
			Vector3 y3 = t.TransformPoint(new Vector3(0f, 1f, 0f)) - o3;
			Vector2 o = new Vector2(o3.x, o3.y), ax = new Vector2(x3.x, x3.y), ay = new Vector2(y3.x, y3.y);
			Shape2D s = new Shape2D();
			s.closed = Closed;
			s.paths = new Vector2[local.Length][];
			bool any = false;
			for (int i = 0; i < local.Length; i++)
			{
				Vector2[] src = local[i] ?? new Vector2[0];
				Vector2[] dst = new Vector2[src.Length];
				for (int j = 0; j < src.Length; j++)
				{
					Vector2 p = src[j] + offsetValue;
					dst[j] = o + ax * p.x + ay * p.y;
					if (!any) { s.min = s.max = dst[j]; any = true; }
					else { s.min = Vector2.Min(s.min, dst[j]); s.max = Vector2.Max(s.max, dst[j]); }
				}
				s.paths[i] = dst;
			}
			if (!any) s.min = s.max = o;
			return s;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		Vector2 sizeValue = Vector2.one;

		public Vector2 size { get { Fit(); return sizeValue; } set { Fit(); sizeValue = value; } }

		internal override void FitTo(Bounds spriteBounds)
		{
			sizeValue = new Vector2(spriteBounds.size.x, spriteBounds.size.y);
			offset = new Vector2(spriteBounds.center.x, spriteBounds.center.y);
		}
		internal override Vector2[][] LocalPaths()
		{
			Vector2 h = sizeValue * 0.5f;
			return new Vector2[][] { new Vector2[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) } };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		Vector2[][] paths = new Vector2[][] { Square(new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f)) };

		static Vector2[] Square(Vector2 min, Vector2 max)
		{
			return new Vector2[] { new Vector2(min.x, min.y), new Vector2(max.x, min.y), new Vector2(max.x, max.y), new Vector2(min.x, max.y) };
		}

		public Vector2[] points
		{
			get { Fit(); return paths.Length > 0 ? (Vector2[])paths[0].Clone() : new Vector2[0]; }
			set { SetPath(0, value); }
		}
		public int pathCount
		{
			get { Fit(); return paths.Length; }
			set
			{
				Fit();
				Vector2[][] made = new Vector2[Mathf.Max(0, value)][];
				for (int i = 0; i < made.Length; i++) made[i] = i < paths.Length ? paths[i] : new Vector2[0];
				paths = made;
			}
		}
		public Vector2[] GetPath(int index)
		{
			Fit();
			if (index < 0 || index >= paths.Length) throw new System.ArgumentOutOfRangeException("index", "Path " + index + " does not exist.");
			return (Vector2[])paths[index].Clone();
		}
		public void SetPath(int index, Vector2[] points)
		{
			Fit();
			if (index < 0) throw new System.ArgumentOutOfRangeException("index");
			if (index >= paths.Length) pathCount = index + 1;
			paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
		}

		internal override void FitTo(Bounds spriteBounds)
		{
			paths = new Vector2[][] { Square(new Vector2(spriteBounds.min.x, spriteBounds.min.y), new Vector2(spriteBounds.max.x, spriteBounds.max.y)) };
		}
		internal override Vector2[][] LocalPaths() { return paths; }
	}

	public class EdgeCollider2D : Collider2D
	{
		Vector2[] pointsValue = new Vector2[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		public Vector2[] points
		{
			get { return (Vector2[])pointsValue.Clone(); }
			set { pointsValue = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		internal override Vector2[][] LocalPaths() { return new Vector2[][] { pointsValue }; }
		internal override bool Closed { get { return false; } }
	}

	// The 3D colliders only as components (src looks one up as a marker); 3D physics is not simulated.
	public class Collider : Component { }
	public class CapsuleCollider : Collider { }

	// A collider's outline in world space: closed paths (areas) or open chains (lines), and its AABB.
	internal sealed class Shape2D
	{
		public Vector2[][] paths;
		public bool closed;
		public Vector2 min, max;

		public bool Contains(Vector2 p)
		{
			if (!closed || p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y) return false;
			foreach (Vector2[] path in paths)
				if (InPath(path, p)) return true;
			return false;
		}

		static bool InPath(Vector2[] path, Vector2 p)
		{
			if (path.Length < 3) return false;
			bool inside = false;
			for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
			{
				Vector2 a = path[i], b = path[j];
				if (OnSegment(a, b, p)) return true;
				if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
			}
			return inside;
		}

		public IEnumerable<KeyValuePair<Vector2, Vector2>> Segments()
		{
			foreach (Vector2[] path in paths)
			{
				int n = path.Length;
				if (n < 2) continue;
				int count = closed && n > 2 ? n : n - 1;
				for (int i = 0; i < count; i++) yield return new KeyValuePair<Vector2, Vector2>(path[i], path[(i + 1) % n]);
			}
		}

		public bool BoundsOverlap(Shape2D o)
		{
			return min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y;
		}

		public bool Overlaps(Shape2D o)
		{
			if (!BoundsOverlap(o)) return false;
			foreach (KeyValuePair<Vector2, Vector2> s in Segments())
				foreach (KeyValuePair<Vector2, Vector2> t in o.Segments())
					if (SegmentsCross(s.Key, s.Value, t.Key, t.Value)) return true;
			if (o.closed)
				foreach (Vector2[] path in paths)
					if (path.Length > 0 && o.Contains(path[0])) return true;
			if (closed)
				foreach (Vector2[] path in o.paths)
					if (path.Length > 0 && Contains(path[0])) return true;
			return false;
		}

		// The nearest point where a ray from origin along dir (unit length) meets the outline within maxDistance;
		// an origin inside an area is met at distance 0.
		public bool Raycast(Vector2 origin, Vector2 dir, float maxDistance, out float distance)
		{
			distance = 0f;
			if (Contains(origin)) return true;
			bool found = false;
			foreach (KeyValuePair<Vector2, Vector2> s in Segments())
			{
				Vector2 e = s.Value - s.Key;
				float denom = Cross(dir, e);
				if (Mathf.Abs(denom) < 1e-9f) continue;
				Vector2 ap = s.Key - origin;
				float t = Cross(ap, e) / denom;
				float u = Cross(ap, dir) / denom;
				if (t < 0f || t > maxDistance || u < 0f || u > 1f) continue;
				if (found && t >= distance) continue;
				found = true;
				distance = t;
			}
			return found;
		}

		static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		static bool OnSegment(Vector2 a, Vector2 b, Vector2 p)
		{
			if (Mathf.Abs(Cross(b - a, p - a)) > 1e-6f) return false;
			return p.x >= Mathf.Min(a.x, b.x) - 1e-6f && p.x <= Mathf.Max(a.x, b.x) + 1e-6f
				&& p.y >= Mathf.Min(a.y, b.y) - 1e-6f && p.y <= Mathf.Max(a.y, b.y) + 1e-6f;
		}

		static bool SegmentsCross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
		{
			float d1 = Cross(d - c, a - c), d2 = Cross(d - c, b - c);
			float d3 = Cross(b - a, c - a), d4 = Cross(b - a, d - a);
			if (((d1 > 0f && d2 < 0f) || (d1 < 0f && d2 > 0f)) && ((d3 > 0f && d4 < 0f) || (d3 < 0f && d4 > 0f))) return true;
			return (d1 == 0f && OnSegment(c, d, a)) || (d2 == 0f && OnSegment(c, d, b))
				|| (d3 == 0f && OnSegment(a, b, c)) || (d4 == 0f && OnSegment(a, b, d));
		}
	}
}
