// J25: lights and switches (LightSwitchController, LightPillar, SwitchHandler, Clicked).
using UnityEngine;
using Xunit;
using Zalmera;
using static J24Props;

public class J25LightsTests : GameTest
{
	[Fact]
	public void WallSwitchChandelierLampAndButtonsLightTheRoom()
	{
		Station s = Station.Build(Scene.Type.RestRoom);
		AudioClip click = Sound(s, "Light Switch");

		// Wall switch with its two sprites, the ceiling light and a chandelier that works the same light.
		PickController wall = Button("Wall switch", s.At(Scene.Type.RestRoom, 15f, 6f), true);
		LightSwitchController lights = wall.gameObject.AddComponent<LightSwitchController>();
		lights.switchOn = Art("SwitchUp", wall.transform);
		lights.switchOff = Art("SwitchDown", wall.transform, false);
		lights.light = Art("Light", s.Rooms[Scene.Type.RestRoom], false);
		PickController chandelier = Button("Chandelier", s.At(Scene.Type.RestRoom, 20f, 11f));
		lights.chandeliers.Add(chandelier);
		lights.sound1 = click;

		// A lamp that breaks on its third click: broken art first among its children, then the light.
		AudioClip lampClick = Sound(s, "Lamp Click"), lampBreak = Sound(s, "Lamp Break");
		PickController lamp = Button("Lamp", s.At(Scene.Type.RestRoom, 25f, 6f), true);
		Art("LampBroken", lamp.transform, false);
		Art("LampPillar", lamp.transform);
		ToggleAnimation toggle = lamp.gameObject.AddComponent<ToggleAnimation>();
		toggle.Anim = lamp.gameObject.AddComponent<Animator>();
		toggle.AnimatinName1 = "LampOn";
		toggle.AnimatinName2 = "LampOff";
		LightPillar pillar = lamp.gameObject.AddComponent<LightPillar>();
		pillar.lightSr = Art("LampLight", lamp.transform);
		pillar.switchSound = lampClick;
		pillar.brakeSound = lampBreak;
		pillar.clickCount = 3;
		pillar.effect = new GameObject("Sparks").AddComponent<ParticleSystem>();
		pillar.effect.transform.position = new Vector3(-100f, -100f, 0f);

		// A two-state switch, and a button whose inspector event works it.
		AudioClip off = Sound(s, "Switch Off"), on = Sound(s, "Switch On");
		PickController sw = Button("Fan switch", s.At(Scene.Type.RestRoom, 18f, 8f), true);
		SpriteRenderer swOff = Art("FanOff", sw.transform), swOn = Art("FanOn", sw.transform, false);
		SwitchHandler handler = sw.gameObject.AddComponent<SwitchHandler>();
		handler.sound1 = off;
		handler.sound2 = on;
		PickController remote = Button("Fan remote", s.At(Scene.Type.RestRoom, 22f, 8f));
		Clicked clicked = remote.gameObject.AddComponent<Clicked>();
		clicked.onClick.AddListener(handler.HandleMouseDown);
		EngineHost.Step(2);

		s.Tap(wall.transform.position);
		Assert.True(lights.light.enabled);
		Assert.True(lights.switchOff.enabled && !lights.switchOn.enabled);
		s.Tap(chandelier.transform.position);
		Assert.False(lights.light.enabled);
		Assert.True(lights.switchOn.enabled && !lights.switchOff.enabled);
		Assert.Equal(2, Played().FindAll(n => n == "Light Switch").Count);

		s.Tap(lamp.transform.position);
		Assert.False(toggle.closed);
		s.Tap(lamp.transform.position);
		Assert.Equal(2, Played().FindAll(n => n == "Lamp Click").Count);
		Assert.True(pillar.lightSr.enabled);
		s.Tap(lamp.transform.position);
		EngineHost.Run(0.2f);
		Assert.True(pillar.spriteRenderer.enabled);
		Assert.Equal("LampBroken", pillar.spriteRenderer.name);
		Assert.False(pillar.lightSr.enabled);
		Assert.Contains("Lamp Break", Played());
		ParticleSystem spark = lamp.GetComponentInChildren<ParticleSystem>();
		Assert.Equal((Vector2)lamp.transform.position, (Vector2)spark.transform.position);
		Assert.True(toggle.closed);
		Assert.Equal("LampOff", toggle.Anim.CurrentState);
		s.Tap(lamp.transform.position);
		Assert.Equal(2, Played().FindAll(n => n == "Lamp Click").Count);
		EngineHost.Run(25f);
		Assert.True(pillar.lightSr.enabled);
		Assert.False(pillar.spriteRenderer.enabled);

		s.Tap(sw.transform.position);
		Assert.True(handler.isOn);
		Assert.True(swOn.enabled && !swOff.enabled);
		Assert.Equal(new[] { "Switch On" }, Played().FindAll(n => n.StartsWith("Switch")));
		s.Tap(remote.transform.position);
		Assert.False(handler.isOn);
		Assert.True(swOff.enabled && !swOn.enabled);
		Assert.Contains("Switch Off", Played());
		clicked.enabled = false;
		s.Tap(remote.transform.position);
		Assert.False(handler.isOn);
	}
}
