// J11: drinks: fill from the tap, the fridge and the coffee maker, pour from bottles, ice; drinking.
using UnityEngine;
using Xunit;
using Zalmera;

public class J11DrinksTests : PropTest
{
	public J11DrinksTests() : base(Scene.Type.RestRoom) { }

	static FoodElement Drink(Component c) { return c.GetComponent<FoodElement>(); }
	static Container Top(Glass g) { return g.pouringContainer.GetComponentInChildren<Container>(true); }

	[Fact]
	public void GlassFillsUnderTheRunningTapAndIsDrunkDry()
	{
		PickController tapPc = Button("Tap", 12f, 7f);
		TapMotion tap = Add<TapMotion>(tapPc);
		tap.tapOn = Spr(tapPc, "Tap on", false);
		tap.tapOff = Spr(tapPc, "Tap off");
		tap.ps = Ps(tapPc, "Water");
		tap.tapInRestroom = true;
		tap.waterSound = Fx("Tap water");
		Container sink = Station.Slot("SinkGlass", tapPc.transform, new Vector3(0f, -1.5f, 0f), TagName.SinkGlass);
		Glass glass = MakeGlass("Glass", 16f, 4f);
		CharController mom = S.Character("Mom", At(24f, 4.7f), CharController.CharacterType.MOM);
		EngineHost.Step(5);

		// The tap is off: the glass stays empty under it.
		Grab(glass, sink.transform.position);
		EngineHost.Run(1.5f);
		Assert.Equal(0, Drink(glass).currentState);
		Let();

		Tap(tapPc);
		Assert.True(tap.tapOn.enabled);
		Assert.True(tap.ps.isEmitting);
		Assert.True(Heard("Tap water"));
		Grab(glass, sink.transform.position);
		Assert.Equal(sink.transform.position - new Vector3(0.4119f, 0.430278f, 0f), glass.transform.position);
		Assert.Equal(4, glass.GetComponent<SpriteRenderer>().sortingOrder);
		EngineHost.Run(3.5f);
		Let();
		Assert.Equal(3, Drink(glass).currentState);
		Assert.Equal("Water 3", Drink(glass).foodSprite.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Water spill", glass.broken_liquid.sprite.name);
		Tap(tapPc);
		Assert.False(Heard("Tap water"));

		// Each pass over the mouth is a sip; the empty glass is kept.
		for (int i = 0; i < 4; i++)
			Sweep(glass, mom.Mouth.container.transform.position, At(20f, 4f));
		Assert.Equal(0, Drink(glass).currentState);
		Assert.Null(glass.broken_liquid.sprite);
		Assert.True(glass);
		Clean();
	}

	[Fact]
	public void FridgeDoorWaterAndIceServeAGlass()
	{
		PickController doorPc = Button("FridgeDoor", 26f, 10f);
		Animator doorAnim = Add<Animator>(doorPc);
		DoorOpenedSortorder door = Add<DoorOpenedSortorder>(doorPc);
		door.AnimatinName1 = "Open";
		door.AnimatinName2 = "Close";
		door.Sprite1 = Spr(doorPc, "Door inside");
		door.orderOpened = 30;
		door.orderClosed = 10;
		door.sound1 = Fx("Fridge open");
		door.sound2 = Fx("Fridge close");
		Container slot = Box("IceWater", 26f, 5f, TagName.FridgeIceWater);
		Add<OverriderSortOrder>(slot).sortingOrder = 12;
		door.iceWaterContainer = slot;
		FridgeWater water = Add<FridgeWater>(Button("WaterButton", 24f, 7f));
		water.cont = slot;
		water.ps = Ps(water, "Water");
		water.sound1 = Fx("Fridge water");
		FridgeIce ice = Add<FridgeIce>(Button("IceButton", 27.5f, 7f));
		Animator iceAnim = Add<Animator>(ice);
		ice.iceWater = slot;
		ice.frideDoor = doorPc.GetComponent<BoxCollider2D>();
		ice.prefabToSpawn = Asset("Ice cube");
		ice.prefabToSpawn.AddComponent<SpriteRenderer>().sprite = Station.Art("Ice cube");
		ice.sound1 = Fx("Ice drop");
		ice.sound2 = Fx("Ice crack");
		Glass glass = MakeGlass("Glass", 16f, 4f, TagName.FridgeIceWater);
		EngineHost.Step(5);

		Tap(doorPc);
		Assert.Equal("Open", doorAnim.CurrentState);
		Assert.True(Played("Fridge open"));
		Assert.Equal(30, door.Sprite1.sortingOrder);
		Drag(glass, slot);
		Assert.Same(slot.transform, glass.transform.parent);

		Tap(water);
		Assert.True(water.ps.isEmitting);
		Assert.True(Played("Fridge water"));
		Assert.False(water.GetComponent<BoxCollider2D>().enabled);
		EngineHost.Run(3.1f);
		Assert.Equal(3, Drink(glass).currentState);
		Assert.True(water.GetComponent<BoxCollider2D>().enabled);

		Tap(ice);
		Assert.Equal("Spawn", iceAnim.CurrentState);
		Assert.True(glass.GetComponent<PickController>().disableMove);
		Assert.False(ice.frideDoor.enabled);
		// The "Spawn" clip's animation events, as the engine sends them.
		ice.SendMessage("playAc1");
		ice.SendMessage("SpawnIce");
		foreach (Transform place in glass.positions)
			Assert.Equal(12, place.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder);
		Assert.True(Played("Ice drop"));
		Assert.Equal("Default", iceAnim.CurrentState);
		Assert.False(glass.GetComponent<PickController>().disableMove);
		Assert.True(ice.frideDoor.enabled);
		// With ice in the glass the dispenser does nothing.
		Tap(ice);
		Assert.Equal("Default", iceAnim.CurrentState);

		Tap(doorPc);
		Assert.Equal("Close", doorAnim.CurrentState);
		Assert.Equal(11, glass.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(10, door.Sprite1.sortingOrder);
		Clean();
	}

	[Fact]
	public void CoffeeMakerFillsTheJugThatPoursIntoGlassAndMug()
	{
		Transform machine = Station.Child(Room, "CoffeeMachine", new Vector3(14f, 6f, 0f));
		PickController makerPc = Prop("Maker", 14f, 8f);
		makerPc.disableMove = true;
		makerPc.transform.SetParent(machine, true);
		CoffeeMaker maker = Add<CoffeeMaker>(makerPc);
		maker.ps = Ps(machine, "Coffee stream");
		maker.coffeeMachineOn = Station.Art("Maker on");
		maker.sound1 = Fx("Brewing");
		Container socket = Station.Slot("Socket", machine, Vector3.zero, TagName.CoffeeMachineSocket);
		PickController jugPc = Prop("Jug", 17f, 4f, TagName.CoffeeMachineSocket);
		CoffeeGlass jug = Add<CoffeeGlass>(jugPc);
		Transform pivot = Station.Child(jugPc.transform, "Pivot", Vector3.zero);
		jug.liquidSprite = Spr(pivot, "Jug 0");
		jug.liquidStates = Arts("Jug 0", "Jug 1", "Jug 2", "Jug 3");
		jug.liquidSprites = Arts("Coffee 0", "Coffee 1", "Coffee 2", "Coffee 3");
		jug.ps = Ps(pivot, "Pour");
		jug.particleSystem = maker;
		jug.broken_liquid = Station.Art("Coffee spill");
		jug.sound1 = Fx("Pouring");
		Hover(jugPc, TagName.GlassWithDrinks);
		Hover(jugPc, TagName.CoffeeMug);
		Glass glass = MakeGlass("Glass", 21f, 4f);
		PickController mugPc = Prop("Mug", 26f, 4f);
		CoffeeCup mug = Add<CoffeeCup>(mugPc);
		mug.pouringContainer = Station.Child(mugPc.transform, "Pouring", Vector3.zero).gameObject;
		Container mugTop = Station.Slot("MugTop", mug.pouringContainer.transform, new Vector3(0f, 0.4f, 0f), TagName.CoffeeMug, 0.5f);
		Add<OverriderSortOrder>(mugTop);
		mug.notBroken = Station.Child(mugPc.transform, "NotBroken", Vector3.zero).gameObject;
		mug.broken = Station.Child(mugPc.transform, "Broken", Vector3.zero).gameObject;
		mug.broken_liquid = Spr(mug.broken.transform, "Broken mug liquid");
		Add<FoodElement>(mugPc).countDown = true;
		EngineHost.Step(5);

		Drag(jug, socket);
		Tap(makerPc);
		Assert.True(Heard("Brewing"));
		Assert.True(maker.ps.isEmitting);
		Assert.Equal("Maker on", makerPc.MainSprite.sprite.name);
		Assert.False(jugPc.GetComponent<BoxCollider2D>().enabled);
		EngineHost.Run(3.1f);
		Assert.Equal(3, jug.liquidState);
		Assert.Equal("Jug 3", jug.liquidSprite.sprite.name);
		Assert.False(maker.ps.isEmitting);
		Assert.True(jugPc.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal("Maker", makerPc.MainSprite.sprite.name);
		Assert.False(Heard("Brewing"));

		// Held over the glass the jug tips and pours a stage every half second.
		Tap(glass);
		EngineHost.Run(0.5f);
		Grab(jug, Top(glass).transform.position);
		Assert.True(jug.ps.isEmitting);
		Assert.Equal(-50f, pivot.eulerAngles.z - 360f, 3);
		EngineHost.Run(1.05f);
		MoveTo(At(17f, 4f));
		Let();
		Assert.Equal(2, Drink(glass).currentState);
		Assert.Equal("Coffee 2", Drink(glass).foodSprite.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Coffee spill", glass.broken_liquid.sprite.name);
		Assert.Equal(1, jug.liquidState);
		Assert.Equal(0f, pivot.eulerAngles.z);

		// Over the mug it pours once.
		Tap(mug);
		EngineHost.Run(0.5f);
		Grab(jug, mugTop.transform.position);
		Assert.Equal(mugTop.GetComponent<OverriderSortOrder>().sortingOrder, jug.ps.GetComponent<Renderer>().sortingOrder);
		EngineHost.Run(1.05f);
		Let();
		Assert.Equal(1, Drink(mug).currentState);
		Assert.Equal("Coffee spill", mug.broken_liquid.sprite.name);
		Assert.Equal(0, jug.liquidState);
		Clean();
	}

	[Fact]
	public void BottlesPourIntoGlassesUntilTheyAreFull()
	{
		PickController colaPc = Prop("Cola", 12f, 4f);
		Hover(colaPc, TagName.GlassWithDrinks);
		Bottle cola = Add<Bottle>(colaPc);
		Spr(colaPc, "Cola liquid");
		Spr(colaPc, "Cola cap");
		Spr(colaPc, "Cola label");
		cola.ps = Ps(colaPc, "Cola stream");
		cola.liquid = Arts("Cola 0", "Cola 1", "Cola 2", "Cola 3");
		cola.broken_liquid = Station.Art("Cola spill");
		cola.emptyDrink = Station.Art("Cola empty");
		cola.sound1 = Fx("Cola pour");
		PickController juicePc = Prop("Juice", 14f, 4f);
		Hover(juicePc, TagName.GlassWithDrinks);
		BottleJuice juice = Add<BottleJuice>(juicePc);
		juice.liquidSprite = Spr(juicePc, "Juice 0");
		juice.liquidStates = Arts("Juice 0", "Juice 1", "Juice 2", "Juice 3", "Juice empty");
		juice.ps = Ps(juicePc, "Juice stream");
		juice.liquid = Arts("Orange 0", "Orange 1", "Orange 2", "Orange 3");
		juice.broken_liquid = Station.Art("Juice spill");
		juice.sound1 = Fx("Juice pour");
		Glass first = MakeGlass("Glass 1", 20f, 4f);
		Glass second = MakeGlass("Glass 2", 26f, 4f);
		EngineHost.Step(5);

		Tap(first);
		EngineHost.Run(0.5f);
		Grab(cola, Top(first).transform.position);
		Assert.Equal(270f, colaPc.transform.eulerAngles.z, 3);
		Assert.True(Heard("Cola pour"));
		EngineHost.Run(2.1f);
		Assert.False(colaPc.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled);
		EngineHost.Run(2f);
		Assert.Equal(3, Drink(first).currentState);
		Assert.Equal("Cola 3", Drink(first).foodSprite.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Cola spill", first.broken_liquid.sprite.name);
		Let();
		Assert.Equal(0f, colaPc.transform.eulerAngles.z);
		Assert.False(Heard("Cola pour"));

		Tap(second);
		EngineHost.Run(0.5f);
		Grab(juice, Top(second).transform.position);
		Assert.Equal(240f, juicePc.transform.eulerAngles.z, 3);
		EngineHost.Run(2.1f);
		Let();
		Assert.Equal(2, Drink(second).currentState);
		Assert.Equal("Orange 2", Drink(second).foodSprite.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Juice 2", juice.liquidSprite.sprite.name);
		Assert.Equal("Juice spill", second.broken_liquid.sprite.name);
		Clean();
	}
}
