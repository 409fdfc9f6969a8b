// J03: rooms. Doors and arrows (tapped, or an item held over them), Home and back, the fire pole and
// the slide; each room's music follows the room in view, and the rest room's TV goes off when left.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalmera;

public class J03RoomsTests : GameTest
{
	static PickController Door(Station s, string name, Vector3 at, Scene.Type to)
	{
		PickController door = s.Item(name, at);
		door.disableMove = true;
		door.gameObject.AddComponent<ButtonGoToScene>().GoToScene = to;
		return door;
	}

	static void AssertMusic(Station s, Scene.Type room)
	{
		foreach (Scene scene in s.Screen.Scenes)
			Assert.True(scene.controller.IsPlaying == (scene.currentScene == room), scene.currentScene + " music");
	}

	static void AssertInView(Station s, Scene.Type room)
	{
		Assert.Equal(room, s.Screen.SelectedScene);
		Assert.InRange(s.Camera.transform.position.x, s.Rooms[room].position.x, s.Rooms[room].position.x + Station.RoomWidth);
	}

	[Fact]
	public void DoorsArrowsAndHomeChangeTheRoomAndItsMusic()
	{
		Station s = Station.Build(Scene.Type.RestRoom, Scene.Type.Garage, Scene.Type.Hallway);
		new GameObject("YoutubeStreamManager").AddComponent<YoutubeVideo>();
		PickController tv = s.Item("TV off", s.At(Scene.Type.RestRoom, 20f, 8f));
		tv.disableMove = true;
		tv.transform.SetParent(s.Rooms[Scene.Type.RestRoom], true);
		GameObject screen = new GameObject("TV screen");
		screen.transform.SetParent(tv.transform, false);
		screen.AddComponent<MeshFilter>();
		screen.AddComponent<MeshRenderer>();
		DHEVideoPlayer player = screen.AddComponent<DHEVideoPlayer>();
		Directory.CreateDirectory(DataFolder);
		string news = Path.Combine(DataFolder, "news.mp4");
		File.WriteAllText(news, "video");
		player.videos.Add(new DHEVideoPlayer.VideoPlayerVideo("News", news, DHEVideoPlayer.enumVideoType.Internal));
		TVCommander commander = tv.gameObject.AddComponent<TVCommander>();
		commander.videoPlayer = player;
		commander.leftArrow = s.Item("TV left", s.At(Scene.Type.RestRoom, 18f, 6f));
		commander.rightArrow = s.Item("TV right", s.At(Scene.Type.RestRoom, 22f, 6f));
		PickController toGarage = Door(s, "Door to garage", s.At(Scene.Type.RestRoom, 30f, 6f), Scene.Type.Garage);
		PickController flashlight = s.Item("Flashlight", s.At(Scene.Type.Garage, 16f, 4f));
		PickController toHallway = Door(s, "Arrow to hallway", s.At(Scene.Type.Garage, 28f, 8f), Scene.Type.Hallway);
		PickController play = Door(s, "Play", s.At(Scene.Type.MainMenu, 20f, 6f), Scene.Type.Garage);
		GameObject home = new GameObject("Home", typeof(RectTransform));
		home.SetActive(false);
		home.transform.SetParent(s.Menu.transform, false);
		RectTransform rect = (RectTransform)home.transform;
		rect.anchorMin = rect.anchorMax = rect.pivot = Vector2.zero;
		rect.anchoredPosition = Vector2.zero;
		home.AddComponent<Image>();
		home.AddComponent<MenuButton>().buttonType = MenuButton.ButtonType.GoHome;
		home.SetActive(true);
		EngineHost.Step(3);
		AssertInView(s, Scene.Type.RestRoom);
		AssertMusic(s, Scene.Type.RestRoom);

		s.Tap(tv.transform.position);
		EngineHost.Run(0.2f);
		Assert.True(commander.tvOn);
		Assert.False(tv.MainSprite.enabled);
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetController().GetCurrentState());

		// Leaving the rest room turns its TV off.
		s.Tap(toGarage.transform.position);
		AssertInView(s, Scene.Type.Garage);
		AssertMusic(s, Scene.Type.Garage);
		Assert.False(commander.tvOn);
		Assert.True(tv.MainSprite.enabled);
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, player.GetController().GetCurrentState());

		// Held over the arrow for 0.8 s, the flashlight is carried into the hallway.
		Vector2 from = s.ScreenPoint(flashlight.transform.position), to = s.ScreenPoint(toHallway.transform.position);
		EngineHost.Press(from);
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.Step(1);
			EngineHost.Move(Vector2.Lerp(from, to, i / 10f));
		}
		EngineHost.Run(0.7f);
		AssertInView(s, Scene.Type.Garage);
		EngineHost.Run(0.2f);
		AssertInView(s, Scene.Type.Hallway);
		AssertMusic(s, Scene.Type.Hallway);
		EngineHost.Release();
		EngineHost.Run(1f);
		Assert.Equal("Floor", flashlight.transform.parent.name);
		Assert.Same(s.Rooms[Scene.Type.Hallway], flashlight.transform.parent.parent);

		// Home goes to the main menu; the next door tapped there brings back the room left.
		EngineHost.Tap(new Vector2(10f, 10f));
		AssertInView(s, Scene.Type.MainMenu);
		AssertMusic(s, Scene.Type.MainMenu);
		Assert.False(home.activeSelf);
		s.Tap(play.transform.position);
		AssertInView(s, Scene.Type.Hallway);
		AssertMusic(s, Scene.Type.Hallway);
		Assert.True(home.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}
}
