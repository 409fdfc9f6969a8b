// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): LineRenderer, the points of
// a line (in world space); its bounds are the box around the points, widened by half the line width (Unity's
// default width, 1).
using System;

namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		// Unity's new line has two points, (0,0,0) and (0,0,1).
		Vector3[] points = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

		public int positionCount
		{
			get { return points.Length; }
			set
			{
				if (value < 0) value = 0;
				Vector3[] resized = new Vector3[value];
				Array.Copy(points, resized, Math.Min(points.Length, value));
				points = resized;
			}
		}
		public void SetVertexCount(int count) { positionCount = count; }

		public Vector3 GetPosition(int index)
		{
			if (index < 0 || index >= points.Length)
			{
				Debug.LogError("LineRenderer.GetPosition index out of bounds!");
				return new Vector3(0f, 0f, 0f);
			}
			return points[index];
		}
		// Sets as many points as both the array and positionCount hold.
		public void SetPositions(Vector3[] positions)
		{
			if (positions == null) return;
			Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
		}

		internal override bool HasContent() { return points.Length > 0; }
		internal override Bounds WorldBounds()
		{
			if (points.Length == 0) return base.WorldBounds();
			float minX = float.PositiveInfinity, minY = float.PositiveInfinity, minZ = float.PositiveInfinity;
			float maxX = float.NegativeInfinity, maxY = float.NegativeInfinity, maxZ = float.NegativeInfinity;
			foreach (Vector3 p in points)
			{
				minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y); minZ = Math.Min(minZ, p.z);
				maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y); maxZ = Math.Max(maxZ, p.z);
			}
			float pad = 1f;
			return new Bounds(new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, (minZ + maxZ) * 0.5f),
				new Vector3(maxX - minX + pad, maxY - minY + pad, maxZ - minZ + pad));
		}
	}
}
