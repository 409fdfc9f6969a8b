/*
 * The start: does the engine's part for a small fire station, as a Unity scene would hold it.
 * Build() lays out the managers (events, game, save, input, sound, screen on the camera, the bottom
 * menu canvas, analytics, attribution, store validation), the rooms side by side with their edges,
 * navigators and music, and a floor in each room. Item(), Character() and Slot() add props,
 * characters and containers; Tap() and Drag() touch a world point through the engine's input.
 * Art and sounds are blank placeholders made here, named as the code asks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zalmera;

public class Station
{
	public const float RoomWidth = 40f;
	public const float FloorY = 3f;

	public Camera Camera;
	public ScreenManager Screen;
	public MenuCanvas Menu;
	public SoundManager Sound;
	public GameManager Game;
	public readonly Dictionary<Scene.Type, Transform> Rooms = new Dictionary<Scene.Type, Transform>();

	// Rooms in order from the left; the first after MainMenu is where the game starts.
	public static Station Build(params Scene.Type[] rooms)
	{
		Station s = new Station();
		new GameObject("EventsManager").AddComponent<EventsManager>();
		GameObject managers = new GameObject("GameManager");
		s.Game = managers.AddComponent<GameManager>();
		managers.AddComponent<SaveManager>();
		new GameObject("InputManager").AddComponent<InputManager>();
		new GameObject("EventSystem").AddComponent<EventSystem>();
		new GameObject("AnalyticsFirebase").AddComponent<AnalyticsFirebase>();
		new GameObject("AppsFlyerTrackerCallbacks").AddComponent<AppsFlyerController>();
		new GameObject("Validation").AddComponent<Validation>();
		// The project's 2D layer collision matrix: pickable things pass through each other.
		int pick = LayerMask.NameToLayer("L_PICK");
		Physics2D.IgnoreLayerCollision(pick, pick);

		List<Scene.Type> all = new List<Scene.Type>(rooms);
		all.Remove(Scene.Type.MainMenu);
		all.Insert(0, Scene.Type.MainMenu);
		List<AudioClip> music = new List<AudioClip>();
		List<Scene> scenes = new List<Scene>();
		for (int i = 0; i < all.Count; i++)
		{
			Transform room = new GameObject(all[i].ToString()).transform;
			room.position = new Vector3(i * RoomWidth, 0f, 0f);
			Transform edges = new GameObject("Edges").transform;
			edges.SetParent(room, false);
			Scene scene = new Scene();
			scene.currentScene = all[i];
			scene.Left = Child(edges, "Left", new Vector3(0f, 0f, 0f));
			scene.Right = Child(edges, "Right", new Vector3(RoomWidth, 0f, 0f));
			scene.Navigator = Child(room, "Navigator", new Vector3(RoomWidth / 2f, 0f, 0f));
			scene.sceneClip = Clip(all[i] + " music", 30f);
			scene.volume = 0.5f;
			scene.Loop = true;
			music.Add(scene.sceneClip);
			scenes.Add(scene);
			s.Rooms[all[i]] = room;
			GameObject floor = new GameObject("Floor");
			floor.tag = "Collider";
			floor.layer = LayerMask.NameToLayer("L_FLOOR");
			floor.transform.SetParent(room, false);
			floor.transform.localPosition = new Vector3(RoomWidth / 2f, FloorY, 0f);
			floor.AddComponent<BoxCollider2D>().size = new Vector2(RoomWidth, 1f);
			floor.GetComponent<BoxCollider2D>().offset = new Vector2(0f, -0.5f);
		}

		GameObject sound = new GameObject("SoundManager");
		s.Sound = sound.AddComponent<SoundManager>();
		s.Sound.audioMusic = music.ToArray();
		s.Sound.audioEffs = new AudioClip[] { Clip("General Pickup Sound 1", 0.5f), Clip("Button Press", 0.3f) };
		s.Sound.audioVoices = new AudioClip[0];

		// The camera is the rig: ScreenManager and the menu move their own transform, the gifts Camera.main's.
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		s.Screen = cam.AddComponent<ScreenManager>();
		s.Screen.Scenes = scenes.ToArray();
		s.Screen.SelectedScene = all.Count > 1 ? all[1] : all[0];
		s.Camera = cam.AddComponent<Camera>();
		s.Camera.orthographic = true;
		s.Camera.orthographicSize = 5f;

		GameObject canvas = new GameObject("MenuCanvas", typeof(RectTransform));
		GameObject stars = new GameObject("Stars", typeof(RectTransform));
		stars.transform.SetParent(canvas.transform, false);
		RectTransform starsRect = (RectTransform)stars.transform;
		starsRect.anchorMin = starsRect.anchorMax = starsRect.pivot = Vector2.one;
		Text starsText = stars.AddComponent<Text>();
		starsText.raycastTarget = false;
		s.Menu = canvas.AddComponent<MenuCanvas>();
		s.Menu.StarsAmmount = starsText;
		s.Menu.menuHeight = 2f;
		s.Menu.SwapSpeed = 2f;
		return s;
	}

	public static Transform Child(Transform parent, string name, Vector3 localPosition)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		t.localPosition = localPosition;
		return t;
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return EngineHost.MakeClip(name, seconds);
	}

	public static Sprite Art(string name, float width = 1f, float height = 1f)
	{
		return EngineHost.MakeSprite(name, Mathf.RoundToInt(width * 100f), Mathf.RoundToInt(height * 100f));
	}

	// A world point in the room, x measured from the room's left edge.
	public Vector3 At(Scene.Type room, float x, float y)
	{
		return Rooms[room].position + new Vector3(x, y, 0f);
	}

	// A pickable prop with a placeholder sprite, taken by containers of the given tags.
	public PickController Item(string name, Vector3 position, params TagName[] targets)
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("L_PICK");
		go.transform.position = position;
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = Art(name);
		PickController pc = go.AddComponent<PickController>();
		pc.MainSprite = sr;
		pc.interactLayers = LayerMask.GetMask("L_FLOOR");
		foreach (TagName tag in targets)
		{
			PickController.TargetContainer target = new PickController.TargetContainer();
			target.tagName = tag;
			pc.targetContainers.Add(target);
		}
		return pc;
	}

	// A container of the given tag, on the layer that dragged items look for.
	public static Container Slot(string name, Transform parent, Vector3 localPosition, TagName tag, float size = 1f)
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("L_INTERACT");
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		Container c = go.AddComponent<Container>();
		c.tagName = tag;
		go.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
		go.GetComponent<BoxCollider2D>().isTrigger = true;
		return c;
	}

	// A character with its hands, feet, outfit, head and mouth containers and its visibility object.
	public CharController Character(string name, Vector3 position, CharController.CharacterType type)
	{
		PickController pc = Item(name, position);
		pc.IsCharacter = true;
		pc.GetComponent<SpriteRenderer>().sprite = Art(name, 1f, 3f);
		pc.BoxColliderObj.size = new Vector2(1f, 3f);
		CharController ch = pc.gameObject.AddComponent<CharController>();
		ch.CharType = type;
		Transform t = pc.transform;
		ch.LeftHand.container = Slot("CharHandL", t, new Vector3(-0.6f, 0f, 0f), TagName.CharHandL, 0.5f);
		ch.RightHand.container = Slot("CharHandR", t, new Vector3(0.6f, 0f, 0f), TagName.CharHandR, 0.5f);
		ch.Feet.container = Slot("CharFeet", t, new Vector3(0f, -1.3f, 0f), TagName.CharFeet, 0.5f);
		ch.Outfit.container = Slot("CharOutfit", t, new Vector3(0f, -0.3f, 0f), TagName.CharOutfit, 0.5f);
		ch.Hat.container = Slot("CharHat", t, new Vector3(0f, 1.4f, 0f), TagName.CharHat, 0.5f);
		ch.Mouth.container = Slot("CharMouth", t, new Vector3(0f, 1f, 0f), TagName.CharMouth, 0.3f);
		GameObject vis = new GameObject("Visibility");
		vis.transform.SetParent(t, false);
		vis.AddComponent<SpriteRenderer>().sprite = Art("Visibility", 1f, 3f);
		vis.AddComponent<Visibiliti>();
		ch.visibilityObject = vis;
		return ch;
	}

	public Vector2 ScreenPoint(Vector3 world)
	{
		return Camera.WorldToScreenPoint(world);
	}

	public void Tap(Vector3 world)
	{
		EngineHost.Tap(ScreenPoint(world));
	}

	public void Drag(Vector3 from, Vector3 to, int frames = 10)
	{
		EngineHost.Drag(ScreenPoint(from), ScreenPoint(to), frames);
	}
}
