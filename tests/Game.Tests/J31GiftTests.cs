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
		J29Scene m = J29Scene.Build(Scene.Type.Garage, Scene.Type.RestRoom);
		m.AddTank(J29Scene.Prize("Trophy", 11, true));
		m.AddGiftbar();
		HeartItem first = m.Heart(Scene.Type.Garage, 12f), second = m.Heart(Scene.Type.Garage, 28f);
		m.Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		EngineHost.Step(3);
		m.S.Tap(m.S.At(Scene.Type.MainMenu, 16f, 5f));
		EngineHost.Run(0.2f);
		Assert.Equal(5, J29Scene.PipsOn(m.Giftbar.heartsTransform));

		m.Tap(m.GiftButton);
		Assert.False(m.Tank.gameObject.activeSelf);

		m.S.Tap(first.transform.position);
		EngineHost.Run(1.2f);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(m.Played("pick up heart"));
		Assert.Equal(6, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.Equal(6, J29Scene.PipsOn(m.Giftbar.heartsTransform));
		Animator box = m.Giftbar.GetComponent<Animator>();
		Assert.Null(box.CurrentState);

		m.S.Tap(second.transform.position);
		EngineHost.Run(1.2f);
		Assert.Equal(7, J29Scene.PipsOn(m.Giftbar.heartsTransform));
		Assert.Equal("GiftBarBoxAnimation", box.CurrentState);
		Assert.True(m.Played("collect all hearts"));

		m.Tap(m.GiftButton);
		Assert.True(m.Tank.gameObject.activeSelf);
		Assert.Equal(Scene.Type.RestRoom, m.S.Screen.SelectedScene);
		Assert.Equal("GiftBarBoxDefaultAnimation", box.CurrentState);
	}

	[Fact]
	public void CollectedHeartFillsTheHeartBarWhoseGiftOpensAtSeven()
	{
		PlayerPrefs.SetInt("HeartsCollected", 6);
		J29Scene m = J29Scene.Build(Scene.Type.Garage, Scene.Type.RestRoom);
		m.AddTank(J29Scene.Prize("Trophy", 11, true));
		GameObject barGo = J29Scene.Ui("HeartBar", m.Canvas, -560f, 180f, 120f, 120f);
		Image img = barGo.AddComponent<Image>();
		Transform pips = J29Scene.Pips(barGo.transform);
		Sprite[] frames = { Station.Art("GiftOpen0"), Station.Art("GiftOpen1") };
		J29Scene.Add<HeartBar>(barGo, b => { b.img = img; b.Animations = frames; b.bubbles = m.Tank; b.heartsTransform = pips; });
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
		Assert.Equal(6, J29Scene.PipsOn(pips));

		m.S.Tap(heart.transform.position);
		Assert.Equal(7, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.True(m.Played("Get Heart"));
		Assert.Equal("scale", anim.CurrentState);
		Assert.Equal("UI", sprite.sortingLayerName);
		EngineHost.Run(1f);
		Assert.False(heart.activeSelf);
		Assert.Equal(pips.GetChild(6).position, heart.transform.position);
		Assert.Equal(7, J29Scene.PipsOn(pips));

		EngineHost.Run(0.5f);
		Assert.True(m.Played("Win Gift Effect"));
		Assert.True(m.Tank.gameObject.activeSelf);
		Assert.Equal(Scene.Type.RestRoom, m.S.Screen.SelectedScene);
		Assert.Equal(0, PlayerPrefs.GetInt("HeartsCollected"));
	}
}

public class J32GiftTests : GameTest
{
	// Seven hearts saved; the player enters the garage and taps the gift box, which opens the tank.
	static J29Scene OpenTank(out GiftPlace place, params BubbleManager.Pair[] prizes)
	{
		J29Scene m = J29Scene.Build(Scene.Type.Garage, Scene.Type.RestRoom);
		m.AddTank(prizes);
		m.AddGiftbar();
		GameObject spot = new GameObject("TrophyPlace");
		spot.transform.position = m.S.At(Scene.Type.RestRoom, 10f, 5f);
		spot.AddComponent<SpriteRenderer>().sprite = Station.Art("TrophyOnShelf");
		place = J29Scene.Add<GiftPlace>(spot, g => g.ob = prizes[0].obj);
		m.Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		EngineHost.Step(3);
		m.S.Tap(m.S.At(Scene.Type.MainMenu, 16f, 5f));
		EngineHost.Run(0.2f);
		m.Tap(m.GiftButton);
		return m;
	}

	static Button BubbleWith(J29Scene m, string prize)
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
		J29Scene m = OpenTank(out place, J29Scene.Prize("Trophy", 11, true), J29Scene.Prize("Star", 12, false, true));
		Assert.False(place.gameObject.activeSelf);
		Assert.NotNull(BubbleWith(m, "Star"));

		m.Tap(BubbleWith(m, "Trophy"));
		Assert.True(m.Played("gift_selected"));
		Assert.False(m.Tank.gameObject.activeSelf);
		Assert.Equal("11|", PlayerPrefs.GetString("UnlockedItemsID"));
		Assert.Equal(0, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.Equal(0, J29Scene.PipsOn(m.Giftbar.heartsTransform));
		Assert.Equal(m.S.At(Scene.Type.RestRoom, 0f, 0f).x + 0.1f + m.S.Screen.camSize.x / 2f, m.S.Camera.transform.position.x, 2);
		EngineHost.Run(1.5f);
		Assert.True(place.gameObject.activeSelf);
		Assert.True(place.GetComponent<SpriteRenderer>().enabled);
		Assert.Null(GameObject.Find("Trophy(Clone)"));
		// The view scrolls on from there and stops at the room's left edge.
		m.S.Drag(m.S.At(Scene.Type.RestRoom, 10f, 11f), m.S.At(Scene.Type.RestRoom, 30f, 11f));
		Assert.Equal(m.S.At(Scene.Type.RestRoom, 0f, 0f).x + 0.01f + m.S.Screen.camSize.x / 2f, m.S.Camera.transform.position.x, 2);

		EngineHost.Reset();
		m = OpenTank(out place, J29Scene.Prize("Trophy", 11, true), J29Scene.Prize("Star", 12, false, true));
		Assert.True(place.gameObject.activeSelf);
		Assert.Single(m.Tank.objects);
	}

	[Fact]
	public void StarPrizeFliesToTheStarCounterAndStaysToBeWonAgain()
	{
		PlayerPrefs.SetInt("HeartsCollected", 7);
		GiftPlace place;
		J29Scene m = OpenTank(out place, J29Scene.Prize("Star", 12, false, true));
		Assert.False(m.Bubbles[1].gameObject.activeSelf);
		m.Tap(BubbleWith(m, "Star"));
		EngineHost.Run(0.6f);
		Assert.Equal(1, PlayerPrefs.GetInt("StarsColected"));
		Assert.Equal("X1", m.S.Menu.StarsAmmount.text);
		Assert.Null(GameObject.Find("Star(Clone)"));
		Assert.Single(m.Tank.objects);
	}
}

public class J33DayRewardTests : GameTest
{
	J29Scene m;
	DayReward reward;
	Button collect;
	ButtonGoToScene door;
	BoxCollider2D toy;

	void Build(params BubbleManager.Pair[] dailyGifts)
	{
		m = J29Scene.Build(Scene.Type.Garage, Scene.Type.RestRoom);
		m.AddTank(J29Scene.Prize("Trophy", 11, true)).otherGifts.AddRange(dailyGifts);
		m.AddGiftbar();
		reward = m.AddDayReward(out collect);
		PickController box = m.S.Item("ToyBox", m.S.At(Scene.Type.Garage, 30f, 5f));
		box.gameObject.AddComponent<DisableClickOnDayReward>();
		toy = box.GetComponent<BoxCollider2D>();
		door = m.Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		EngineHost.Step(3);
		m.S.Tap(m.S.At(Scene.Type.MainMenu, 16f, 5f));
		EngineHost.Run(6f);
	}

	[Fact]
	public void FirstDayPopupGivesSevenHeartsOnceADay()
	{
		Build();
		Assert.Equal(Vector3.one, reward.transform.localScale);
		Assert.True(m.Played("daily bonus pop up window"));
		Assert.Same(reward.Today, reward.ThisDayImages[0].sprite);
		Assert.False(reward.coverToHide[0].activeSelf);
		Assert.True(reward.prizeToShow[0].activeSelf);
		Assert.True(m.CharactersButton.disableClick);
		Assert.False(door.GetComponent<BoxCollider2D>().enabled);

		m.Tap(collect);
		EngineHost.Run(4f);
		Assert.Equal(7, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.Equal(7, J29Scene.PipsOn(m.Giftbar.heartsTransform));
		Assert.Equal("GiftBarBoxAnimation", m.Giftbar.GetComponent<Animator>().CurrentState);
		Assert.Equal(Vector3.zero, reward.transform.localScale);
		Assert.False(m.CharactersButton.disableClick);
		Assert.True(door.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentDay"));
		Assert.Equal(System.DateTime.Now.Day, PlayerPrefs.GetInt("LastDay"));

		m.Tap(m.HomeButton);
		EngineHost.Run(1f);
		m.S.Tap(m.S.At(Scene.Type.MainMenu, 16f, 5f));
		EngineHost.Run(3f);
		Assert.Equal(Scene.Type.Garage, m.S.Screen.SelectedScene);
		Assert.Equal(Vector3.zero, reward.transform.localScale);
	}

	[Fact]
	public void NextDayGiftWaitsInThePopupWithClicksBlockedUntilCollected()
	{
		PlayerPrefs.SetInt("CurrentDay", 1);
		PlayerPrefs.SetInt("LastRecivied", 1);
		PlayerPrefs.SetInt("LastDay", System.DateTime.Now.AddDays(-1).Day);
		Build(J29Scene.Prize("Star", 21, true, true, false));
		Assert.Same(reward.Today, reward.ThisDayImages[1].sprite);
		Assert.True(reward.Checked[0].activeSelf);
		Assert.False(toy.enabled);

		m.Tap(collect);
		EngineHost.Run(3f);
		Assert.Equal("X1", m.S.Menu.StarsAmmount.text);
		Assert.Equal(1, PlayerPrefs.GetInt("StarsColected"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentDay"));
		Assert.Empty(m.Tank.otherGifts);
		Assert.True(toy.enabled);
	}
}
