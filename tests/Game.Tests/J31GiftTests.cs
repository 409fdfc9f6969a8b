// J31 hearts, J32 gifts and stars, J33 daily reward.
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalmera;

/// <summary>
/// Hearts are saved in PlayerPrefs "HeartsCollected" and shown as lit pips on the bar; both tests
/// start one or two hearts short of seven, so the last tap fills the bar and the gift opens the
/// prize tank.
/// </summary>
public class J31HeartTests : J29Scene
{
	[Fact]
	public void TappedHeartsFlyToTheGiftBoxWhichOpensTheTankAtSeven()
	{
		// Five saved hearts plus the two placed in the garage come to exactly seven.
		PlayerPrefs.SetInt("HeartsCollected", 5);
		Menu(Scene.Type.Garage, Scene.Type.RestRoom);
		AddTank(Prize("Trophy", 11, true));
		AddGiftbar();
		HeartItem first = Heart(Scene.Type.Garage, 12f), second = Heart(Scene.Type.Garage, 28f);
		ButtonGoToScene door = Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		Step(3);
		Tap(door);
		// The short run after entering lets the bar light one pip for each saved heart.
		Run(0.2f);
		Assert.Equal(5, PipsOn(Giftbar.heartsTransform));

		// Below seven hearts the gift box's button does nothing: the tank stays inactive.
		Tap(GiftButton);
		Assert.False(Tank.gameObject.activeSelf);

		Tap(first);
		// 1.2 seconds covers the heart's flight to the bar; only then is it gone and counted.
		Run(1.2f);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(Played("pick up heart") > 0);
		Assert.Equal(6, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.Equal(6, PipsOn(Giftbar.heartsTransform));
		Animator box = Giftbar.GetComponent<Animator>();
		// At six hearts the box's Animator has not started any state.
		Assert.Null(box.CurrentState);

		Tap(second);
		Run(1.2f);
		Assert.Equal(7, PipsOn(Giftbar.heartsTransform));
		Assert.Equal("GiftBarBoxAnimation", box.CurrentState);
		Assert.True(Played("collect all hearts") > 0);

		// Pressing the full box opens the tank, moves the screen to the RestRoom and puts the box
		// back on its default animation.
		Tap(GiftButton);
		Assert.True(Tank.gameObject.activeSelf);
		Assert.Equal(Scene.Type.RestRoom, s.Screen.SelectedScene);
		Assert.Equal("GiftBarBoxDefaultAnimation", box.CurrentState);
	}

	[Fact]
	public void CollectedHeartFillsTheHeartBarWhoseGiftOpensAtSeven()
	{
		// Starting at six, one heart reaches seven, and this bar opens the tank on its own, with
		// no button press.
		PlayerPrefs.SetInt("HeartsCollected", 6);
		Menu(Scene.Type.Garage, Scene.Type.RestRoom);
		AddTank(Prize("Trophy", 11, true));
		GameObject barGo = Ui("HeartBar", Canvas, -560f, 180f, 120f, 120f);
		Image img = barGo.AddComponent<Image>();
		Transform pips = Pips(barGo.transform);
		Sprite[] frames = { Station.Art("GiftOpen0"), Station.Art("GiftOpen1") };
		Add<HeartBar>(barGo.transform, b => { b.img = img; b.Animations = frames; b.bubbles = Tank; b.heartsTransform = pips; });
		// The heart is built piece by piece: a collider to be tapped, an Animator for its "scale"
		// state and a child SpriteRenderer whose sorting layer it moves to "UI".
		GameObject heart = new GameObject("Heart");
		heart.transform.position = At(28f, 6f);
		heart.AddComponent<BoxCollider2D>();
		Animator anim = heart.AddComponent<Animator>();
		SpriteRenderer sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
		sprite.transform.SetParent(heart.transform, false);
		heart.AddComponent<Heart>();
		ButtonGoToScene door = Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		Step(3);
		Tap(door);
		Run(0.2f);
		Assert.Equal(6, PipsOn(pips));

		Tap(heart.transform);
		// The count is saved at the tap itself, before the heart has flown.
		Assert.Equal(7, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.True(Played("Get Heart") > 0);
		Assert.Equal("scale", anim.CurrentState);
		Assert.Equal("UI", sprite.sortingLayerName);
		Run(1f);
		Assert.False(heart.activeSelf);
		// The heart ends its flight on the seventh pip, child 6, and hides there.
		Assert.Equal(pips.GetChild(6).position, heart.transform.position);
		Assert.Equal(7, PipsOn(pips));

		// Half a second later the gift opens: the tank shows, the screen is the RestRoom and the
		// saved hearts start again from 0.
		Run(0.5f);
		Assert.True(Played("Win Gift Effect") > 0);
		Assert.True(Tank.gameObject.activeSelf);
		Assert.Equal(Scene.Type.RestRoom, s.Screen.SelectedScene);
		Assert.Equal(0, PlayerPrefs.GetInt("HeartsCollected"));
	}
}

public class J32GiftTests : J29Scene
{
	// Seven hearts saved; the player enters the garage and taps the gift box, which opens the tank.
	void OpenTank(out GiftPlace place, params BubbleManager.Pair[] prizes)
	{
		Menu(Scene.Type.Garage, Scene.Type.RestRoom);
		AddTank(prizes);
		AddGiftbar();
		GameObject spot = new GameObject("TrophyPlace");
		spot.transform.position = s.At(Scene.Type.RestRoom, 10f, 5f);
		spot.AddComponent<SpriteRenderer>().sprite = Station.Art("TrophyOnShelf");
		// The gift place shows the first prize once won; until then the tests expect it inactive.
		place = Add<GiftPlace>(spot.transform, g => g.ob = prizes[0].obj);
		ButtonGoToScene door = Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		Step(3);
		Tap(door);
		Run(0.2f);
		Tap(GiftButton);
	}

	/// <summary>
	/// Finds the bubble holding a child whose name starts with the prize's, such as the tank's
	/// copy; null when no bubble has it.
	/// </summary>
	Button BubbleWith(string prize)
	{
		foreach (Button b in Bubbles)
			foreach (Transform t in b.transform)
				if (t.name.StartsWith(prize)) return b;
		return null;
	}

	[Fact]
	public void ChosenGiftFliesToItsPlaceAndStaysWonAfterARestart()
	{
		PlayerPrefs.SetInt("HeartsCollected", 7);
		GiftPlace place;
		OpenTank(out place, Prize("Trophy", 11, true), Prize("Star", 12, false, true));
		Assert.False(place.gameObject.activeSelf);
		Assert.NotNull(BubbleWith("Star"));

		Tap(BubbleWith("Trophy"));
		Assert.True(Played("gift_selected") > 0);
		Assert.False(Tank.gameObject.activeSelf);
		// The won prize's id is saved with a trailing bar, and the hearts and pips go back to 0.
		Assert.Equal("11|", PlayerPrefs.GetString("UnlockedItemsID"));
		Assert.Equal(0, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.Equal(0, PipsOn(Giftbar.heartsTransform));
		// The camera jumps to the RestRoom with its left side 0.1 past the room's left edge.
		Assert.Equal(s.At(Scene.Type.RestRoom, 0f, 0f).x + 0.1f + s.Screen.camSize.x / 2f, P(s.Camera).x, 2);
		Run(1.5f);
		Assert.True(place.gameObject.activeSelf);
		Assert.True(place.GetComponent<SpriteRenderer>().enabled);
		Assert.Null(GameObject.Find("Trophy(Clone)"));
		// The view scrolls on from there and stops at the room's left edge.
		s.Drag(s.At(Scene.Type.RestRoom, 10f, 11f), s.At(Scene.Type.RestRoom, 30f, 11f));
		Assert.Equal(s.At(Scene.Type.RestRoom, 0f, 0f).x + 0.01f + s.Screen.camSize.x / 2f, P(s.Camera).x, 2);

		// After a restart the trophy, saved as won, is out of the tank and its place already
		// shows; only the star is left.
		EngineHost.Reset();
		OpenTank(out place, Prize("Trophy", 11, true), Prize("Star", 12, false, true));
		Assert.True(place.gameObject.activeSelf);
		Assert.Single(Tank.objects);
	}

	[Fact]
	public void StarPrizeFliesToTheStarCounterAndStaysToBeWonAgain()
	{
		PlayerPrefs.SetInt("HeartsCollected", 7);
		GiftPlace place;
		OpenTank(out place, Prize("Star", 12, false, true));
		// With a single prize the middle bubble is not shown.
		Assert.False(Bubbles[1].gameObject.activeSelf);
		Tap(BubbleWith("Star"));
		Run(0.6f);
		Assert.Equal(1, PlayerPrefs.GetInt("StarsColected"));
		Assert.Equal("X1", s.Menu.StarsAmmount.text);
		Assert.Null(GameObject.Find("Star(Clone)"));
		// The star prize is kept, so the tank still holds it for another win.
		Assert.Single(Tank.objects);
	}
}

public class J33DayRewardTests : J29Scene
{
	DayReward reward;
	Button collect;
	ButtonGoToScene door;
	BoxCollider2D toy;

	/// <summary>
	/// Daily gifts go into the tank's otherGifts; six seconds after entering the garage the popup
	/// has had time to appear.
	/// </summary>
	void Build(params BubbleManager.Pair[] dailyGifts)
	{
		Menu(Scene.Type.Garage, Scene.Type.RestRoom);
		AddTank(Prize("Trophy", 11, true)).otherGifts.AddRange(dailyGifts);
		AddGiftbar();
		reward = AddDayReward(out collect);
		PickController box = s.Item("ToyBox", At(30f, 5f));
		Add<DisableClickOnDayReward>(box);
		toy = Coll(box);
		door = Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		Step(3);
		Tap(door);
		Run(6f);
	}

	[Fact]
	public void FirstDayPopupGivesSevenHeartsOnceADay()
	{
		Build();
		Assert.Equal(Vector3.one, reward.transform.localScale);
		Assert.True(Played("daily bonus pop up window") > 0);
		Assert.Same(reward.Today, reward.ThisDayImages[0].sprite);
		Assert.False(reward.coverToHide[0].activeSelf);
		Assert.True(reward.prizeToShow[0].activeSelf);
		Assert.True(CharactersButton.disableClick);
		// While the popup is up the door's collider is off, as are the characters button's clicks.
		Assert.False(On(door));

		Tap(collect);
		Run(4f);
		Assert.Equal(7, PlayerPrefs.GetInt("HeartsCollected"));
		Assert.Equal(7, PipsOn(Giftbar.heartsTransform));
		Assert.Equal("GiftBarBoxAnimation", Giftbar.GetComponent<Animator>().CurrentState);
		Assert.Equal(Vector3.zero, reward.transform.localScale);
		Assert.False(CharactersButton.disableClick);
		Assert.True(On(door));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentDay"));
		// Collecting saves day 1 and today's day of the month.
		Assert.Equal(System.DateTime.Now.Day, PlayerPrefs.GetInt("LastDay"));

		// Leaving and coming back the same day opens no second popup.
		Tap(HomeButton);
		Run(1f);
		Tap(door);
		Run(3f);
		Assert.Equal(Scene.Type.Garage, s.Screen.SelectedScene);
		Assert.Equal(Vector3.zero, reward.transform.localScale);
	}

	[Fact]
	public void NextDayGiftWaitsInThePopupWithClicksBlockedUntilCollected()
	{
		// One day already collected, the last one yesterday, so day two is today.
		PlayerPrefs.SetInt("CurrentDay", 1);
		PlayerPrefs.SetInt("LastRecivied", 1);
		PlayerPrefs.SetInt("LastDay", System.DateTime.Now.AddDays(-1).Day);
		// Day two's gift is a star with no GiftItem.
		Build(Prize("Star", 21, true, true, false));
		Assert.Same(reward.Today, reward.ThisDayImages[1].sprite);
		Assert.True(reward.Checked[0].activeSelf);
		Assert.False(toy.enabled);

		Tap(collect);
		Run(3f);
		Assert.Equal("X1", s.Menu.StarsAmmount.text);
		Assert.Equal(1, PlayerPrefs.GetInt("StarsColected"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentDay"));
		Assert.Empty(Tank.otherGifts);
		// The toy box's collider, off under the popup, comes back after collecting.
		Assert.True(toy.enabled);
	}
}
