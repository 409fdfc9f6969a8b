// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Input (one pointer: mouse
// button 0, fed by the host) and Unity's OnMouse messages.
//
// The host's own surface (not Unity's), on EngineHost:
//   Press(screenPoint), Move(screenPoint), Release()  queue pointer changes; screen points are pixels with
//                                                    (0,0) at the bottom left, as Unity's.
//   Tap(screenPoint)          Press, one frame, Release, one frame.
//   Drag(from, to, frames)    Press at from, one frame; then `frames` frames moving in equal steps to `to`;
//                             Release, one frame.
//   SetAcceleration(acceleration)  the device's tilt, which Input.acceleration answers; zero until set
//                             and after Reset.
// The queue is taken at the start of the next frame (InputFrame): moves apply at once, but only one press
// or release is taken per frame, so GetMouseButtonDown/Up each see it in exactly one frame, even when the
// host presses and releases without stepping in between.
//
// OnMouse messages, as Unity sends them, once a frame before Start/FixedUpdate/Update: the object under the
// pointer is the GameObject of the enabled 2D collider that overlaps the pointer's world point on
// Camera.main (not on the "Ignore Raycast" layer, in the camera's cullingMask, triggers only while
// Physics2D.queriesHitTriggers) with the smallest z, on a tie the one created last. On a press it gets
// OnMouseDown and is remembered; while the button stays down that object gets OnMouseDrag every frame
// (not on the press or release frame); on the release it gets OnMouseUpAsButton (if still under the
// pointer) and OnMouseUp. OnMouseEnter/OnMouseOver/OnMouseExit follow the object under the pointer.
// Messages go to every script on the object (disabled ones too, as SendMessage does), methods only.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static Vector3 pointer = Vector3.zero;
		internal static bool held, downThisFrame, upThisFrame;
		internal static Vector3 tilt = Vector3.zero;

		public static Vector3 mousePosition { get { return pointer; } }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downThisFrame; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upThisFrame; }
		public static Vector3 acceleration { get { return tilt; } }
	}

	public static partial class EngineHost
	{
		enum PointerChange { Press, Move, Release }

		class PointerEvent
		{
			public PointerChange change;
			public Vector2 point;
		}

		static readonly List<PointerEvent> pointerQueue = new List<PointerEvent>();
		static GameObject mouseDownObject;
		static GameObject mouseOverObject;

		public static void Press(Vector2 screenPoint) { pointerQueue.Add(new PointerEvent { change = PointerChange.Press, point = screenPoint }); }
		public static void Move(Vector2 screenPoint) { pointerQueue.Add(new PointerEvent { change = PointerChange.Move, point = screenPoint }); }
		public static void Release() { pointerQueue.Add(new PointerEvent { change = PointerChange.Release }); }
		public static void SetAcceleration(Vector3 acceleration) { Input.tilt = acceleration; }

		public static void Tap(Vector2 screenPoint)
		{
			Press(screenPoint);
			Step(1);
			Release();
			Step(1);
		}

		public static void Drag(Vector2 from, Vector2 to, int frames)
		{
			Press(from);
			Step(1);
			for (int i = 1; i <= frames; i++)
			{
				Move(Vector2.Lerp(from, to, (float)i / frames));
				Step(1);
			}
			Release();
			Step(1);
		}

		static partial void InputFrame()
		{
			Input.downThisFrame = false;
			Input.upThisFrame = false;
			while (pointerQueue.Count > 0)
			{
				PointerEvent e = pointerQueue[0];
				if (e.change == PointerChange.Move)
				{
					Input.pointer = new Vector3(e.point.x, e.point.y, 0f);
				}
				else if (e.change == PointerChange.Press)
				{
					if (Input.downThisFrame || Input.upThisFrame) break;
					Input.pointer = new Vector3(e.point.x, e.point.y, 0f);
					if (!Input.held) { Input.held = true; Input.downThisFrame = true; }
				}
				else
				{
					if (Input.downThisFrame || Input.upThisFrame) break;
					if (Input.held) { Input.held = false; Input.upThisFrame = true; }
				}
				pointerQueue.RemoveAt(0);
			}
			SendMouseMessages();
		}

		static partial void ResetInput()
		{
			pointerQueue.Clear();
			Input.pointer = Vector3.zero;
			Input.tilt = Vector3.zero;
			Input.held = Input.downThisFrame = Input.upThisFrame = false;
			mouseDownObject = null;
			mouseOverObject = null;
		}

		static void SendMouseMessages()
		{
			GameObject hit = ObjectUnderPointer();
			if (Input.downThisFrame)
			{
				mouseDownObject = hit;
				if (hit != null) SendMouse(hit, "OnMouseDown");
			}
			else if (Input.upThisFrame)
			{
				GameObject down = mouseDownObject;
				mouseDownObject = null;
				if (down != null)
				{
					if (down == hit) SendMouse(down, "OnMouseUpAsButton");
					SendMouse(down, "OnMouseUp");
				}
			}
			else if (Input.held && mouseDownObject != null)
			{
				SendMouse(mouseDownObject, "OnMouseDrag");
			}

			if (hit != mouseOverObject)
			{
				if (mouseOverObject != null) SendMouse(mouseOverObject, "OnMouseExit");
				mouseOverObject = hit;
				if (hit != null) SendMouse(hit, "OnMouseEnter");
			}
			if (hit != null) SendMouse(hit, "OnMouseOver");
		}

		static GameObject ObjectUnderPointer()
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			Vector2 point = cam.ScreenToWorldPoint(Input.pointer);
			Collider2D best = null;
			foreach (Collider2D c in Physics2D.Colliders())
			{
				int layer = c.gameObject.layer;
				if (layer == 2 || (cam.cullingMask & (1 << layer)) == 0) continue;
				if (c.isTrigger && !Physics2D.queriesHitTriggers) continue;
				if (!c.OverlapPoint(point)) continue;
				if (best == null || Physics2D.NearerFirst(c, best) < 0) best = c;
			}
			return best != null ? best.gameObject : null;
		}

		static void SendMouse(GameObject go, string message)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) CallMessage(mb, message, null, false);
			}
		}
	}
}
