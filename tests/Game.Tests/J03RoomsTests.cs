// J03: rooms. Doors and arrows (tapped, or an item held over them), Home and back, the fire pole and
// the slide; each room's music follows the room in view, and the rest room's TV goes off when left.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalmera;

/// <summary>
/// The field s and the helpers Build, Step, Run, Tap, Add, Door and P come from Kit.
/// </summary>
public class J03RoomsTests : Kit
{
	/// <summary>
	/// Passes only when the given room's music plays and every other scene's music is silent; the
	/// message names the scene that failed.
	/// </summary>
	static void AssertMusic(Station s, Scene.Type room)
	{
		foreach (Scene scene in s.Screen.Scenes)
			Assert.True(scene.controller.IsPlaying == (scene.currentScene == room), scene.currentScene + " music");
	}

	/// <summary>
	/// The camera's x must lie within the room's span, from its position.x to position.x plus
	/// Station.RoomWidth.
	/// </summary>
	static void AssertInView(Station s, Scene.Type room)
	{
		Assert.Equal(room, s.Screen.SelectedScene);
		Assert.InRange(P(s.Camera).x, s.Rooms[room].position.x, s.Rooms[room].position.x + Station.RoomWidth);
	}

	[Fact]
	public void DoorsArrowsAndHomeChangeTheRoomAndItsMusic()
	{
		Build(Scene.Type.RestRoom, Scene.Type.Garage, Scene.Type.Hallway);
		new GameObject("YoutubeStreamManager").AddComponent<YoutubeVideo>();
		PickController tv = s.Item("TV off", s.At(Scene.Type.RestRoom, 20f, 8f));
		// With moving disabled, a tap on the TV reaches it as a press instead of starting a drag.
		tv.disableMove = true;
		tv.transform.SetParent(s.Rooms[Scene.Type.RestRoom], true);
		GameObject screen = new GameObject("TV screen");
		screen.transform.SetParent(tv.transform, false);
		screen.AddComponent<MeshFilter>();
		screen.AddComponent<MeshRenderer>();
		DHEVideoPlayer player = screen.AddComponent<DHEVideoPlayer>();
		// GameTest only picks the data folder's path, so the folder is created before the video
		// file is written into it.
		Directory.CreateDirectory(DataFolder);
		string news = Path.Combine(DataFolder, "news.mp4");
		File.WriteAllText(news, "video");
		player.videos.Add(new DHEVideoPlayer.VideoPlayerVideo("News", news, DHEVideoPlayer.enumVideoType.Internal));
		TVCommander commander = Add<TVCommander>(tv);
		commander.videoPlayer = player;
		commander.leftArrow = s.Item("TV left", s.At(Scene.Type.RestRoom, 18f, 6f));
		commander.rightArrow = s.Item("TV right", s.At(Scene.Type.RestRoom, 22f, 6f));
		ButtonGoToScene toGarage = Door(Scene.Type.RestRoom, 30f, Scene.Type.Garage);
		PickController flashlight = s.Item("Flashlight", s.At(Scene.Type.Garage, 16f, 4f));
		ButtonGoToScene toHallway = Door(Scene.Type.Garage, 28f, Scene.Type.Hallway);
		// This door sits in the main menu, so it is reachable only after Home has been pressed.
		ButtonGoToScene play = Door(Scene.Type.MainMenu, 20f, Scene.Type.Garage);
		// The Home button in the canvas's bottom-left corner; it wakes with its type set, as from the scene.
		GameObject home = new GameObject("Home", typeof(RectTransform));
		home.transform.SetParent(s.Menu.transform, false);
		RectTransform rect = (RectTransform)home.transform;
		// With anchors and pivot at zero the button covers the screen's bottom-left, which is
		// where the tap at (10, 10) later lands.
		rect.anchorMin = rect.anchorMax = rect.pivot = Vector2.zero;
		rect.anchoredPosition = Vector2.zero;
		home.AddComponent<Image>();
		Add<MenuButton>(rect, b => b.buttonType = MenuButton.ButtonType.GoHome);
		Step(3);
		AssertInView(s, Scene.Type.RestRoom);
		AssertMusic(s, Scene.Type.RestRoom);

		// After the tap the TV counts as on, hides its "off" sprite and its player is playing.
		Tap(tv);
		Run(0.2f);
		Assert.True(commander.tvOn);
		Assert.False(tv.MainSprite.enabled);
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetController().GetCurrentState());

		// Leaving the rest room turns its TV off.
		Tap(toGarage);
		AssertInView(s, Scene.Type.Garage);
		AssertMusic(s, Scene.Type.Garage);
		Assert.False(commander.tvOn);
		Assert.True(tv.MainSprite.enabled);
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, player.GetController().GetCurrentState());

		// Held over the arrow for 0.8 s, the flashlight is carried into the hallway.
		Vector2 from = s.ScreenPoint(P(flashlight)), to = s.ScreenPoint(P(toHallway));
		EngineHost.Press(from);
		// The finger moves towards the arrow in ten one-frame steps so that the item is dragged,
		// not tapped.
		for (int i = 1; i <= 10; i++)
		{
			Step(1);
			EngineHost.Move(Vector2.Lerp(from, to, i / 10f));
		}
		// After 0.7 s of holding, the view still shows the garage; 0.2 s later it shows the
		// hallway.
		Run(0.7f);
		AssertInView(s, Scene.Type.Garage);
		Run(0.2f);
		AssertInView(s, Scene.Type.Hallway);
		AssertMusic(s, Scene.Type.Hallway);
		EngineHost.Release();
		// Once released, the flashlight lands on the hallway room's child named Floor.
		Run(1f);
		Assert.Equal("Floor", flashlight.transform.parent.name);
		Assert.Same(s.Rooms[Scene.Type.Hallway], flashlight.transform.parent.parent);

		// Home goes to the main menu; the next door tapped there brings back the room left.
		EngineHost.Tap(new Vector2(10f, 10f));
		AssertInView(s, Scene.Type.MainMenu);
		AssertMusic(s, Scene.Type.MainMenu);
		// Home hides itself in the main menu and shows again once a room is back in view.
		Assert.False(home.activeSelf);
		Tap(play);
		AssertInView(s, Scene.Type.Hallway);
		AssertMusic(s, Scene.Type.Hallway);
		Assert.True(home.activeSelf);
	}
	/// <summary>
	/// Builds a slide container tagged Slider; toHallway sets the direction, and both blockers
	/// start inactive.
	/// </summary>
	static SlideToHallway Slide(Station s, string name, Vector3 at, bool toHallway)
	{
		Container c = Station.Slot(name, null, at, TagName.Slider, 2f);
		SlideToHallway slide = Add<SlideToHallway>(c);
		slide.toHallway = toHallway;
		slide.came = s.Screen.transform;
		slide.dummyPick = new GameObject(name + " blocker").transform;
		slide.dummyPickOtherRoom = new GameObject(name + " blocker there").transform;
		slide.dummyPick.gameObject.SetActive(false);
		slide.dummyPickOtherRoom.gameObject.SetActive(false);
		return slide;
	}

	[Fact]
	public void TheFirePoleTakesACharacterDownToTheHallwayAndTheSlideUpToTheHelipad()
	{
		// Laid out as the station is: the hallway spans x 360..400, where the pole lets people out.
		Build(Scene.Type.Garage, Scene.Type.Bathroom, Scene.Type.ControlRoom, Scene.Type.Exterior,
			Scene.Type.Gym, Scene.Type.Helipad, Scene.Type.Mission, Scene.Type.RestRoom, Scene.Type.Hallway);
		CharController dad = s.Character("Firefighter", s.At(Scene.Type.Garage, 24f, 5.5f), CharController.CharacterType.DAD);
		PickController pc = dad.GetComponent<PickController>();
		// Without a Slider target the character could not be dropped onto the pole or the slide.
		pc.targetContainers.Add(new PickController.TargetContainer { tagName = TagName.Slider });
		SlideToHallway pole = Slide(s, "Fire pole", s.At(Scene.Type.Garage, 26f, 7f), true);
		SlideToHallway up = Slide(s, "Slide to helipad", s.At(Scene.Type.Hallway, 34f, 6f), false);
		up.lace = new GameObject("Lace").AddComponent<BoxCollider2D>();
		// The exit is tagged "Collider" and placed in the helipad at x 30, y 6, where the
		// character is expected to arrive.
		up.poleCollider = new GameObject("Helipad exit").AddComponent<EdgeCollider2D>();
		up.poleCollider.gameObject.tag = "Collider";
		up.poleCollider.transform.position = s.At(Scene.Type.Helipad, 30f, 6f);
		Step(3);

		s.Drag(P(pc), P(pole));
		// Dropped on the pole, the character becomes its child and the pole's blocker turns on.
		Assert.Same(pole.transform, pc.transform.parent);
		Assert.True(pole.dummyPick.gameObject.activeSelf);
		Run(0.3f);
		Assert.True(P(pc).y < P(pole).y - 2f);
		AssertInView(s, Scene.Type.Garage);
		Run(2f);
		AssertInView(s, Scene.Type.Hallway);
		AssertMusic(s, Scene.Type.Hallway);
		// The camera stops 0.01 inside the hallway's right edge at 400, minus half the view's
		// width.
		Assert.Equal(400f - s.Camera.orthographicSize * s.Camera.aspect - 0.01f, P(s.Camera).x, 3);
		Assert.Equal(390.68f, P(pc).x, 2);
		Assert.Equal(Station.FloorY, pc.PolyColliderObj.bounds.min.y, 2);
		Assert.True(pc.BoxColliderObj.enabled);
		Assert.False(pole.dummyPick.gameObject.activeSelf);

		s.Drag(P(pc), P(up));
		// The lace collider is off while the character rides up and is back on when the ride ends.
		Assert.False(up.lace.enabled);
		Run(2f);
		AssertInView(s, Scene.Type.Helipad);
		AssertMusic(s, Scene.Type.Helipad);
		Assert.Equal(P(up.poleCollider).x, P(pc).x, 2);
		// The character ends level with the exit, its collider's bottom at the exit's y of 6.
		Assert.Equal(6f, pc.PolyColliderObj.bounds.min.y, 2);
		Assert.True(up.lace.enabled);
		Assert.True(pc.BoxColliderObj.enabled);
	}
}
