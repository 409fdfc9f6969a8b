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
		MenuScene m = MenuScene.Build(Scene.Type.Garage);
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
		Assert.Empty(EngineHost.Exceptions);
	}
}
