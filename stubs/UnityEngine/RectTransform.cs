// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): RectTransform, a
// Transform with a rectangle placed by anchors, pivot, size and anchored position.
//
// The model: the parent's rect (a zero rect when the parent is not a RectTransform) is the frame. The
// anchor reference point is the point between the anchor corners (parent rect min + size * anchorMin /
// anchorMax) picked by the pivot; anchoredPosition is the pivot's offset from it and is kept as the
// localPosition (x, y), so setting either moves the other and world positions go through the Transform.
// The rect's size is parent size * (anchorMax - anchorMin) + sizeDelta. Changing sizeDelta, anchors or
// pivot keeps the anchoredPosition of this rect and of every RectTransform below it, as Unity does.
// A root Canvas's RectTransform follows the screen (Canvas.cs).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
		Vector2 sizeDeltaValue = new Vector2(100f, 100f);
		Vector2 pivotValue = new Vector2(0.5f, 0.5f);
		bool syncing;

		internal RectTransform() { }

		public Vector2 anchorMin { get { return anchorMinValue; } set { if (anchorMinValue != value) Relayout(() => anchorMinValue = value); } }
		public Vector2 anchorMax { get { return anchorMaxValue; } set { if (anchorMaxValue != value) Relayout(() => anchorMaxValue = value); } }
		public Vector2 sizeDelta { get { return sizeDeltaValue; } set { if (sizeDeltaValue != value) Relayout(() => sizeDeltaValue = value); } }
		public Vector2 pivot { get { return pivotValue; } set { if (pivotValue != value) Relayout(() => pivotValue = value); } }

		public Vector2 anchoredPosition
		{
			get
			{
				Vector2 anchor = AnchorReference(ParentRect());
				Vector3 lp = localPosition;
				return new Vector2(lp.x - anchor.x, lp.y - anchor.y);
			}
			set
			{
				Vector2 anchor = AnchorReference(ParentRect());
				localPosition = new Vector3(anchor.x + value.x, anchor.y + value.y, localPosition.z);
			}
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set
			{
				Vector2 offset = value - offsetMin;
				sizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
			}
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set
			{
				Vector2 offset = value - offsetMax;
				sizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, pivot);
			}
		}

		// The rectangle in this transform's own space: the pivot is at (0, 0).
		public Rect rect
		{
			get
			{
				SyncCanvas();
				Vector2 size = Size(ParentRect());
				return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
			}
		}

		public void ForceUpdateRectTransforms() { SyncCanvas(); }

		// ---- the model ----
		internal Rect ParentRect()
		{
			RectTransform p = parentValue as RectTransform;
			return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
		}
		Vector2 Size(Rect parent)
		{
			return new Vector2(parent.width * (anchorMaxValue.x - anchorMinValue.x) + sizeDeltaValue.x,
				parent.height * (anchorMaxValue.y - anchorMinValue.y) + sizeDeltaValue.y);
		}
		Vector2 AnchorReference(Rect parent)
		{
			float minX = parent.x + parent.width * anchorMinValue.x, maxX = parent.x + parent.width * anchorMaxValue.x;
			float minY = parent.y + parent.height * anchorMinValue.y, maxY = parent.y + parent.height * anchorMaxValue.y;
			return new Vector2(minX + (maxX - minX) * pivotValue.x, minY + (maxY - minY) * pivotValue.y);
		}

		// Makes a change to the rect's placement while this rect and all rects below it keep their
		// anchoredPosition.
		void Relayout(System.Action change)
		{
			List<KeyValuePair<RectTransform, Vector2>> kept = new List<KeyValuePair<RectTransform, Vector2>>();
			Keep(this, kept);
			change();
			foreach (KeyValuePair<RectTransform, Vector2> k in kept)
				if (k.Key.anchoredPosition != k.Value) k.Key.anchoredPosition = k.Value;
		}
		static void Keep(Transform t, List<KeyValuePair<RectTransform, Vector2>> into)
		{
			RectTransform rt = t as RectTransform;
			if (rt != null) into.Add(new KeyValuePair<RectTransform, Vector2>(rt, rt.anchoredPosition));
			foreach (Transform child in t.children) Keep(child, into);
		}

		// A root Canvas (not World Space) takes the screen's size and place.
		void SyncCanvas()
		{
			if (syncing || parentValue != null || gameObjectValue == null) return;
			Canvas canvas = gameObjectValue.GetComponent<Canvas>();
			if (canvas == null) return;
			syncing = true;
			try { canvas.FollowScreen(this); }
			finally { syncing = false; }
		}
		internal void SetCanvasFrame(Vector2 size)
		{
			if (anchorMinValue != Vector2.zero) anchorMin = Vector2.zero;
			if (anchorMaxValue != Vector2.zero) anchorMax = Vector2.zero;
			if (pivotValue != new Vector2(0.5f, 0.5f)) pivot = new Vector2(0.5f, 0.5f);
			if (sizeDeltaValue != size) sizeDelta = size;
		}
	}
}
