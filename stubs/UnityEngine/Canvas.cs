// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Canvas.
//
// A root Canvas in Screen Space - Overlay has a RectTransform of the screen's size divided by the scale
// factor, scaled by the scale factor, with its centre at the screen's centre: world units are screen
// pixels, (0, 0) at the bottom-left of the screen. In Screen Space - Camera with a camera it stands
// planeDistance in front of the (orthographic) camera and covers its view; without one it is an overlay.
// World Space canvases are placed by their transform. The scale factor is the CanvasScaler's when the
// canvas has an enabled one (UI.cs), else scaleFactor. Nothing is drawn.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		RenderMode renderModeValue = RenderMode.ScreenSpaceOverlay;
		float scaleFactorValue = 1f;

		public RenderMode renderMode { get { return renderModeValue; } set { renderModeValue = value; } }
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;

		public float scaleFactor
		{
			get
			{
				if (isRootCanvas)
				{
					UI.CanvasScaler scaler = GetComponent<UI.CanvasScaler>();
					if (scaler != null && scaler.enabled) return scaler.ScaleFor(Screen.width, Screen.height);
				}
				return scaleFactorValue;
			}
			set { scaleFactorValue = value; }
		}

		public bool isRootCanvas { get { return ParentCanvas() == null; } }
		public Canvas rootCanvas
		{
			get
			{
				Canvas c = this;
				for (Canvas p = ParentCanvas(); p != null; p = p.ParentCanvas()) c = p;
				return c;
			}
		}

		internal Canvas ParentCanvas()
		{
			for (Transform t = transform.parentValue; t != null; t = t.parentValue)
			{
				Canvas c = t.gameObject.GetComponent<Canvas>();
				if (c != null) return c;
			}
			return null;
		}

		// The canvas whose sortingOrder places this one: itself when it overrides sorting or is the root.
		internal Canvas SortingCanvas()
		{
			Canvas c = this;
			while (!c.overrideSorting)
			{
				Canvas p = c.ParentCanvas();
				if (p == null) break;
				c = p;
			}
			return c;
		}

		// The camera that turns screen points into this canvas's world space (null: world = screen pixels).
		internal Camera EventCamera()
		{
			Canvas root = rootCanvas;
			if (root.renderModeValue == RenderMode.ScreenSpaceOverlay) return null;
			if (root.renderModeValue == RenderMode.ScreenSpaceCamera) return root.worldCamera;
			return root.worldCamera != null ? root.worldCamera : Camera.main;
		}

		internal static void FollowScreenAll()
		{
			foreach (Canvas c in Object.FindObjectsOfType<Canvas>())
			{
				RectTransform rt = c.transform as RectTransform;
				if (rt != null && rt.parentValue == null) rt.ForceUpdateRectTransforms();
			}
		}

		internal void FollowScreen(RectTransform rt)
		{
			if (renderModeValue == RenderMode.WorldSpace) return;
			float sf = scaleFactor;
			if (sf <= 0f) sf = 1f;
			float w = Screen.width, h = Screen.height;
			rt.SetCanvasFrame(new Vector2(w / sf, h / sf));
			Camera cam = renderModeValue == RenderMode.ScreenSpaceCamera ? worldCamera : null;
			Vector3 position, scale;
			Quaternion rotation;
			if (cam == null)
			{
				position = new Vector3(w * 0.5f, h * 0.5f, 0f);
				rotation = Quaternion.identity;
				scale = new Vector3(sf, sf, sf);
			}
			else
			{
				Transform ct = cam.transform;
				position = ct.position + ct.forward * planeDistance;
				rotation = ct.rotation;
				float unitsPerPixel = h > 0f ? 2f * cam.orthographicSize / h : 1f;
				scale = Vector3.one * (unitsPerPixel * sf);
			}
			if (rt.localPosition != position) rt.localPosition = position;
			if (rt.localRotation != rotation) rt.localRotation = rotation;
			if (rt.localScale != scale) rt.localScale = scale;
		}
	}
}
