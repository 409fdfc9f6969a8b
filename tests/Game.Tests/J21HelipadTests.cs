// J21: helicopter and helipad (control panel, take-off, paint, panel lever, pad lights, windsock).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public class J21HelipadTests : Kit
{
	const Scene.Type H = Scene.Type.Helipad;

	ControlPanelButtons PanelButton(string name, float x, string sound)
	{
		ControlPanelButtons b = Tappable<ControlPanelButtons>(name, At(x, 4f));
		// Animation names are the button name plus On or Off, so the top rotor plays "RotorTopOn";
		// onLoop is true only when a sound is given.
		b.Anim = b.GetComponent<Animator>();
		b.AnimatinName1 = name + "On";
		b.AnimatinName2 = name + "Off";
		b.onLoop = sound != null;
		if (sound != null) b.sound1 = Sound(sound);
		return b;
	}

	// The chopper in three paints, orange first; sound: its spray-paint clip.
	ColorChopper Chopper(TakeOffButton fly, bool sound)
	{
		ColorChopper chopper = Tappable<ColorChopper>("Chopper", At(22f, 9f), 5f, 2f);
		chopper.inAir = fly;
		// The closed door, the open door and the back rotor share one renderer.
		chopper.doorClosed = chopper.doorOpened = chopper.rotorBackRender = Sprite(chopper, "Door");
		chopper.bodyRenderer = Sprite(chopper, "Body");
		chopper.choppers = new ColorChopper.ChopperParts[3];
		for (int i = 0; i < 4; i++) chopper.rotorsTop.Add(Sprite(chopper, "Blade" + i));
		for (int c = 0; c < 3; c++)
		{
			ColorChopper.ChopperParts p = chopper.choppers[c] = new ColorChopper.ChopperParts();
			// All parts of one paint use the same art sprite, so comparing the body sprite
			// identifies which paint is showing.
			p.doorClosed = p.doorOpened = p.body = p.rotorBack = Station.Art("Paint" + c);
			// Four top-rotor sprites match the four blades added above; the paint test checks
			// blade 3.
			p.topRotors = new List<Sprite> { p.body, p.body, p.body, p.body };
		}
		if (sound) chopper.sound1 = Sound("Spray paint");
		return chopper;
	}

	[Fact]
	public void ChopperWithoutItsSoundIsRepaintedOnTheGround()
	{
		Build(H);
		ColorChopper chopper = Chopper(Tappable<TakeOffButton>("TakeOff", At(16f, 4f)), false);
		Step(5);
		Tap(chopper);
		// On the ground, one tap moves the paint from 1 to 2; in the take-off test the cycle goes
		// 1, 2, 0.
		Assert.Same(chopper.choppers[2].body, chopper.bodyRenderer.sprite);
	}

	[Fact]
	public void ChopperTakesOffOnlyWithRotorsOnAndDoorsShutAndIsRepaintedOnTheGround()
	{
		Build(H);
		ControlPanelButtons back = PanelButton("RotorBack", 14f, "Rotor back"), top = PanelButton("RotorTop", 16f, "Rotor top"), doors = PanelButton("Doors", 18f, null);
		doors.isTheDoor = true;
		TakeOffButton fly = Tappable<TakeOffButton>("TakeOff", At(20f, 4f));
		fly.rotorBack = back;
		fly.rotorTop = top;
		fly.doors = doors;
		ColorChopper chopper = Chopper(fly, true);
		fly.Anim = chopper.GetComponent<Animator>();
		fly.AnimatinName1 = "TakeOff";
		// The events fire at 0.1 s and 1.1 s into the take-off clip, so the 1.2 s run after
		// take-off lets setToDefault land the chopper.
		fly.Anim.AddEvent("TakeOff", 0.1f, "setToPick"); // the take-off clip's events
		fly.Anim.AddEvent("TakeOff", 1.1f, "setToDefault");
		Add<Helicopater>(chopper).flyButton = fly;
		Add<ChangeHelicopaterSortingLayer>(chopper);
		Step(5);
		// This is the take-off button's resting colour; it changes while flying and is back once
		// landed.
		Color red = fly.GetComponent<SpriteRenderer>().color;
		Assert.Same(chopper.choppers[1].body, chopper.bodyRenderer.sprite);

		// A take-off tap with nothing running leaves no trace here; both rotors are then started.
		Tap(fly);
		Tap(back);
		Tap(top);
		Assert.True(Sounding("Rotor back", back) > 0 && Sounding("Rotor top", top) > 0 && State(top) == "RotorTopOn");
		// With the doors toggled once, take-off is refused; toggled again, the chopper flies.
		Tap(doors);
		Tap(fly);
		Assert.False(fly.isInAir);
		Tap(doors);
		Tap(fly);
		Assert.True(fly.isInAir && State(chopper) == "TakeOff" && fly.GetComponent<SpriteRenderer>().color != red);
		// While in the air, the back rotor button and the take-off button are off.
		Assert.False(On(back) || On(fly));
		// Tapping the chopper in the air does not repaint it.
		Tap(chopper);
		Assert.Same(chopper.choppers[1].body, chopper.bodyRenderer.sprite);
		Run(1.2f);
		Assert.True(!fly.isInAir && On(doors) && fly.GetComponent<SpriteRenderer>().color == red);

		Tap(chopper);
		// Repainting swaps the body and all top-rotor sprites and plays the spray sound once.
		Assert.True(chopper.bodyRenderer.sprite == chopper.choppers[2].body && chopper.rotorsTop[3].sprite == chopper.choppers[2].body);
		Assert.Equal(1, Played("Spray paint", chopper));
		Tap(chopper);
		Assert.Same(chopper.choppers[0].body, chopper.bodyRenderer.sprite);
	}

	[Fact]
	public void PanelLeverPadLightsAndWindsockToggleOnTaps()
	{
		Build(H);
		ControlPanelToggle lever = Add<ControlPanelToggle>(Child(Room, "PanelLever"));
		// The lever is not made with Tappable, so it gets its Animator here.
		Add<Animator>(lever);
		lever.AnimatinName1 = "LeverDown";
		lever.AnimatinName2 = "LeverUp";
		lever.up = Button("LeverUpButton", At(14f, 10f));
		lever.down = Button("LeverDownButton", At(14f, 8f));
		HelipadLights pad = Tappable<HelipadLights>("PadSwitch", At(18f, 8f));
		pad.helipadLights = Child(Room, "PadLights", 20f, 3f);
		for (int i = 0; i < 3; i++) Sprite(pad.helipadLights, "PadLight" + i, false).transform.localPosition = Vector3.right * i;
		SpriteRenderer[] lights = pad.helipadLights.GetComponentsInChildren<SpriteRenderer>();
		PickController pole = Holdable("Windsock", At(24f, 8f));
		pole.disableMove = true;
		WindsockMotion sock = Add<WindsockMotion>(pole);
		SpriteRenderer cloth = pole.MainSprite;
		Sprite still = cloth.sprite;
		sock.Sprite1 = Station.Art("Windsock 1");
		sock.Sprite2 = Station.Art("Windsock 2");
		sock.FlickerTime = 0.2f;
		Step(5);

		// Tapping up before any down plays nothing, and a second down tap adds no clip, so the
		// lever has one state at a time.
		Tap(lever.up);
		Assert.Null(State(lever));
		Tap(lever.down);
		Tap(lever.down);
		Assert.True(lever.Anim.Played.Count == 1 && State(lever) == "LeverDown");
		Tap(lever.up);
		Assert.Equal("LeverUp", State(lever));

		// After the first tap, lights 0 and 1 are on at 0.2 s while light 2 is still off. A second
		// tap turns all off; a third has all on at 0.25 s and all off 0.5 s later.
		Tap(pad);
		Run(0.2f);
		Assert.True(lights[0].enabled && lights[1].enabled && !lights[2].enabled);
		Tap(pad);
		Run(0.5f);
		Assert.DoesNotContain(lights, l => l.enabled);
		Tap(pad);
		Run(0.25f);
		Assert.DoesNotContain(lights, l => !l.enabled);
		Run(0.5f);
		Assert.DoesNotContain(lights, l => l.enabled);

		Tap(sock);
		// With a FlickerTime of 0.2, Sprite1 shows at 0.21 s and Sprite2 at 0.41 s; stopping
		// restores the original sprite.
		Run(0.21f);
		Assert.Same(sock.Sprite1, cloth.sprite);
		Run(0.2f);
		Assert.Same(sock.Sprite2, cloth.sprite);
		Tap(sock);
		Run(0.5f);
		Assert.Same(still, cloth.sprite);
	}
}
