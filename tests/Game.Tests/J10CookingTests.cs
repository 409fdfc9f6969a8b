// J10: cooking on the grill and in the microwave.
using UnityEngine;
using Xunit;
using Zalmera;

public class J10CookingTests : PropTest
{
	public J10CookingTests() : base(Scene.Type.RestRoom) { }

	PickController Steak(string name, float x, float y)
	{
		PickController pc = Prop(name, x, y, TagName.Grill, TagName.MicrowaveSocket, TagName.Plate);
		Hover(pc, TagName.CharMouth);
		Add<FoodElement>(pc).foodStates = Arts("Steak", "Steak bitten", "Steak bone");
		Add<RotateOnGroundHit>(pc);
		Bbq bbq = Add<Bbq>(pc);
		bbq.halfCooked = Station.Art("Steak half");
		bbq.fullCooked = Station.Art("Steak cooked");
		return pc;
	}

	[Fact]
	public void RawSteakCooksOnTheGrillAndIsThenEaten()
	{
		Transform bbqStand = Station.Child(Room, "BBQ", new Vector3(12f, 4f, 0f));
		Container grillSlot = Station.Slot("Grill", bbqStand, Vector3.zero, TagName.Grill, 1.5f);
		Grill grill = Add<Grill>(grillSlot);
		grill.sr = Spr(bbqStand, "Coal", false);
		grill.burningCoal = Station.Art("Burning coal");
		grill.ps = Ps(bbqStand, "Smoke");
		grill.sound1 = Fx("Grill sizzle");
		PickController steak = Steak("Steak", 16f, 4f);
		CharController dad = S.Character("Dad", At(24f, 5.5f), CharController.CharacterType.DAD);
		FoodElement food = steak.GetComponent<FoodElement>();
		SpriteRenderer look = steak.MainSprite;
		EngineHost.Step(5);

		// Raw meat is refused at the mouth.
		Drag(steak, dad.Mouth.container);
		Assert.Equal(0, food.currentState);
		EngineHost.Run(1f);

		Drag(steak, grillSlot);
		Assert.Same(grillSlot.transform, steak.transform.parent);
		EngineHost.Run(2.1f);
		Assert.True(grill.sr.enabled);
		Assert.True(Heard("Grill sizzle"));
		EngineHost.Run(2f);
		Assert.Equal("Burning coal", grill.sr.sprite.name);
		Assert.Equal("Steak", look.sprite.name);
		EngineHost.Run(2f);
		Assert.Equal("Steak half", look.sprite.name);
		Assert.False(food.enabled);
		EngineHost.Run(2f);
		Assert.Equal("Steak cooked", look.sprite.name);
		Assert.True(food.enabled);
		Assert.True(grill.ps.isEmitting);

		// Taken off the grill: the fire dies down; a bite at the mouth shrinks the steak.
		Drag(steak, dad.Mouth.container);
		Assert.False(Heard("Grill sizzle"));
		Assert.False(grill.ps.isEmitting);
		Assert.Equal(1, food.currentState);
		Assert.Equal("Steak bitten", look.sprite.name);
		Assert.Equal(new Vector2(0.86f, 0.6f), steak.GetComponent<BoxCollider2D>().size);
		EngineHost.Run(2f);
		Assert.Equal(-18f, steak.GetComponent<RotateOnGroundHit>().angleOnGround);
		Assert.Equal("Coal", grill.sr.sprite.name);
		EngineHost.Run(2f);
		Assert.False(grill.sr.enabled);
		Clean();
	}

	[Fact]
	public void SteakFromTheFridgePlateCooksInTheMicrowave()
	{
		Container plate = Box("FridgePlate", 8f, 5f, TagName.Plate);
		Add<OverriderSortOrder>(plate).sortingOrder = 40;
		PutSteakOnPlateOnStart spawn = Add<PutSteakOnPlateOnStart>(Station.Child(Room, "SteakSpawn", new Vector3(4f, 9f, 0f)));
		spawn.plateContainerFridge = plate;
		PickController steak = Steak("Steak", 4f, 9f);
		steak.transform.SetParent(spawn.transform, true);

		Container socket = Box("MicrowaveSocket", 20f, 6f, TagName.MicrowaveSocket);
		PickController doorPc = Button("MicrowaveDoor", 22f, 9f);
		Animator doorAnim = Add<Animator>(doorPc);
		MicrowaveDoor door = Add<MicrowaveDoor>(doorPc);
		door.AnimatinName1 = "Open";
		door.AnimatinName2 = "Close";
		door.sound1 = Fx("Door open");
		door.sound2 = Fx("Door close");
		MicrowaveIntensityCounter knob = Add<MicrowaveIntensityCounter>(Button("Knob", 26f, 9f));
		MicrowavePower power = Add<MicrowavePower>(Button("Power", 26f, 7f));
		door.power = power;
		power.door = door;
		power.microwaveSocket = socket;
		power.indicatorOn = Spr(power, "Indicator", false);
		power.microwaveDoor = Spr(doorPc, "Door glass");
		power.doorIntensity = Arts("Glow low", "Glow mid", "Glow high", "Door shut");
		power.mic = knob;
		power.dummyBoxCollider = Add<BoxCollider2D>(Station.Child(Room, "Dummy", new Vector3(22f, 9f, 0f)));
		power.dummyBoxCollider.enabled = false;
		power.sound1 = Fx("Ding");
		power.soundWhenOn = Fx("Hum");
		EngineHost.Run(0.6f);
		Assert.Same(plate.transform, steak.transform.parent);
		Assert.Equal(40, steak.MainSprite.sortingOrder);

		Tap(doorPc);
		Assert.True(door.isOpen);
		Assert.Equal("Open", doorAnim.CurrentState);
		Drag(steak, socket);
		Assert.Same(socket.transform, steak.transform.parent);
		Tap(doorPc);
		Assert.Equal("Close", doorAnim.CurrentState);
		Tap(knob);
		Tap(power);
		Assert.Equal(1, knob.counter);
		Assert.Equal("Glow mid", power.microwaveDoor.sprite.name);
		Assert.True(power.indicatorOn.enabled);
		Assert.True(Heard("Hum"));
		Assert.False(doorPc.GetComponent<BoxCollider2D>().enabled);

		EngineHost.Run(4.5f);
		Assert.Equal("Steak cooked", steak.MainSprite.sprite.name);
		Assert.True(steak.GetComponent<FoodElement>().enabled);
		Assert.True(Played("Ding"));
		Assert.False(power.indicatorOn.enabled);
		Assert.False(Heard("Hum"));
		Assert.True(door.isOpen);
		Assert.True(doorPc.GetComponent<BoxCollider2D>().enabled);

		// Switched off by hand before its time, the microwave opens and stays open.
		Tap(doorPc);
		Tap(power);
		Tap(power);
		Assert.True(door.isOpen);
		EngineHost.Run(3.5f);
		Assert.True(door.isOpen);
		Assert.Equal("Open", doorAnim.CurrentState);
		Clean();
	}
}
