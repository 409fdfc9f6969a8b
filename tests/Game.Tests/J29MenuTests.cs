// J29 bottom menu and J30 locked items, driven through the menu's buttons and touches.
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalmera;

public class J29MenuTests : J29Scene
{
	[Fact]
	public void CharacterGoesIntoTheOpenStripAndBackIntoTheRoomThenHomeAndBack()
	{
		Menu(Scene.Type.Garage);
		CharController cadet = Character("Cadet", Scene.Type.Garage, 18f, false);
		ButtonGoToScene door = Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		Step(3);
		Transform bar = CharactersButton.transform.parent;
		Assert.False(bar.gameObject.activeSelf);
		Assert.True(ResetButton.gameObject.activeSelf);

		Tap(door);
		Assert.Equal(Scene.Type.Garage, s.Screen.SelectedScene);
		Assert.True(bar.gameObject.activeSelf);
		Assert.True(HomeButton.gameObject.activeSelf);
		Assert.False(ResetButton.gameObject.activeSelf);

		Tap(CharactersButton);
		Run(1f);
		Assert.False(Characters.isHidden);
		Assert.Equal(7.68f - 5.12f, CameraY, 3);

		// Let go over the open strip: the character leaves the room for an icon in the strip.
		s.Drag(P(cadet), At(20f, -2f));
		Step(3);
		Assert.False(cadet.gameObject.activeSelf);
		MenuLayoutItem icon = Assert.Single(Characters.layoutItems);
		Assert.Same(cadet.gameObject, icon.worldObject);
		Assert.Equal("Screenshot_1", icon.GetComponent<RawImage>().texture.name);

		// Drag the icon up out of the strip: the character is in the player's hand, then on the floor.
		Vector3 drop = At(22f, 6f);
		s.Drag(P(icon), drop);
		Assert.True(cadet.gameObject.activeSelf);
		Assert.Empty(Characters.layoutItems);
		Assert.Equal(drop.x, P(cadet).x, 1);
		Run(1f);
		Assert.True(P(cadet).y < 6f);

		Tap(HomeButton);
		Run(1f);
		Assert.Equal(Scene.Type.MainMenu, s.Screen.SelectedScene);
		Assert.True(Characters.isHidden);
		Assert.Equal(7.68f, CameraY, 3);
		Assert.False(bar.gameObject.activeSelf);
		Assert.True(ResetButton.gameObject.activeSelf);

		// The first door in the main menu goes back to the room the player left.
		Tap(door);
		Assert.Equal(Scene.Type.Garage, s.Screen.SelectedScene);
	}

	[Fact]
	public void AGameStartedInARoomHasItsMenuThere()
	{
		Menu(Scene.Type.Garage);
		s.Screen.SelectedScene = Scene.Type.Garage;
		Step(3);
		Tap(CharactersButton);
		Run(1f);
		Assert.False(Characters.isHidden);
	}

	[Fact]
	public void ACharacterDroppedJustRightOfAnIconGoesAfterItAndAHeldIconClicksOnce()
	{
		Menu(Scene.Type.Garage);
		CharController a = Character("A", Scene.Type.Garage, 14f, false), b = Character("B", Scene.Type.Garage, 18f, false), c = Character("C", Scene.Type.Garage, 22f, false);
		ButtonGoToScene door = Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		Step(3);
		Tap(door);
		Tap(CharactersButton);
		Run(1f);
		s.Drag(P(a), At(16f, -2f));
		Run(1f);
		Vector3 first = P(Characters.layoutItems[0]);
		s.Drag(P(b), first + new Vector3(3f, 0f, 0f));
		Run(1f);
		s.Drag(P(c), P(Characters.layoutItems[0]) + new Vector3(0.5f, 0f, 0f));
		Run(1f);
		Assert.Equal(new[] { "A", "C", "B" }, Characters.layoutItems.ConvertAll(i => i.worldObject.name));

		// An icon of its own (no frame) answers a press dragged up out of the strip once.
		GameObject game = new GameObject("Game", typeof(RectTransform));
		game.AddComponent<RawImage>();
		Characters.AddPrefabDirectly(game, true);
		MenuLayoutItem icon = game.GetComponent<MenuLayoutItem>();
		int clicks = 0;
		icon.onClicked += i => clicks++;
		Run(1f);
		s.Drag(P(icon), At(20f, 6f));
		Assert.Equal(1, clicks);
	}
}

public class J30LockTests : J29Scene
{
	// One run of the game: the garage with a locked chief; the player enters it and opens the strip.
	MenuLockItem Play()
	{
		Menu(Scene.Type.Garage);
		CharController chief = Character("Chief", Scene.Type.Garage, 18f, true);
		ButtonGoToScene door = Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		Step(3);
		Tap(door);
		Tap(CharactersButton);
		Run(1f);
		s.Drag(P(chief), At(20f, -2f));
		Step(3);
		return chief.GetComponent<MenuLockItem>();
	}

	[Fact]
	public void LockedCharacterStaysOutOfTheStripAndItsStateOutlivesARestartUntilReset()
	{
		PlayerPrefs.SetInt("StarsColected", 5);
		MenuLockItem chief = Play();
		Assert.Equal("X5", s.Menu.StarsAmmount.text);
		Assert.True(chief.gameObject.activeSelf);
		Assert.Empty(Characters.layoutItems);

		// The currency check: not enough stars changes nothing; enough spends them and saves.
		Assert.False(MenuLockItem.CheckIfCurrencyIsEnough(chief.currency, 6, true));
		Assert.True(MenuLockItem.CheckIfCurrencyIsEnough(chief.currency, chief.Price, true));
		Assert.Equal(2, PlayerPrefs.GetInt("StarsColected"));
		chief.SetLockState(false);

		EngineHost.Reset();
		chief = Play();
		Assert.Equal("X2", s.Menu.StarsAmmount.text);
		Assert.False(chief.IsLocked);
		Assert.False(chief.gameObject.activeSelf);
		Assert.Single(Characters.layoutItems);

		Tap(HomeButton);
		Run(1f);
		Tap(ResetButton);
		Assert.False(ResetButton.gameObject.activeSelf);
		Assert.True(chief.IsLocked);
		EngineHost.Reset();
		Assert.True(Play().IsLocked);
	}

	[Fact]
	public void UnlockPopupShowsThePriceAndBuyOnlyClosesIt()
	{
		Menu(Scene.Type.Garage);
		MenuLockItem chief = Character("Chief", Scene.Type.Garage, 18f, true).GetComponent<MenuLockItem>();
		GameObject popup = Ui("Unlock", Canvas, 0f, 0f, 600f, 400f);
		RawImage picture = Ui("Picture", popup.transform, 0f, 50f, 200f, 200f).AddComponent<RawImage>();
		Text price = Ui("Price", popup.transform, 0f, -100f, 200f, 50f).AddComponent<Text>();
		price.raycastTarget = false;
		CharacterUnlocker unlocker = Add<CharacterUnlocker>(popup.transform, u => { u.raw = picture; u.Price = price; });
		Button buy = Ui("Buy", popup.transform, 0f, -160f, 150f, 60f).AddComponent<Button>();
		Add<Image>(buy);
		buy.onClick.AddListener(unlocker.BuyThis);
		Step(3);
		Assert.Equal(Vector3.zero, popup.transform.localScale);

		// Nothing in the game opens it yet: the test asks as the menu would, with the item's picture and price.
		Texture2D shot = new Texture2D(4, 4);
		unlocker.TryToUnlock(chief.gameObject, shot, chief.SecondaryPrice);
		Assert.Equal(Vector3.one, popup.transform.localScale);
		Assert.Same(shot, picture.texture);
		Assert.Equal("1.9$", price.text);

		Tap(buy);
		Assert.Equal(Vector3.zero, popup.transform.localScale);
		Assert.True(chief.IsLocked);
		Assert.Equal(0, PlayerPrefs.GetInt("Chief"));
	}
}
