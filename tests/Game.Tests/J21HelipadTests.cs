// J21: helicopter and helipad (control panel, take-off, paint, panel lever, pad lights, windsock).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public class J21HelipadTests : StationTest
{
	const Scene.Type H = Scene.Type.Helipad;

	ControlPanelButtons Button(string name, float x, string sound)
	{
		ControlPanelButtons b = Kit.Tappable<ControlPanelButtons>(s, name, At(x, 4f));
		b.Anim = b.GetComponent<Animator>();
		b.AnimatinName1 = name + "On";
		b.AnimatinName2 = name + "Off";
		b.onLoop = sound != null;
		if (sound != null) b.sound1 = Kit.Sound(s, sound);
		return b;
	}

	[Fact]
	public void ChopperTakesOffOnlyWithRotorsOnAndDoorsShutAndIsRepaintedOnTheGround()
	{
		Build(H);
		ControlPanelButtons back = Button("RotorBack", 14f, "Rotor back"), top = Button("RotorTop", 16f, "Rotor top"), doors = Button("Doors", 18f, null);
		doors.isTheDoor = true;
		TakeOffButton fly = Kit.Tappable<TakeOffButton>(s, "TakeOff", At(20f, 4f));
		fly.rotorBack = back;
		fly.rotorTop = top;
		fly.doors = doors;
		ColorChopper chopper = Kit.Tappable<ColorChopper>(s, "Chopper", At(22f, 9f), 5f, 2f);
		fly.Anim = chopper.GetComponent<Animator>();
		fly.AnimatinName1 = "TakeOff";
		chopper.gameObject.AddComponent<Helicopater>().flyButton = fly;
		chopper.gameObject.AddComponent<ChangeHelicopaterSortingLayer>();
		chopper.inAir = fly;
		chopper.doorClosed = chopper.doorOpened = chopper.rotorBackRender = Kit.Sprite(chopper, "Door", Vector3.zero);
		chopper.bodyRenderer = Kit.Sprite(chopper, "Body", Vector3.zero);
		chopper.choppers = new ColorChopper.ChopperParts[3];
		for (int i = 0; i < 4; i++) chopper.rotorsTop.Add(Kit.Sprite(chopper, "Blade" + i, Vector3.zero));
		for (int c = 0; c < 3; c++)
		{
			ColorChopper.ChopperParts p = chopper.choppers[c] = new ColorChopper.ChopperParts();
			p.doorClosed = p.doorOpened = p.body = p.rotorBack = Station.Art("Paint" + c);
			p.topRotors = new List<Sprite> { p.body, p.body, p.body, p.body };
		}
		chopper.sound1 = Kit.Sound(s, "Spray paint");
		EngineHost.Step(5);
		Color red = fly.GetComponent<SpriteRenderer>().color;
		Assert.Same(chopper.choppers[1].body, chopper.bodyRenderer.sprite);

		Kit.Tap(s, fly);
		Kit.Tap(s, back);
		Kit.Tap(s, top);
		Assert.True(Kit.Heard(back, "Rotor back") && Kit.Heard(top, "Rotor top") && Kit.State(top) == "RotorTopOn");
		Kit.Tap(s, doors);
		Kit.Tap(s, fly);
		Assert.False(fly.isInAir);
		Kit.Tap(s, doors);
		Kit.Tap(s, fly);
		Assert.True(fly.isInAir && Kit.State(chopper) == "TakeOff" && fly.GetComponent<SpriteRenderer>().color != red);
		Assert.False(back.GetComponent<BoxCollider2D>().enabled || fly.GetComponent<BoxCollider2D>().enabled);
		// The take-off clip calls these as animation events.
		chopper.SendMessage("setToPick");
		Kit.Tap(s, chopper);
		Assert.Same(chopper.choppers[1].body, chopper.bodyRenderer.sprite);
		EngineHost.Run(1.2f);
		chopper.SendMessage("setToDefault");
		Assert.True(!fly.isInAir && doors.GetComponent<BoxCollider2D>().enabled && fly.GetComponent<SpriteRenderer>().color == red);

		Kit.Tap(s, chopper);
		Assert.True(chopper.bodyRenderer.sprite == chopper.choppers[2].body && chopper.rotorsTop[3].sprite == chopper.choppers[2].body);
		Assert.Equal(1, Kit.Plays(chopper, "Spray paint"));
		Kit.Tap(s, chopper);
		Assert.Same(chopper.choppers[0].body, chopper.bodyRenderer.sprite);
	}

	[Fact]
	public void PanelLeverPadLightsAndWindsockToggleOnTaps()
	{
		Build(H);
		ControlPanelToggle lever = Kit.Child(Room, "PanelLever").gameObject.AddComponent<ControlPanelToggle>();
		lever.gameObject.AddComponent<Animator>();
		lever.AnimatinName1 = "LeverDown";
		lever.AnimatinName2 = "LeverUp";
		lever.up = Kit.Prop(s, "LeverUpButton", At(14f, 10f));
		lever.down = Kit.Prop(s, "LeverDownButton", At(14f, 8f));
		HelipadLights pad = Kit.Tappable<HelipadLights>(s, "PadSwitch", At(18f, 8f));
		pad.helipadLights = Kit.Child(Room, "PadLights", 20f, 3f);
		for (int i = 0; i < 3; i++) Kit.Sprite(pad.helipadLights, "PadLight" + i, Vector3.right * i, false);
		SpriteRenderer[] lights = pad.helipadLights.GetComponentsInChildren<SpriteRenderer>();
		PickController pole = Kit.Holdable(s, "Windsock", At(24f, 8f));
		pole.disableMove = true;
		WindsockMotion sock = pole.gameObject.AddComponent<WindsockMotion>();
		SpriteRenderer cloth = pole.MainSprite;
		Sprite still = cloth.sprite;
		sock.Sprite1 = Station.Art("Windsock 1");
		sock.Sprite2 = Station.Art("Windsock 2");
		sock.FlickerTime = 0.2f;
		EngineHost.Step(5);

		Kit.Tap(s, lever.up);
		Assert.Null(Kit.State(lever));
		Kit.Tap(s, lever.down);
		Kit.Tap(s, lever.down);
		Assert.True(lever.Anim.Played.Count == 1 && Kit.State(lever) == "LeverDown");
		Kit.Tap(s, lever.up);
		Assert.Equal("LeverUp", Kit.State(lever));

		Kit.Tap(s, pad);
		EngineHost.Run(0.2f);
		Assert.True(lights[0].enabled && lights[1].enabled && !lights[2].enabled);
		Kit.Tap(s, pad);
		EngineHost.Run(0.5f);
		Assert.DoesNotContain(lights, l => l.enabled);
		Kit.Tap(s, pad);
		EngineHost.Run(0.25f);
		Assert.DoesNotContain(lights, l => !l.enabled);
		EngineHost.Run(0.5f);
		Assert.DoesNotContain(lights, l => l.enabled);

		Kit.Tap(s, sock);
		EngineHost.Run(0.21f);
		Assert.Same(sock.Sprite1, cloth.sprite);
		EngineHost.Run(0.2f);
		Assert.Same(sock.Sprite2, cloth.sprite);
		Kit.Tap(s, sock);
		EngineHost.Run(0.5f);
		Assert.Same(still, cloth.sprite);
	}
}
