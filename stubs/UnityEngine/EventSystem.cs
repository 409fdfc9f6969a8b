// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): the EventSystem
// (UnityEngine.EventSystems): raycasts into the UI and pointer events for the one mouse/touch pointer.
//
// RaycastAll: every active, enabled Graphic with raycastTarget that has a Canvas above it (every Canvas
// above it enabled) and whose rect contains the pointer's screen position (Screen Space - Overlay:
// world units are pixels; otherwise through the canvas's camera, orthographic). Front first: the higher
// sortingOrder of the sorting canvas (the nearest canvas with overrideSorting, else the root canvas),
// then the later in the canvas's hierarchy (a child is in front of its parent, a later sibling in front
// of an earlier one). No raycaster component is needed; sorting layers are not compared.
//
// Each frame before Update (EngineHost.UIFrame), when an EventSystem is active and enabled: the
// top-most hit under Input.mousePosition gets IPointerEnterHandler (and its parents up to the object
// shared with the previous one), what it leaves gets IPointerExitHandler; on GetMouseButtonDown(0)
// IPointerDownHandler goes to the hit or its nearest parent with a handler (else the nearest with an
// IPointerClickHandler becomes the pressed object); on GetMouseButtonUp(0) IPointerUpHandler goes to the
// pressed object and IPointerClickHandler too when the release is over that same object. Handlers are
// the active and enabled components of the object that implement the interface; exceptions are
// reported (EngineHost.Report) and do not stop the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
			eligibleForClick = false;
			position = Vector2.zero;
			clickTime = 0f;
			clickCount = 0;
			button = InputButton.Left;
			hovered = new List<GameObject>();
		}

		public GameObject pointerEnter { get; set; }
		public GameObject lastPress { get; private set; }
		public List<GameObject> hovered;
		public bool eligibleForClick { get; set; }
		public Vector2 position { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public InputButton button { get; set; }

		GameObject pressValue;
		public GameObject pointerPress
		{
			get { return pressValue; }
			set { if (pressValue == value) return; lastPress = pressValue; pressValue = value; }
		}
	}

	public struct RaycastResult
	{
		GameObject go;
		public GameObject gameObject { get { return go; } set { go = value; } }
		public int depth;
		public int sortingOrder;
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current
		{
			get
			{
				for (int i = systems.Count - 1; i >= 0; i--)
					if (systems[i] != null && systems[i].isActiveAndEnabled) return systems[i];
				return null;
			}
			set
			{
				if (value == null) return;
				systems.Remove(value);
				systems.Add(value);
			}
		}

		void OnEnable()
		{
			systems.Remove(this);
			systems.Add(this);
		}
		void OnDisable() { systems.Remove(this); }

		// Whether a UI element that takes raycasts is under the pointer now.
		public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
		public bool IsPointerOverGameObject(int pointerId)
		{
			List<RaycastResult> hits = new List<RaycastResult>();
			Vector3 mouse = Input.mousePosition;
			Raycast(new Vector2(mouse.x, mouse.y), hits);
			return hits.Count > 0;
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			Raycast(eventData.position, raycastResults);
		}

		internal static void Forget()
		{
			systems.Clear();
		}

		// ---- raycasting ----
		internal static void Raycast(Vector2 screen, List<RaycastResult> results)
		{
			Canvas.FollowScreenAll();
			Dictionary<Transform, int> order = new Dictionary<Transform, int>();
			List<RaycastResult> hits = new List<RaycastResult>();
			List<Transform> roots = new List<Transform>();
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					UI.Graphic g = c as UI.Graphic;
					if (g == null || g.destroyed || !g.enabled || !g.raycastTarget) continue;
					RaycastResult hit;
					if (Hits(g, screen, out hit)) hits.Add(hit);
				}
			}
			foreach (RaycastResult h in hits)
			{
				Transform root = h.gameObject.transform.root;
				if (!roots.Contains(root)) { roots.Add(root); Number(root, order); }
			}
			for (int i = 0; i < hits.Count; i++)
			{
				RaycastResult h = hits[i];
				h.depth = order[h.gameObject.transform];
				hits[i] = h;
			}
			List<RaycastResult> sorted = hits.OrderByDescending(h => h.sortingOrder).ThenByDescending(h => h.depth).ToList();
			results.AddRange(sorted);
		}

		// Numbers the hierarchy in drawing order: parents before children, siblings in order.
		static void Number(Transform t, Dictionary<Transform, int> order)
		{
			order[t] = order.Count;
			foreach (Transform child in t.children) Number(child, order);
		}

		static bool Hits(UI.Graphic g, Vector2 screen, out RaycastResult hit)
		{
			hit = new RaycastResult();
			RectTransform rt = g.rectTransform;
			if (rt == null) return false;
			Canvas canvas = g.canvas;
			if (canvas == null) return false;
			for (Canvas c = canvas; c != null; c = c.ParentCanvas())
				if (!c.enabled) return false;
			Vector3 scale = rt.lossyScale;
			if (scale.x == 0f || scale.y == 0f) return false;
			Camera cam = canvas.EventCamera();
			Vector3 world = cam == null ? new Vector3(screen.x, screen.y, rt.position.z) : cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
			Vector3 local = rt.InverseTransformPoint(world);
			Rect r = rt.rect;
			if (local.x < r.xMin || local.x > r.xMax || local.y < r.yMin || local.y > r.yMax) return false;
			hit.gameObject = g.gameObject;
			hit.sortingOrder = canvas.SortingCanvas().sortingOrder;
			return true;
		}
	}

	// The one pointer (mouse or first touch) and the events sent for it each frame.
	static class UIPointer
	{
		internal static PointerEventData data;

		internal static void Frame()
		{
			EventSystem system = EventSystem.current;
			if (system == null) { Clear(); return; }
			if (data == null) data = new PointerEventData(system);
			Vector3 mouse = Input.mousePosition;
			Vector2 position = new Vector2(mouse.x, mouse.y);
			data.position = position;
			data.button = PointerEventData.InputButton.Left;

			List<RaycastResult> hits = new List<RaycastResult>();
			system.RaycastAll(data, hits);
			RaycastResult top = hits.Count > 0 ? hits[0] : new RaycastResult();
			GameObject over = top.gameObject;

			EnterAndExit(over);

			if (Input.GetMouseButtonDown(0)) Press(over);
			if (Input.GetMouseButtonUp(0)) Release(over);
		}

		static void Press(GameObject over)
		{
			data.eligibleForClick = true;
			GameObject pressed = Execute<IPointerDownHandler>(over, true, h => h.OnPointerDown(data));
			if (pressed == null) pressed = Handler<IPointerClickHandler>(over);
			float now = Time.unscaledTime;
			if (pressed != null && pressed == data.lastPress && now - data.clickTime < 0.3f) data.clickCount++;
			else data.clickCount = 1;
			data.clickTime = now;
			data.pointerPress = pressed;
		}

		static void Release(GameObject over)
		{
			GameObject pressed = data.pointerPress;
			if (pressed != null) Execute<IPointerUpHandler>(pressed, false, h => h.OnPointerUp(data));
			GameObject clickHandler = Handler<IPointerClickHandler>(over);
			if (pressed != null && pressed == clickHandler && data.eligibleForClick)
				Execute<IPointerClickHandler>(pressed, false, h => h.OnPointerClick(data));
			data.eligibleForClick = false;
			data.pointerPress = null;
		}

		static void EnterAndExit(GameObject target)
		{
			GameObject old = data.pointerEnter;
			if (old == target && target != null) return;
			if (target == null || old == null)
			{
				foreach (GameObject h in data.hovered.ToArray())
					if (h != null) Execute<IPointerExitHandler>(h, false, x => x.OnPointerExit(data));
				data.hovered.Clear();
				data.pointerEnter = null;
				if (target == null) return;
			}
			Transform common = null;
			if (old != null)
				for (Transform t = target.transform; t != null && common == null; t = t.parentValue)
					if (old.transform.IsChildOf(t)) common = t;
			if (old != null)
			{
				for (Transform t = old.transform; t != null && t != common; t = t.parentValue)
				{
					Execute<IPointerExitHandler>(t.gameObject, false, x => x.OnPointerExit(data));
					data.hovered.Remove(t.gameObject);
				}
			}
			data.pointerEnter = target;
			for (Transform t = target.transform; t != null && t != common; t = t.parentValue)
			{
				Execute<IPointerEnterHandler>(t.gameObject, false, x => x.OnPointerEnter(data));
				data.hovered.Add(t.gameObject);
			}
		}

		// The components of go that handle T now (active and enabled).
		static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
		{
			List<T> found = new List<T>();
			if (go == null || !go.activeInHierarchy) return found;
			foreach (Component c in go.components.ToArray())
			{
				T h = c as T;
				if (h == null || c.destroyed) continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled) continue;
				found.Add(h);
			}
			return found;
		}

		// The object, or its nearest parent, that handles T.
		static GameObject Handler<T>(GameObject go) where T : class, IEventSystemHandler
		{
			if (go == null) return null;
			for (Transform t = go.transform; t != null; t = t.parentValue)
				if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
			return null;
		}

		// Sends T to the object's handlers (up the parents to the first that has any when hierarchy);
		// returns the object that handled it.
		static GameObject Execute<T>(GameObject go, bool hierarchy, Action<T> call) where T : class, IEventSystemHandler
		{
			GameObject target = hierarchy ? Handler<T>(go) : go;
			if (target == null) return null;
			List<T> handlers = Handlers<T>(target);
			foreach (T h in handlers)
			{
				try { call(h); }
				catch (Exception e) { EngineHost.Report(e); }
			}
			return handlers.Count > 0 ? target : null;
		}

		internal static void Clear()
		{
			if (data != null && data.pointerEnter != null)
				foreach (GameObject h in data.hovered.ToArray())
					if (h != null) Execute<IPointerExitHandler>(h, false, x => x.OnPointerExit(data));
			data = null;
		}
	}
}

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static partial void UIFrame()
		{
			Canvas.FollowScreenAll();
			EventSystems.UIPointer.Frame();
		}

		static partial void ResetUI()
		{
			EventSystems.UIPointer.data = null;
			EventSystems.EventSystem.Forget();
		}
	}
}
