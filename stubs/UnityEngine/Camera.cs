// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Camera, as a 2D
// orthographic camera looking down +z. Nothing is drawn.
//
// Camera.main is the first enabled Camera on an active GameObject tagged "MainCamera" (in creation
// order). The view is centred on the camera's x/y, 2 * orthographicSize high and that times aspect wide;
// aspect is pixelWidth / pixelHeight (Screen's size, or targetTexture's) unless set. The conversions use
// that view (the camera's rotation and viewport rect are not used; a perspective camera converts as an
// orthographic one). Screen points are pixels with (0,0) at the bottom left; the z of a screen or
// viewport point is the distance in front of the camera. A Camera made in code is orthographic.

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		bool orthographicValue = true;
		float orthographicSizeValue = 5f;
		float aspectValue;
		bool aspectSet;

		public int cullingMask = -1;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.AllGameObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					foreach (Component c in go.components)
					{
						Camera cam = c as Camera;
						if (cam != null && !cam.destroyed && cam.enabled) return cam;
					}
				}
				return null;
			}
		}

		public bool orthographic { get { return orthographicValue; } set { orthographicValue = value; } }
		public float orthographicSize { get { return orthographicSizeValue; } set { orthographicSizeValue = value; } }
		public float aspect
		{
			get { return aspectSet ? aspectValue : (float)pixelWidth / Mathf.Max(1, pixelHeight); }
			set { aspectValue = value; aspectSet = true; }
		}

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// ---- conversions ----
		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			Vector3 p = transform.position;
			float height = 2f * orthographicSizeValue;
			float width = height * aspect;
			return new Vector3(p.x + (viewport.x - 0.5f) * width, p.y + (viewport.y - 0.5f) * height, p.z + viewport.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 p = transform.position;
			float height = 2f * orthographicSizeValue;
			float width = height * aspect;
			return new Vector3((world.x - p.x) / width + 0.5f, (world.y - p.y) / height + 0.5f, world.z - p.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 screen)
		{
			return new Vector3(screen.x / Mathf.Max(1, pixelWidth), screen.y / Mathf.Max(1, pixelHeight), screen.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 viewport)
		{
			return new Vector3(viewport.x * pixelWidth, viewport.y * pixelHeight, viewport.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 screen) { return ViewportToWorldPoint(ScreenToViewportPoint(screen)); }
		public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
	}
}
