/*
 * Moves the camera between horizontal scenes and scrolls it within the current scene's left and
 * right edges, starting and stopping each scene's music on the way. Start prepares a music
 * controller for each scene, then jumps to SelectedScene. GoToScene stops the old scene's music,
 * raises the load event, logs it and places both the camera rig and the scene's navigator at a
 * point within that scene's edges. ScreenScroll finds the selected scene and passes its edges to
 * MoveCamera, which clamps the rig so the view never crosses them. CalculateCameraBounds runs
 * after every move so the cached corners and size stay current.
 */
namespace Zalmera
{
	using UnityEngine;
	
	public class ScreenManager : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake so that other scripts can reach it from their own Start.
		/// </summary>
		public static ScreenManager Instance;
		
		public Scene.Type SelectedScene;
		
		public Vector2 camTopleft { get; set; }
		
		public Vector2 camTopRight { get; set; }
		
		public Vector2 camBotLeft { get; set; }

		public Vector2 camBotRight { get; set; }

		public Vector2 camSize { get; set; }

		public Scene.Type PreviousScene { get; set; }
		
		public Scene[] Scenes;
		private Transform navigator;

		[HideInInspector]
		public Camera cam;

		/// <summary>
		/// exScene holds the scene being left while GoToScene runs, and currentScene holds the one
		/// being shown.
		/// </summary>
		private Scene exScene, currentScene;

		void Awake()
		{
			Instance = this;
		}

		// Use this for initialization
		void Start()
		{
			foreach (var scene in this.Scenes)
			{
				if (scene.sceneClip != null)
				{
					// Controllers are made before the first GoToScene, so the starting scene's
					// music can play at once.
					scene.controller = SoundManager.Instance.Init(SoundManager.SoundType.Music, scene.sceneClip.name, scene.volume, scene.Loop, null, false);
				}
			}

			GoToScene(this.SelectedScene);
			cam = Camera.main;
			CalculateCameraBounds();
		}
		
		public void CalculateCameraBounds()
		{
            if (cam == null)
                cam = Camera.main;
			
			// With orthographicSize 5 and aspect 1.6 this gives a view of 16 by 10 world units,
			// and a camera at (0,0) has its top-left corner at (-8,5).
			camSize = new Vector2(2 * cam.orthographicSize * cam.aspect, 2 * cam.orthographicSize);
			
			camTopleft = new Vector2(cam.transform.position.x - camSize.x / 2, cam.transform.position.y + camSize.y / 2);
			
			camTopRight = new Vector2(cam.transform.position.x + camSize.x / 2, cam.transform.position.y + camSize.y / 2);
			
			camBotRight = new Vector2(cam.transform.position.x + camSize.x / 2, cam.transform.position.y - camSize.y / 2);
			
			camBotLeft = new Vector2(cam.transform.position.x - camSize.x / 2, cam.transform.position.y - camSize.y / 2);
		}

		private void MoveOnScreen(GameObject screenGUI, bool show)
		{
			// An offset of 2000 on both corners pushes the panel far out of view while keeping its
			// size.
			var offset = show ? 0 : 2000;
			
			screenGUI.GetComponent<RectTransform>().offsetMax = new Vector2(0, offset);
			screenGUI.GetComponent<RectTransform>().offsetMin = new Vector2(0, offset);
		}
		
		private void MoveCamera(float minX, float maxX, Vector2 scrollDelta)
		{
			var moveOffset = 0.01f;
			CalculateCameraBounds();
			// The rig moves only while both view edges are already inside the scene edges.
			if (this.camTopleft.x > minX)
			{
				if (camTopRight.x < maxX)
				{
					// The delta is subtracted, so the view moves against the drag, and the clamp
					// keeps the view 0.01 inside each edge.
					this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x - scrollDelta.x, minX + camSize.x / 2 + moveOffset, maxX - camSize.x / 2 - moveOffset), this.transform.position.y, this.transform.position.z);
					this.navigator.position = this.transform.position;
				}
			}
		}
		
		public void GoToScene(Scene.Type nextScene, float percentage = 0.5f)
		{
			var targetX = 0f;
			this.PreviousScene = this.SelectedScene;
			this.exScene = this.currentScene;
			// Leaving the RestRoom while its TV is on calls the TV's screen handler before the
			// scene changes.
			if (this.exScene != null && this.exScene.currentScene == Scene.Type.RestRoom && this.exScene.Right.parent.parent.GetComponentInChildren<TVCommander>().tvOn)
			{
				this.exScene.Right.parent.parent.GetComponentInChildren<TVCommander>().HandleMouseDownScreen();
			}
			if (this.exScene != null && this.exScene.controller != null)
			{
				this.exScene.controller.Stop();
			}
			
			EventsManager.Instance.TriggerLoadScene(nextScene);
			if(AnalyticsFirebase.Instance != null)
				AnalyticsFirebase.Instance.LogNewEvent("scene_change__" + nextScene.ToString(), null);
			
			foreach (var scene in this.Scenes)
			{
				if (nextScene == scene.currentScene)
				{
					this.currentScene = scene;
					this.navigator = scene.Navigator;
					// With Left 0, Right 40 and a view 16 wide, the range is 8.01 to 31.99 and the
					// default 0.5 gives 20. On the first call from Start, camSize is still zero.
					targetX = Mathf.Lerp(scene.Left.position.x + camSize.x / 2 + 0.01f, scene.Right.position.x - camSize.x / 2 - 0.01f, percentage);
					break;
				}
			}
			if (this.currentScene.controller != null)
			{
				this.currentScene.controller.Play();
			}
			this.navigator.position = new Vector3(targetX, this.transform.position.y, this.transform.position.z);
			this.transform.position = this.navigator.position;
			// The height is always reset to a fixed value, whatever the navigator's y was.
			this.transform.position = new Vector3(this.transform.position.x, 7.68f, this.transform.position.z);
			this.SelectedScene = nextScene;
			CalculateCameraBounds();
		}		
		
		public void ScreenScroll(Vector3 scrollDelta)
		{
			foreach(var scene in this.Scenes)
			{
				if (this.SelectedScene == scene.currentScene)
				{
					// The scroll delta's z is dropped when it is passed on as a Vector2.
					MoveCamera(scene.Left.position.x, scene.Right.position.x, scrollDelta);
					break;
				}
			}
		}

	}
}
