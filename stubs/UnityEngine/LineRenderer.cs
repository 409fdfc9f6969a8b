// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): LineRenderer, the points of
// a line with widths and colors; its bounds are the box around the points (world or local space), widened by
// half the line width.
using System;

namespace UnityEngine
{
	public enum LineAlignment { View = 0, Local = 1, TransformZ = 1 }
	public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }

	public sealed class LineRenderer : Renderer
	{
		// Unity's new line has two points, (0,0,0) and (0,0,1).
		Vector3[] points = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };
		float startWidthValue = 1f, endWidthValue = 1f, widthMultiplierValue = 1f;
		Color startColorValue = new Color(1f, 1f, 1f, 1f), endColorValue = new Color(1f, 1f, 1f, 1f);
		bool worldSpace = true;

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
		public int numPositions { get { return positionCount; } set { positionCount = value; } }
		public void SetVertexCount(int count) { positionCount = count; }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= points.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			points[index] = position;
		}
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
		public int GetPositions(Vector3[] positions)
		{
			if (positions == null) return 0;
			int n = Math.Min(positions.Length, points.Length);
			Array.Copy(points, positions, n);
			return n;
		}

		public float startWidth { get { return startWidthValue; } set { startWidthValue = value; } }
		public float endWidth { get { return endWidthValue; } set { endWidthValue = value; } }
		public float widthMultiplier { get { return widthMultiplierValue; } set { widthMultiplierValue = value; } }
		public void SetWidth(float start, float end) { startWidthValue = start; endWidthValue = end; }
		public Color startColor { get { return startColorValue; } set { startColorValue = value; } }
		public Color endColor { get { return endColorValue; } set { endColorValue = value; } }
		public void SetColors(Color start, Color end) { startColorValue = start; endColorValue = end; }
		public bool useWorldSpace { get { return worldSpace; } set { worldSpace = value; } }
		public bool loop { get; set; }
		public int numCapVertices { get; set; }
		public int numCornerVertices { get; set; }
		public LineAlignment alignment { get; set; }
		public LineTextureMode textureMode { get; set; }

		internal override bool HasContent() { return points.Length > 0; }
		internal override Bounds WorldBounds()
		{
			if (points.Length == 0) return base.WorldBounds();
			float minX = float.PositiveInfinity, minY = float.PositiveInfinity, minZ = float.PositiveInfinity;
			float maxX = float.NegativeInfinity, maxY = float.NegativeInfinity, maxZ = float.NegativeInfinity;
			foreach (Vector3 local in points)
			{
				Vector3 p = worldSpace ? local : transform.TransformPoint(local);
				minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y); minZ = Math.Min(minZ, p.z);
				maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y); maxZ = Math.Max(maxZ, p.z);
			}
			float pad = Math.Max(Math.Abs(startWidthValue), Math.Abs(endWidthValue)) * Math.Abs(widthMultiplierValue);
			return new Bounds(new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, (minZ + maxZ) * 0.5f),
				new Vector3(maxX - minX + pad, maxY - minY + pad, maxZ - minZ + pad));
		}
	}
}
