/*
 * Turns the pointer into the game's touches, once a frame in Update.
 * Press: unless the pointer is over UI, the top-most pickable object under it becomes TopMost and
 * gets MouseDown. "Pickable" is an enabled PickController on the GameObject of a BoxCollider2D that
 * overlaps the point (Physics2D.OverlapPointAll): the box is its touch area, switched off to lock it.
 * "Top-most" compares the sorting of the renderers the object owns (those whose nearest
 * PickController is this one; enabled ones; its OverriderSortOrders if it has none): the highest
 * sorting layer first (by SortingLayerOrder, unknown names rank as Default), then the highest
 * sortingOrder; on a tie an object inside the other wins (an item held by a character), then the one
 * nearer the camera (smaller z).
 * Hold: TopMost gets MouseDrag every frame; with no object held, a press that did not start over UI
 * scrolls the scene by the pointer's move in world units (ScreenManager.ScreenScroll).
 * Release: TopMost gets MouseUp and is cleared.
 * TopMost can be set from outside while the pointer is down (MenuLayoutItem after MouseDown); that
 * object is then dragged and released the same way. While a character is TopMost the drag state is
 * raised as true (EventsManager.TriggerCharacterDragState), and false once it is let go.
 * Disable stops all of it; an object held at that moment is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zalmera
{
	public class InputManager : MonoBehaviour
	{
		public static InputManager Instance;

		/// <summary>
		/// Sorting layers from back to front.
		/// </summary>
		public static readonly string[] SortingLayerOrder = { "Default", kSortingLayer.S_PICK, "S_DRAG", "S_UI", "UI" };

		public bool Disable;

		/// <summary>
		/// The pointer in world space (z is the camera's; callers set their own).
		/// </summary>
		public Vector3 GetMousePosition
		{
			get { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }
		}

		public PickController TopMost
		{
			get { return topMost; }
			set
			{
				topMost = value;
				holding = value != null;
				SetCharacterDrag(value != null && value.IsCharacter);
			}
		}

		private PickController topMost;
		// True from the moment an object is taken until the release, even if it is destroyed meanwhile.
		private bool holding;
		private bool pressOverUI;
		private bool characterDrag;
		private Vector3 lastPointer;

		void Awake()
		{
			Instance = this;
		}

		void Update()
		{
			if (Disable)
			{
				if (holding)
					Release();
				return;
			}

			if (Input.GetMouseButtonDown(0))
				Press();
			else if (Input.GetMouseButton(0))
				Hold();

			if (Input.GetMouseButtonUp(0))
				Release();
		}

		void Press()
		{
			if (holding)
				Release();

			lastPointer = Input.mousePosition;
			pressOverUI = EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
			if (pressOverUI)
				return;

			PickController pc = FindTopMost(GetMousePosition);
			if (pc == null)
				return;

			pc.MouseDown();
			TopMost = pc;
		}

		void Hold()
		{
			if (holding)
			{
				if (topMost != null)
					topMost.MouseDrag();
			}
			else if (!pressOverUI && ScreenManager.Instance != null)
			{
				Vector3 pointer = Input.mousePosition;
				if (pointer != lastPointer)
				{
					Camera cam = Camera.main;
					ScreenManager.Instance.ScreenScroll(cam.ScreenToWorldPoint(pointer) - cam.ScreenToWorldPoint(lastPointer));
				}
			}
			lastPointer = Input.mousePosition;
		}

		void Release()
		{
			PickController pc = topMost;
			if (holding && pc != null)
				pc.MouseUp();
			TopMost = null;
			pressOverUI = false;
		}

		void SetCharacterDrag(bool state)
		{
			if (state == characterDrag)
				return;
			characterDrag = state;
			EventsManager.Instance.TriggerCharacterDragState(state);
		}

		PickController FindTopMost(Vector2 point)
		{
			PickController best = null;
			int bestLayer = 0, bestOrder = 0;

			foreach (Collider2D col in Physics2D.OverlapPointAll(point))
			{
				if (col == null)
					continue;
				PickController pc = col.GetComponent<PickController>();
				if (pc == null || !pc.enabled || pc == best || !(col is BoxCollider2D))
					continue;

				int layer, order;
				GetSorting(pc, out layer, out order);

				if (best == null || IsAbove(pc, layer, order, best, bestLayer, bestOrder))
				{
					best = pc;
					bestLayer = layer;
					bestOrder = order;
				}
			}
			return best;
		}

		static bool IsAbove(PickController a, int aLayer, int aOrder, PickController b, int bLayer, int bOrder)
		{
			if (aLayer != bLayer)
				return aLayer > bLayer;
			if (aOrder != bOrder)
				return aOrder > bOrder;
			if (IsInside(a.transform, b.transform))
				return true;
			if (IsInside(b.transform, a.transform))
				return false;
			return a.transform.position.z < b.transform.position.z;
		}

		static bool IsInside(Transform t, Transform root)
		{
			for (Transform p = t.parent; p != null; p = p.parent)
			{
				if (p == root)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The front-most sorting layer and order among the renderers this PickController owns.
		/// </summary>
		static void GetSorting(PickController pc, out int layer, out int order)
		{
			layer = int.MinValue;
			order = int.MinValue;
			bool found = false;

			foreach (Renderer r in pc.GetComponentsInChildren<Renderer>())
			{
				if (!r.enabled || r.GetComponentInParent<PickController>() != pc)
					continue;
				Keep(LayerRank(r.sortingLayerName), r.sortingOrder, ref layer, ref order);
				found = true;
			}

			if (found)
				return;

			foreach (OverriderSortOrder s in pc.GetComponentsInChildren<OverriderSortOrder>())
			{
				if (s.GetComponentInParent<PickController>() != pc)
					continue;
				Keep(LayerRank(s.sortingLayerName.ToString()), s.sortingOrder, ref layer, ref order);
			}
		}

		static void Keep(int l, int o, ref int layer, ref int order)
		{
			if (l > layer || (l == layer && o > order))
			{
				layer = l;
				order = o;
			}
		}

		static int LayerRank(string name)
		{
			int rank = System.Array.IndexOf(SortingLayerOrder, name);
			return rank < 0 ? 0 : rank;
		}
	}
}
