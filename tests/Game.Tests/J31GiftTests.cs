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
		m.AddTank(MenuScene.Prize<GiftItem>("Trophy", 11, true));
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
		m.AddTank(MenuScene.Prize<GiftItem>("Trophy", 11, true));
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
