/*
 * A smooth path through a list of points, made of cubic Bezier curves (global namespace, like its
 * caller RopeController). Interpolate puts one curve between each pair of neighbouring points, with
 * control points along the tangent at each point (the direction from the point before to the point
 * after, one-sided at the ends) at scale times that length. GetDrawingPoints2 samples the curves for
 * drawing: each curve is split in half again and again until the middle of a piece lies within
 * flatness of its chord (at least MinDepth and at most MaxDepth splits), so bends get more points.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierPath
{
	const int MinDepth = 2;
	const int MaxDepth = 6;
	const float flatness = 0.01f;

	/// <summary>
	/// Point, control, control, point, control, control, point… (3 per curve plus the last point).
	/// </summary>
	List<Vector3> controlPoints = new List<Vector3>();
	int curveCount;

	public void Interpolate(List<Vector3> segmentPoints, float scale)
	{
		controlPoints.Clear();
		curveCount = 0;
		if (segmentPoints == null || segmentPoints.Count == 0)
			return;
		if (segmentPoints.Count == 1) {
			controlPoints.Add(segmentPoints[0]);
			return;
		}

		int last = segmentPoints.Count - 1;
		for (int i = 0; i < last; i++) {
			Vector3 p0 = segmentPoints[i];
			Vector3 p1 = segmentPoints[i + 1];
			Vector3 tangent0 = i == 0 ? p1 - p0 : p1 - segmentPoints[i - 1];
			Vector3 tangent1 = i + 1 == last ? p1 - p0 : segmentPoints[i + 2] - p0;

			controlPoints.Add(p0);
			controlPoints.Add(p0 + tangent0 * scale);
			controlPoints.Add(p1 - tangent1 * scale);
		}
		controlPoints.Add(segmentPoints[last]);
		curveCount = last;
	}

	public List<Vector3> GetDrawingPoints2()
	{
		List<Vector3> drawingPoints = new List<Vector3>();
		if (curveCount == 0) {
			drawingPoints.AddRange(controlPoints);
			return drawingPoints;
		}

		drawingPoints.Add(controlPoints[0]);
		for (int curve = 0; curve < curveCount; curve++) {
			AddPiece(curve, 0f, 1f, 0, drawingPoints);
		}
		return drawingPoints;
	}

	/// <summary>
	/// Adds the points of the piece from t0 to t1, t0's point excluded (already added).
	/// </summary>
	void AddPiece(int curve, float t0, float t1, int depth, List<Vector3> drawingPoints)
	{
		Vector3 a = CalculateBezierPoint(curve, t0);
		Vector3 b = CalculateBezierPoint(curve, t1);
		float tMid = (t0 + t1) * 0.5f;
		Vector3 mid = CalculateBezierPoint(curve, tMid);

		if (depth < MinDepth || (depth < MaxDepth && DistanceToSegment(mid, a, b) > flatness)) {
			AddPiece(curve, t0, tMid, depth + 1, drawingPoints);
			AddPiece(curve, tMid, t1, depth + 1, drawingPoints);
		} else {
			drawingPoints.Add(b);
		}
	}

	Vector3 CalculateBezierPoint(int curve, float t)
	{
		int i = curve * 3;
		Vector3 p0 = controlPoints[i];
		Vector3 p1 = controlPoints[i + 1];
		Vector3 p2 = controlPoints[i + 2];
		Vector3 p3 = controlPoints[i + 3];

		float u = 1f - t;
		return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
	}

	static float DistanceToSegment(Vector3 point, Vector3 a, Vector3 b)
	{
		Vector3 ab = b - a;
		float lengthSquared = Vector3.Dot(ab, ab);
		if (lengthSquared <= 0f)
			return Vector3.Distance(point, a);
		float t = Mathf.Clamp01(Vector3.Dot(point - a, ab) / lengthSquared);
		return Vector3.Distance(point, a + ab * t);
	}
}
