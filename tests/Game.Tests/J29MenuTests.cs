// J29 bottom menu and J30 locked items, driven through the menu's buttons and touches.
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalmera;

public class J29MenuTests : GameTest
{
	[Fact]
	public void CharacterGoesIntoTheOpenStripAndBackIntoTheRoomThenHomeAndBack()
	{
		J29Scene m = J29Scene.Build(Scene.Type.Garage);
		CharController cadet = m.Character("Cadet", Scene.Type.Garage, 18f, false);
		m.Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		EngineHost.Step(3);
		Transform bar = m.CharactersButton.transform.parent;
		Assert.False(bar.gameObject.activeSelf);
		Assert.True(m.ResetButton.gameObject.activeSelf);

		m.S.Tap(m.S.At(Scene.Type.MainMenu, 16f, 5f));
		Assert.Equal(Scene.Type.Garage, m.S.Screen.SelectedScene);
		Assert.True(bar.gameObject.activeSelf);
		Assert.True(m.HomeButton.gameObject.activeSelf);
		Assert.False(m.ResetButton.gameObject.activeSelf);

		m.Tap(m.CharactersButton);
		EngineHost.Run(1f);
		Assert.False(m.Characters.isHidden);
		Assert.Equal(7.68f - 5.12f, m.CameraY, 3);

		// Let go over the open strip: the character leaves the room for an icon in the strip.
		m.S.Drag(cadet.transform.position, m.S.At(Scene.Type.Garage, 20f, -2f));
		EngineHost.Step(3);
		Assert.False(cadet.gameObject.activeSelf);
		MenuLayoutItem icon = Assert.Single(m.Characters.layoutItems);
		Assert.Same(cadet.gameObject, icon.worldObject);
		Assert.Equal("Screenshot_1", icon.GetComponent<RawImage>().texture.name);

		// Drag the icon up out of the strip: the character is in the player's hand, then on the floor.
		Vector3 drop = m.S.At(Scene.Type.Garage, 22f, 6f);
		m.S.Drag(icon.transform.position, drop);
		Assert.True(cadet.gameObject.activeSelf);
		Assert.Empty(m.Characters.layoutItems);
		Assert.Equal(drop.x, cadet.transform.position.x, 1);
		EngineHost.Run(1f);
		Assert.True(cadet.transform.position.y < 6f);

		m.Tap(m.HomeButton);
		EngineHost.Run(1f);
		Assert.Equal(Scene.Type.MainMenu, m.S.Screen.SelectedScene);
		Assert.True(m.Characters.isHidden);
		Assert.Equal(7.68f, m.CameraY, 3);
		Assert.False(bar.gameObject.activeSelf);
		Assert.True(m.ResetButton.gameObject.activeSelf);

		// The first door in the main menu goes back to the room the player left.
		m.S.Tap(m.S.At(Scene.Type.MainMenu, 16f, 5f));
		Assert.Equal(Scene.Type.Garage, m.S.Screen.SelectedScene);
	}

	[Fact]
	public void AGameStartedInARoomHasItsMenuThere()
	{
		J29Scene m = J29Scene.Build(Scene.Type.Garage);
		m.S.Screen.SelectedScene = Scene.Type.Garage;
		EngineHost.Step(3);
		m.Tap(m.CharactersButton);
		EngineHost.Run(1f);
		Assert.False(m.Characters.isHidden);
	}
}

public class J30LockTests : GameTest
{
	// One run of the game: the garage with a locked chief; the player enters it and opens the strip.
	static MenuLockItem Play(out J29Scene m)
	{
		m = J29Scene.Build(Scene.Type.Garage);
		CharController chief = m.Character("Chief", Scene.Type.Garage, 18f, true);
		m.Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		EngineHost.Step(3);
		m.S.Tap(m.S.At(Scene.Type.MainMenu, 16f, 5f));
		m.Tap(m.CharactersButton);
		EngineHost.Run(1f);
		m.S.Drag(chief.transform.position, m.S.At(Scene.Type.Garage, 20f, -2f));
		EngineHost.Step(3);
		return chief.GetComponent<MenuLockItem>();
	}

	[Fact]
	public void LockedCharacterStaysOutOfTheStripAndItsStateOutlivesARestartUntilReset()
	{
		PlayerPrefs.SetInt("StarsColected", 5);
		J29Scene m;
		MenuLockItem chief = Play(out m);
		Assert.Equal("X5", m.S.Menu.StarsAmmount.text);
		Assert.True(chief.gameObject.activeSelf);
		Assert.Empty(m.Characters.layoutItems);

		// The currency check: not enough stars changes nothing; enough spends them and saves.
		Assert.False(MenuLockItem.CheckIfCurrencyIsEnough(chief.currency, 6, true));
		Assert.True(MenuLockItem.CheckIfCurrencyIsEnough(chief.currency, chief.Price, true));
		Assert.Equal(2, PlayerPrefs.GetInt("StarsColected"));
		chief.SetLockState(false);

		EngineHost.Reset();
		chief = Play(out m);
		Assert.Equal("X2", m.S.Menu.StarsAmmount.text);
		Assert.False(chief.IsLocked);
		Assert.False(chief.gameObject.activeSelf);
		Assert.Single(m.Characters.layoutItems);

		m.Tap(m.HomeButton);
		EngineHost.Run(1f);
		m.Tap(m.ResetButton);
		Assert.False(m.ResetButton.gameObject.activeSelf);
		Assert.True(chief.IsLocked);
		EngineHost.Reset();
		Assert.True(Play(out m).IsLocked);
	}

	[Fact]
	public void UnlockPopupShowsThePriceAndBuyOnlyClosesIt()
	{
		J29Scene m = J29Scene.Build(Scene.Type.Garage);
		MenuLockItem chief = m.Character("Chief", Scene.Type.Garage, 18f, true).GetComponent<MenuLockItem>();
		GameObject popup = J29Scene.Ui("Unlock", m.Canvas, 0f, 0f, 600f, 400f);
		RawImage picture = J29Scene.Ui("Picture", popup.transform, 0f, 50f, 200f, 200f).AddComponent<RawImage>();
		Text price = J29Scene.Ui("Price", popup.transform, 0f, -100f, 200f, 50f).AddComponent<Text>();
		price.raycastTarget = false;
		CharacterUnlocker unlocker = J29Scene.Add<CharacterUnlocker>(popup, u => { u.raw = picture; u.Price = price; });
		Button buy = J29Scene.Ui("Buy", popup.transform, 0f, -160f, 150f, 60f).AddComponent<Button>();
		buy.gameObject.AddComponent<Image>();
		buy.onClick.AddListener(unlocker.BuyThis);
		EngineHost.Step(3);
		Assert.Equal(Vector3.zero, popup.transform.localScale);

		// Nothing in the game opens it yet: the test asks as the menu would, with the item's picture and price.
		Texture2D shot = new Texture2D(4, 4);
		unlocker.TryToUnlock(chief.gameObject, shot, chief.SecondaryPrice);
		Assert.Equal(Vector3.one, popup.transform.localScale);
		Assert.Same(shot, picture.texture);
		Assert.Equal("1.9$", price.text);

		m.Tap(buy);
		Assert.Equal(Vector3.zero, popup.transform.localScale);
		Assert.True(chief.IsLocked);
		Assert.Equal(0, PlayerPrefs.GetInt("Chief"));
	}
}
