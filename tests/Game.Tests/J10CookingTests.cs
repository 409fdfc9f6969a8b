// J10: cooking on the grill and in the microwave.
using UnityEngine;
using Xunit;
using Zalmera;
using PC = Zalmera.PickController;

/// <summary>
/// The base constructor picks a RestRoom scene, so the tests build stations into Room without
/// calling Build.
/// </summary>
public class J10CookingTests : Kit
{
	public J10CookingTests() : base(Scene.Type.RestRoom) { }

	/// <summary>
	/// Builds a steak that fits the grill, the microwave socket and a plate, and reacts when
	/// hovered over a mouth. It has three FoodElement states and half- and full-cooked art. Tests
	/// read Look(steak) against these art names.
	/// </summary>
	PC Steak(float x, float y)
	{
		PC pc = Prop("Steak", x, y, TagName.Grill, TagName.MicrowaveSocket, TagName.Plate);
		Hover(pc, TagName.CharMouth);
		Add<FoodElement>(pc).foodStates = Arts("Steak", 3);
		Add<RotateOnGroundHit>(pc);
		Bbq bbq = Add<Bbq>(pc);
		bbq.halfCooked = Station.Art("Half");
		bbq.fullCooked = Station.Art("Cooked");
		return pc;
	}

	[Fact]
	public void RawSteakCooksOnTheGrillAndIsThenEaten()
	{
		Transform stand = Child(Room, "BBQ", 12f, 4f);
		// The grill is a slot on a BBQ child of the room. Coal sprite, fire art, smoke particles
		// and sizzle sound all hang on the stand.
		Container slot = Station.Slot("Grill", stand, Vector3.zero, TagName.Grill, 1.5f);
		Grill grill = Add<Grill>(slot);
		grill.sr = Sprite(stand, "Coal", false);
		grill.burningCoal = Station.Art("Fire");
		grill.ps = Particles(stand, "Smoke");
		grill.sound1 = Sound("Sizzle");
		PC steak = Steak(16f, 4f);
		CharController dad = s.Character("Dad", At(24f, 5.5f), CharController.CharacterType.DAD);
		Run(0.1f);

		// Raw meat is refused at the mouth.
		Drop(steak, P(dad.Mouth.container));
		// Raw meat is refused: the food state stays at 0.
		Assert.Equal(0, Fe(steak).currentState);
		Run(1f);
		Drop(steak, P(slot));
		Assert.Same(slot.transform, steak.transform.parent);
		// Timeline on the grill, counted from the drop: the coal is lit and sizzling by 2.1 s,
		// shows Fire by 4.1 s, the steak is Half by 6.1 s and Cooked by 8.1 s.
		Run(2.1f);
		Assert.True(grill.sr.enabled && Sounding("Sizzle") > 0);
		Run(2f);
		Assert.Equal("Fire", grill.sr.sprite.name);
		Run(2f);
		Assert.Equal("Half", Look(steak));
		Run(2f);
		Assert.Equal("Cooked", Look(steak));
		Assert.True(Fe(steak).enabled && grill.ps.isEmitting);

		// Off the grill the fire dies down; a bite shrinks the steak.
		Drop(steak, P(dad.Mouth.container));
		Assert.False(Sounding("Sizzle") > 0 || grill.ps.isEmitting);
		// One bite moves the FoodElement to state 1. It also shrinks the collider to 0.86 × 0.6
		// and sets the ground angle to -18.
		Assert.Equal("Steak 1", Look(steak));
		Assert.Equal(new Vector2(0.86f, 0.6f), Coll(steak).size);
		Assert.Equal(-18f, steak.GetComponent<RotateOnGroundHit>().angleOnGround);
		// Four seconds off the grill let the coal go out and return to its Coal sprite.
		Run(4f);
		Assert.False(grill.sr.enabled);
		Assert.Equal("Coal", grill.sr.sprite.name);
	}

	[Fact]
	public void SteakFromTheFridgePlateCooksInTheMicrowave()
	{
		Container plate = Slot("Plate", 8f, 5f, TagName.Plate);
		Add<OverriderSortOrder>(plate).sortingOrder = 40;
		// The steak is parented under this spawn object, and within 0.6 s PutSteakOnPlateOnStart
		// must have moved it onto the plate slot.
		PutSteakOnPlateOnStart spawn = Add<PutSteakOnPlateOnStart>(Child(Room, "Spawn", 4f, 9f));
		spawn.plateContainerFridge = plate;
		PC steak = Steak(4f, 9f);
		steak.transform.SetParent(spawn.transform, true);
		MicrowavePower power = Microwave(true);
		MicrowaveDoor door = power.door;
		PC doorPc = door.GetComponent<PC>();
		Animator doorAnim = door.GetComponent<Animator>();
		Container socket = power.microwaveSocket;
		MicrowaveIntensityCounter knob = power.mic;
		Run(0.6f);
		Assert.Same(plate.transform, steak.transform.parent);

		Tap(doorPc);
		Assert.True(door.isOpen);
		Assert.Equal("Open", doorAnim.CurrentState);
		Drop(steak, P(socket));
		Assert.Same(socket.transform, steak.transform.parent);
		Tap(doorPc);
		Assert.Equal("Close", doorAnim.CurrentState);
		Tap(knob);
		Tap(power);
		// The glass takes Glow 1, the second of the four Glow arts.
		Assert.Equal("Glow 1", power.microwaveDoor.sprite.name);
		Assert.True(power.indicatorOn.enabled && Sounding("Hum") > 0);
		Tap(doorPc); // locked while it cooks
		Assert.False(door.isOpen);
		// 4.5 s of cooking make the steak Cooked. The microwave then dings, opens its own door and
		// re-enables the door collider.
		Run(4.5f);
		Assert.Equal("Cooked", Look(steak));
		Assert.True(Fe(steak).enabled && Played("Ding") > 0 && door.isOpen && Coll(doorPc).enabled);
		Assert.False(power.indicatorOn.enabled || Sounding("Hum") > 0);

		// Switched off by hand before its time, the microwave opens and stays open.
		Tap(doorPc);
		// Power is tapped on and straight off again. After 3.5 s the door must still be open and
		// not closed by a timer.
		Tap(power);
		Tap(power);
		Run(3.5f);
		Assert.True(door.isOpen);
		Assert.Equal("Open", doorAnim.CurrentState);
		// Opened while it runs, it stays open.
		Tap(doorPc);
		Tap(power);
		Tap(doorPc);
		Run(3.5f);
		Assert.True(door.isOpen);
	}

	// The microwave: socket, door (with its sounds), knob and power button, the power's sounds if asked.
	MicrowavePower Microwave(bool sounds)
	{
		// The door and power reference each other both ways. The socket, lamp, door glass, glow
		// arts, knob and a disabled dummy collider are all wired onto the power.
		PC doorPc = Button("Door", At(22f, 9f));
		Add<Animator>(doorPc);
		MicrowaveDoor door = Add<MicrowaveDoor>(doorPc);
		door.AnimatinName1 = "Open";
		door.AnimatinName2 = "Close";
		door.sound1 = Sound("Door open");
		door.sound2 = Sound("Door close");
		MicrowavePower power = Add<MicrowavePower>(Button("Power", At(26f, 7f)));
		door.power = power;
		power.door = door;
		power.microwaveSocket = Slot("Socket", 20f, 6f, TagName.MicrowaveSocket);
		power.indicatorOn = Sprite(power, "Lamp", false);
		power.microwaveDoor = Sprite(doorPc, "Glass");
		power.doorIntensity = Arts("Glow", 4);
		power.mic = Add<MicrowaveIntensityCounter>(Button("Knob", At(26f, 9f)));
		power.dummyBoxCollider = Add<BoxCollider2D>(Child(Room, "Dummy", 22f, 9f));
		power.dummyBoxCollider.enabled = false;
		// Sounds are set only when asked, so one test runs the microwave with null sound fields.
		if (sounds)
		{
			power.sound1 = Sound("Ding");
			power.soundWhenOn = Sound("Hum");
		}
		return power;
	}

	[Fact]
	public void MicrowaveWithoutItsSoundsSwitchesOnAndOff()
	{
		MicrowavePower power = Microwave(false);
		Run(0.1f);

		Tap(power);
		Assert.True(power.indicatorOn.enabled);
		Tap(power);
		// Without any sound set, a second tap switches the lamp off and leaves the door open.
		Assert.True(!power.indicatorOn.enabled && power.door.isOpen);
	}
}
