// J31 hearts, J32 gifts and stars, J33 daily reward.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalmera;

public class J31HeartTests : GameTest
{
	[Fact]
	public void TappedHeartsFlyToTheGiftBoxWhichOpensTheTankAtSeven()
	{
		PlayerPrefs.SetInt("HeartsCollected", 5);
		MenuScene m = MenuScene.Build(Scene.Type.Garage, Scene.Type.RestRoom);
		m.AddTank(MenuScene.Prize("Trophy", 11, true));
		m.AddGiftbar();
		HeartItem first = m.Heart(Scene.Type.Garage, 12f), second = m.Heart(Scene.Type.Garage, 28f);
		m.Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		EngineHost.Step(3);
		m.S.Tap(m.S.At(Scene.Type.MainMenu, 16f, 5f));
		EngineHost.Run(0.2f);
		Assert.Equal(5, MenuScene.PipsOn(m.Giftbar.heartsTransform));

		m.Tap(m.GiftButton);
		Assert.False(m.Tank.gameObject.activeSelf);

		m.S.Tap(first.transform.position);
		EngineHost.Run(1.2f);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(m.Played("pick up heart"));
		Assert.Equal(6, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.Equal(6, MenuScene.PipsOn(m.Giftbar.heartsTransform));
		Animator box = m.Giftbar.GetComponent<Animator>();
		Assert.Null(box.CurrentState);

		m.S.Tap(second.transform.position);
		EngineHost.Run(1.2f);
		Assert.Equal(7, MenuScene.PipsOn(m.Giftbar.heartsTransform));
		Assert.Equal("GiftBarBoxAnimation", box.CurrentState);
		Assert.True(m.Played("collect all hearts"));

		m.Tap(m.GiftButton);
		Assert.True(m.Tank.gameObject.activeSelf);
		Assert.Equal(Scene.Type.RestRoom, m.S.Screen.SelectedScene);
		Assert.Equal("GiftBarBoxDefaultAnimation", box.CurrentState);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CollectedHeartFillsTheHeartBarWhoseGiftOpensAtSeven()
	{
		PlayerPrefs.SetInt("HeartsCollected", 6);
		MenuScene m = MenuScene.Build(Scene.Type.Garage, Scene.Type.RestRoom);
		m.AddTank(MenuScene.Prize("Trophy", 11, true));
		GameObject barGo = MenuScene.Ui("HeartBar", m.Canvas, -560f, 180f, 120f, 120f);
		Image img = barGo.AddComponent<Image>();
		Transform pips = MenuScene.Pips(barGo.transform);
		Sprite[] frames = { Station.Art("GiftOpen0"), Station.Art("GiftOpen1") };
		MenuScene.Add<HeartBar>(barGo, b => { b.img = img; b.Animations = frames; b.bubbles = m.Tank; b.heartsTransform = pips; });
		GameObject heart = new GameObject("Heart");
		heart.transform.position = m.S.At(Scene.Type.Garage, 28f, 6f);
		heart.AddComponent<BoxCollider2D>();
		Animator anim = heart.AddComponent<Animator>();
		SpriteRenderer sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
		sprite.transform.SetParent(heart.transform, false);
		heart.AddComponent<Heart>();
		m.Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		EngineHost.Step(3);
		m.S.Tap(m.S.At(Scene.Type.MainMenu, 16f, 5f));
		EngineHost.Run(0.2f);
		Assert.Equal(6, MenuScene.PipsOn(pips));

		m.S.Tap(heart.transform.position);
		Assert.Equal(7, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.True(m.Played("Get Heart"));
		Assert.Equal("scale", anim.CurrentState);
		Assert.Equal("UI", sprite.sortingLayerName);
		EngineHost.Run(1f);
		Assert.False(heart.activeSelf);
		Assert.Equal(pips.GetChild(6).position, heart.transform.position);
		Assert.Equal(7, MenuScene.PipsOn(pips));

		EngineHost.Run(0.5f);
		Assert.True(m.Played("Win Gift Effect"));
		Assert.True(m.Tank.gameObject.activeSelf);
		Assert.Equal(Scene.Type.RestRoom, m.S.Screen.SelectedScene);
		Assert.Equal(0, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.Empty(EngineHost.Exceptions);
	}
}

public class J32GiftTests : GameTest
{
	// Seven hearts saved; the player enters the garage and taps the gift box, which opens the tank.
	static MenuScene OpenTank(out GiftPlace place, params BubbleManager.Pair[] prizes)
	{
		MenuScene m = MenuScene.Build(Scene.Type.Garage, Scene.Type.RestRoom);
		m.AddTank(prizes);
		m.AddGiftbar();
		GameObject spot = new GameObject("TrophyPlace");
		spot.transform.position = m.S.At(Scene.Type.RestRoom, 10f, 5f);
		spot.AddComponent<SpriteRenderer>().sprite = Station.Art("TrophyOnShelf");
		place = MenuScene.Add<GiftPlace>(spot, g => g.ob = prizes[0].obj);
		m.Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		EngineHost.Step(3);
		m.S.Tap(m.S.At(Scene.Type.MainMenu, 16f, 5f));
		EngineHost.Run(0.2f);
		m.Tap(m.GiftButton);
		return m;
	}

	static Button BubbleWith(MenuScene m, string prize)
	{
		foreach (Button b in m.Bubbles)
			foreach (Transform t in b.transform)
				if (t.name.StartsWith(prize)) return b;
		return null;
	}

	[Fact]
	public void ChosenGiftFliesToItsPlaceAndStaysWonAfterARestart()
	{
		PlayerPrefs.SetInt("HeartsCollected", 7);
		GiftPlace place;
		MenuScene m = OpenTank(out place, MenuScene.Prize("Trophy", 11, true), MenuScene.Prize("Star", 12, false, true));
		Assert.False(place.gameObject.activeSelf);
		Assert.NotNull(BubbleWith(m, "Star"));

		m.Tap(BubbleWith(m, "Trophy"));
		Assert.True(m.Played("gift_selected"));
		Assert.False(m.Tank.gameObject.activeSelf);
		Assert.Equal("11|", PlayerPrefs.GetString("UnlockedItemsID"));
		Assert.Equal(0, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.Equal(0, MenuScene.PipsOn(m.Giftbar.heartsTransform));
		Assert.Equal(m.S.At(Scene.Type.RestRoom, 0f, 0f).x + 0.1f + m.S.Screen.camSize.x / 2f, m.S.Camera.transform.position.x, 2);
		EngineHost.Run(1.5f);
		Assert.True(place.gameObject.activeSelf);
		Assert.True(place.GetComponent<SpriteRenderer>().enabled);
		Assert.Null(GameObject.Find("Trophy(Clone)"));

		EngineHost.Reset();
		m = OpenTank(out place, MenuScene.Prize("Trophy", 11, true), MenuScene.Prize("Star", 12, false, true));
		Assert.True(place.gameObject.activeSelf);
		Assert.Single(m.Tank.objects);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void StarPrizeFliesToTheStarCounterAndStaysToBeWonAgain()
	{
		PlayerPrefs.SetInt("HeartsCollected", 7);
		GiftPlace place;
		MenuScene m = OpenTank(out place, MenuScene.Prize("Star", 12, false, true));
		Assert.False(m.Bubbles[1].gameObject.activeSelf);
		m.Tap(BubbleWith(m, "Star"));
		EngineHost.Run(0.6f);
		Assert.Equal(1, PlayerPrefs.GetInt("StarsColected"));
		Assert.Equal("X1", m.S.Menu.StarsAmmount.text);
		Assert.Null(GameObject.Find("Star(Clone)"));
		Assert.Single(m.Tank.objects);
		Assert.Empty(EngineHost.Exceptions);
	}
}
