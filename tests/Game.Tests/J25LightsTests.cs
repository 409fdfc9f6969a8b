// J25: lights and switches (LightSwitchController, LightPillar, SwitchHandler, Clicked).
using UnityEngine;
using Xunit;
using Zalmera;

public class J25LightsTests : Kit
{
	[Fact]
	public void WallSwitchChandelierLampAndButtonsLightTheRoom()
	{
		Build(Scene.Type.RestRoom);
		AudioClip click = Sound("Light Switch");

		// The wall switch and chandelier come from WallSwitch, which both tests share.
		LightSwitchController lights = WallSwitch();
		PickController wall = lights.GetComponent<PickController>(), chandelier = lights.chandeliers[0];
		lights.sound1 = click;

		// A lamp that breaks on its third click: broken art first among its children, then the light.
		AudioClip lampClick = Sound("Lamp Click"), lampBreak = Sound("Lamp Break");
		PickController lamp = Button("Lamp", At(25f, 6f), 0f);
		// The broken art is added first and hidden. The test later expects pillar.spriteRenderer
		// to be this "LampBroken" child.
		Sprite(lamp, "LampBroken", false);
		Sprite(lamp, "LampPillar");
		ToggleAnimation toggle = Add<ToggleAnimation>(lamp);
		toggle.Anim = Add<Animator>(lamp);
		toggle.AnimatinName1 = "LampOn";
		toggle.AnimatinName2 = "LampOff";
		LightPillar pillar = Add<LightPillar>(lamp);
		// The light sprite is added after the pillar art, and LightPillar gets it directly.
		pillar.lightSr = Sprite(lamp, "LampLight");
		pillar.switchSound = lampClick;
		pillar.brakeSound = lampBreak;
		// With clickCount 3, the first two taps play the click sound and the third breaks the
		// lamp.
		pillar.clickCount = 3;
		pillar.effect = new GameObject("Sparks").AddComponent<ParticleSystem>();
		// The sparks start far away, so the later check that they share the lamp's x and y shows
		// they were moved there.
		pillar.effect.transform.position = new Vector3(-100f, -100f, 0f);

		// A two-state switch, and a button whose inspector event works it.
		AudioClip off = Sound("Switch Off"), on = Sound("Switch On");
		PickController sw = Button("Fan switch", At(18f, 8f), 0f);
		SpriteRenderer swOff = Sprite(sw, "FanOff"), swOn = Sprite(sw, "FanOn", false);
		SwitchHandler handler = Add<SwitchHandler>(sw);
		handler.sound1 = off;
		handler.sound2 = on;
		PickController remote = Button("Fan remote", At(22f, 8f));
		Clicked clicked = Add<Clicked>(remote);
		// The remote's onClick calls HandleMouseDown directly, so a tap on it toggles the switch
		// the same way.
		clicked.onClick.AddListener(handler.HandleMouseDown);
		Step(2);

		// After one wall tap the light is on and the switch shows switchOff. A chandelier tap
		// turns it off again, and each of the two taps plays the click.
		Tap(wall);
		Assert.True(lights.light.enabled);
		Assert.True(lights.switchOff.enabled && !lights.switchOn.enabled);
		Tap(chandelier);
		Assert.False(lights.light.enabled);
		Assert.True(lights.switchOn.enabled && !lights.switchOff.enabled);
		Assert.Equal(2, Played("Light Switch"));

		Tap(lamp);
		Assert.False(toggle.closed);
		Tap(lamp);
		Assert.Equal(2, Played("Lamp Click"));
		Assert.True(pillar.lightSr.enabled);
		Tap(lamp);
		// 0.2 s after the third tap, the broken art shows, the light is off, the break sound has
		// played and the lamp's animation is closed.
		Run(0.2f);
		Assert.True(pillar.spriteRenderer.enabled);
		Assert.Equal("LampBroken", pillar.spriteRenderer.name);
		Assert.False(pillar.lightSr.enabled);
		Assert.True(Played("Lamp Break") > 0);
		ParticleSystem spark = lamp.GetComponentInChildren<ParticleSystem>();
		Assert.Equal((Vector2)P(lamp), (Vector2)P(spark));
		Assert.True(toggle.closed);
		Assert.Equal("LampOff", toggle.Anim.CurrentState);
		// A tap on the broken lamp plays no click, since the count stays at two.
		Tap(lamp);
		Assert.Equal(2, Played("Lamp Click"));
		// After 25 s the lamp is whole again: light on, broken art hidden.
		Run(25f);
		Assert.True(pillar.lightSr.enabled);
		Assert.False(pillar.spriteRenderer.enabled);

		Tap(sw);
		Assert.True(handler.isOn);
		Assert.True(swOn.enabled && !swOff.enabled);
		Assert.True(Played("Switch On") == 1 && Played("Switch Off") == 0);
		Tap(remote);
		Assert.False(handler.isOn);
		Assert.True(swOff.enabled && !swOn.enabled);
		Assert.True(Played("Switch Off") > 0);
		// With Clicked disabled, a tap on the remote no longer toggles the switch.
		clicked.enabled = false;
		Tap(remote);
		Assert.False(handler.isOn);
	}

	// Wall switch with its two sprites, the ceiling light and a chandelier that works the same light.
	LightSwitchController WallSwitch()
	{
		// Starts with the switchOn sprite showing, the switchOff sprite hidden and the light off.
		PickController wall = Button("Wall switch", At(15f, 6f), 0f);
		LightSwitchController lights = Add<LightSwitchController>(wall);
		lights.switchOn = Sprite(wall, "SwitchUp");
		lights.switchOff = Sprite(wall, "SwitchDown", false);
		lights.light = Sprite(Room, "Light", false);
		PickController chandelier = Button("Chandelier", At(20f, 11f));
		lights.chandeliers.Add(chandelier);
		return lights;
	}

	[Fact]
	public void WallSwitchWithoutItsSoundStillWorksTheLight()
	{
		// No sound1 is set. The test checks that the light and the switch art still toggle.
		Build(Scene.Type.RestRoom);
		LightSwitchController lights = WallSwitch();
		PickController wall = lights.GetComponent<PickController>(), chandelier = lights.chandeliers[0];
		Step(2);

		Tap(wall);
		Assert.True(lights.light.enabled && lights.switchOff.enabled);
		Tap(chandelier);
		Assert.False(lights.light.enabled || lights.switchOff.enabled);
	}
}
