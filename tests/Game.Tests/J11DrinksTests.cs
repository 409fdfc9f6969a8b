// J11: drinks: fill from the tap, the fridge and the coffee maker, pour from bottles, ice; drinking.
using UnityEngine;
using Xunit;
using Zalmera;
using PC = Zalmera.PickController;

/// <summary>
/// Tests filling a glass from a tap, bottles, the fridge and a coffee maker, and drinking from it,
/// all in a RestRoom scene set by the base constructor.
/// </summary>
public class J11DrinksTests : Kit
{
	public J11DrinksTests() : base(Scene.Type.RestRoom) { }

	/// <summary>
	/// Passing true lets GetComponentInChildren find the Container even if it is inactive. Bottles
	/// and jugs are held at that point so they pour into the glass.
	/// </summary>
	static Vector3 Top(Glass g) { return P(g.pouringContainer.GetComponentInChildren<Container>(true)); }

	[Fact]
	public void GlassFillsFromTapAndBottlesAndIsDrunkDry()
	{
		// The cola bottle is a prop that reacts over GlassWithDrinks, with three child sprites, a
		// stream, four Cola arts for the glass and a pour sound.
		PC colaPc = Prop("Cola", 12f, 4f);
		Hover(colaPc, TagName.GlassWithDrinks);
		Bottle cola = Add<Bottle>(colaPc);
		Sprite(colaPc, "Liquid");
		Sprite(colaPc, "Cap");
		Sprite(colaPc, "Label");
		cola.ps = Particles(colaPc, "Stream");
		cola.liquid = Arts("Cola", 4);
		cola.sound1 = Sound("Cola pour");
		PC juicePc = Prop("Juice", 14f, 4f);
		Hover(juicePc, TagName.GlassWithDrinks);
		BottleJuice juice = Add<BottleJuice>(juicePc);
		// The juice bottle has its own liquid sprite stepping through five Juice arts. The glass
		// takes the Orange arts and the juice's spill art.
		juice.liquidSprite = Sprite(juicePc, "Juice 0");
		juice.liquidStates = Arts("Juice", 5);
		juice.ps = Particles(juicePc, "Stream");
		juice.liquid = Arts("Orange", 4);
		juice.broken_liquid = Station.Art("Juice spill");
		juice.sound1 = Sound("Juice pour");
		PC tapPc = Button("Tap", At(12f, 7f));
		TapMotion tap = Add<TapMotion>(tapPc);
		tap.tapOn = Sprite(tapPc, "Tap on", false);
		tap.tapOff = Sprite(tapPc, "Tap off");
		tap.ps = Particles(tapPc, "Water");
		tap.tapInRestroom = true;
		tap.waterSound = Sound("Tap water");
		// The sink slot sits 1.5 below the tap and accepts SinkGlass.
		Container sink = Station.Slot("SinkGlass", tapPc.transform, new Vector3(0f, -1.5f, 0f), TagName.SinkGlass);
		Glass glass = MakeGlass("Glass", 16f, 4f);
		CharController mom = s.Character("Mom", At(24f, 4.7f), CharController.CharacterType.MOM);
		Run(0.1f);

		Tap(tapPc);
		Assert.True(tap.tapOn.enabled && tap.ps.isEmitting && Sounding("Tap water") > 0);
		Hold(glass, P(sink));
		// Held at the sink, the glass snaps to a fixed offset from the slot.
		Assert.Equal(P(sink) - new Vector3(0.4119f, 0.430278f, 0f), P(glass));
		// 3.5 s under the running tap fill the glass to Water 3 and give it the water spill art.
		Run(3.5f);
		Release();
		Assert.Equal("Water 3", FoodLook(glass));
		Assert.Equal("Water spill", glass.broken_liquid.sprite.name);

		// Each pass over the mouth is a sip; the empty glass is kept.
		for (int i = 0; i < 4; i++)
			Sweep(glass, P(mom.Mouth.container), At(20f, 4f));
		// Four passes from Water 3 leave state 0 and clear the spill sprite. Assert.True(glass)
		// uses Unity's object-to-bool conversion, so the glass must not have been destroyed.
		Assert.Equal(0, Fe(glass).currentState);
		Assert.Null(glass.broken_liquid.sprite);
		Assert.True(glass);

		// A bottle held over the glass tips and pours a stage a second.
		Run(0.5f);
		Hold(cola, Top(glass));
		// Held over the glass, the bottle tips to 270 degrees.
		Assert.Equal(270f, colaPc.transform.eulerAngles.z, 3);
		Run(1.1f);
		// After 1.1 s of pouring, the bottle's second child renderer is hidden.
		Assert.False(colaPc.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled);
		Run(2f);
		MoveTo(At(12f, 4f));
		// Moved away and released, the bottle stands upright again and its pour sound stops.
		Release();
		Assert.Equal("Cola 3", FoodLook(glass));
		Assert.Equal(0f, colaPc.transform.eulerAngles.z);
		Assert.Equal(0, Sounding("Cola pour"));
		// One sip takes the glass down a stage. A further 1.1 s of juice then adds one stage and
		// brings it to Orange 3, consistent with a stage a second. The juice bottle's own sprite
		// drops to Juice 1.
		Sweep(glass, P(mom.Mouth.container), At(20f, 4f));
		Run(0.5f);
		Hold(juice, Top(glass));
		Run(1.1f);
		Release();
		Assert.Equal("Orange 3", FoodLook(glass));
		Assert.Equal("Juice 1", juice.liquidSprite.sprite.name);
		Assert.Equal("Juice spill", glass.broken_liquid.sprite.name);
	}

	[Fact]
	public void FridgeDoorWaterAndIceServeAGlass()
	{
		PC doorPc = Button("FridgeDoor", At(26f, 10f));
		Animator doorAnim = Add<Animator>(doorPc);
		DoorOpenedSortorder door = Add<DoorOpenedSortorder>(doorPc);
		door.AnimatinName1 = "Open";
		door.AnimatinName2 = "Close";
		// The fridge door switches sort order: 30 when open, 10 when closed.
		door.orderOpened = 30;
		door.orderClosed = 10;
		door.sound1 = Sound("Fridge open");
		door.sound2 = Sound("Fridge close");
		Container slot = Slot("IceWater", 26f, 5f, TagName.FridgeIceWater);
		Add<OverriderSortOrder>(slot).sortingOrder = 12;
		door.iceWaterContainer = slot;
		FridgeWater water = Add<FridgeWater>(Button("Water", At(24f, 7f)));
		water.cont = slot;
		water.ps = Particles(water, "Stream");
		water.sound1 = Sound("Pour");
		FridgeIce ice = Add<FridgeIce>(Button("Ice", At(27.5f, 7f)));
		Animator iceAnim = Add<Animator>(ice);
		// Animation events on the Spawn clip play both sounds and call SpawnIce at 0.9 s. So one
		// second after the tap, the ice is in the glass.
		iceAnim.AddEvent("Spawn", 0.1f, "playAc1");
		iceAnim.AddEvent("Spawn", 0.5f, "playAc2");
		iceAnim.AddEvent("Spawn", 0.9f, "SpawnIce");
		ice.iceWater = slot;
		// The ice dispenser holds the door's collider, which it disables while ice falls.
		ice.frideDoor = Coll(doorPc);
		ice.prefabToSpawn = Asset("Cube");
		ice.prefabToSpawn.AddComponent<SpriteRenderer>();
		ice.sound1 = Sound("Ice drop");
		ice.sound2 = Sound("Ice crack");
		Glass glass = MakeGlass("Glass", 16f, 4f, TagName.FridgeIceWater);
		PC glassPc = glass.GetComponent<PC>();
		Run(0.1f);

		Tap(doorPc);
		Assert.Equal("Open", doorAnim.CurrentState);
		Drop(glass, P(slot));
		Assert.Same(slot.transform, glass.transform.parent);
		Tap(water);
		Assert.True(water.ps.isEmitting && Played("Pour") > 0);
		Run(3.1f);
		// 3.1 s of water fill the glass to state 3.
		Assert.Equal(3, Fe(glass).currentState);

		Tap(ice);
		Assert.Equal("Spawn", iceAnim.CurrentState);
		// While ice spawns, the glass cannot be moved and the door collider is off. Both are
		// restored once the clip ends.
		Assert.True(glassPc.disableMove && !ice.frideDoor.enabled);
		Run(1f);
		foreach (Transform place in glass.positions)
			Assert.Equal(12, place.GetComponentInChildren<SpriteRenderer>().sortingOrder);
		Assert.True(Played("Ice drop") > 0 && Played("Ice crack") > 0 && ice.frideDoor.enabled && !glassPc.disableMove);
		Assert.Equal("Default", iceAnim.CurrentState);
		// With ice in the glass the dispenser does nothing.
		Tap(ice);
		// With ice already in the glass, the dispenser stays in Default.
		Assert.Equal("Default", iceAnim.CurrentState);
		Tap(doorPc);
		Assert.Equal("Close", doorAnim.CurrentState);
		// Once the door closes, the glass sorts at 11.
		Assert.Equal(11, glassPc.MainSprite.sortingOrder);
	}

	[Fact]
	public void CoffeeMakerFillsTheJugThatPoursIntoGlassAndMug()
	{
		Transform machine = Child(Room, "Machine", 14f, 6f);
		PC makerPc = Button("Maker", At(14f, 8f));
		makerPc.transform.SetParent(machine, true);
		CoffeeMaker maker = Add<CoffeeMaker>(makerPc);
		maker.ps = Particles(machine, "Brew");
		maker.coffeeMachineOn = Station.Art("Maker on");
		maker.sound1 = Sound("Brewing");
		Container socket = Station.Slot("Socket", machine, Vector3.zero, TagName.CoffeeMachineSocket);
		PC jugPc = Prop("Jug", 17f, 4f, TagName.CoffeeMachineSocket);
		Hover(jugPc, TagName.GlassWithDrinks, TagName.CoffeeMug);
		CoffeeGlass jug = Add<CoffeeGlass>(jugPc);
		Transform pivot = Child(jugPc, "Pivot");
		jug.liquidSprite = Sprite(pivot, "Jug 0");
		jug.liquidStates = Arts("Jug", 4);
		jug.liquidSprites = Arts("Coffee", 4);
		jug.ps = Particles(pivot, "Pour");
		// The jug's particleSystem field holds the CoffeeMaker itself.
		jug.particleSystem = maker;
		jug.broken_liquid = Station.Art("Spill");
		jug.sound1 = Sound("Pouring");
		Glass glass = MakeGlass("Glass", 21f, 4f);
		PC mugPc = Prop("Mug", 26f, 4f);
		CoffeeCup mug = Add<CoffeeCup>(mugPc);
		mug.pouringContainer = Child(mugPc, "Pouring").gameObject;
		// The mug's pour target is a small slot 0.4 above its pouring container. The jug's stream
		// later takes that slot's sort order.
		Container mugTop = Station.Slot("MugTop", mug.pouringContainer.transform, new Vector3(0f, 0.4f, 0f), TagName.CoffeeMug, 0.5f);
		Add<OverriderSortOrder>(mugTop);
		mug.broken_liquid = Sprite(mugPc, "Mug spill", false);
		// countDown is set on the mug's FoodElement.
		Add<FoodElement>(mugPc).countDown = true;
		Run(0.1f);

		Drop(jug, P(socket));
		Tap(makerPc);
		Assert.True(Sounding("Brewing") > 0 && maker.ps.isEmitting);
		// 3.1 s of brewing fill the jug to Jug 3, re-enable its collider and stop the steam and
		// sound.
		Run(3.1f);
		Assert.Equal("Jug 3", jug.liquidSprite.sprite.name);
		Assert.True(Coll(jug).enabled);
		Assert.False(maker.ps.isEmitting || Sounding("Brewing") > 0);

		// Held over the glass the jug tips and pours a stage every half second.
		Tap(glass);
		Run(0.5f);
		Hold(jug, Top(glass));
		Assert.True(jug.ps.isEmitting);
		Assert.Equal(310f, pivot.eulerAngles.z, 3);
		// At a stage every half second, 1.05 s moves two stages: the glass reaches Coffee 2 and
		// the jug drops from 3 to 1.
		Run(1.05f);
		MoveTo(At(17f, 4f));
		Release();
		Assert.Equal("Coffee 2", FoodLook(glass));
		Assert.Equal(1, jug.liquidState);

		// Over the mug it pours once.
		Tap(mug);
		Run(0.5f);
		Hold(jug, P(mugTop));
		Assert.Equal(mugTop.GetComponent<OverriderSortOrder>().sortingOrder, jug.ps.GetComponent<Renderer>().sortingOrder);
		Run(1.05f);
		Release();
		// Over the mug the jug pours once: the mug reaches state 1 with the jug's spill art, and
		// the jug is left at 0.
		Assert.Equal(1, Fe(mug).currentState);
		Assert.Equal("Spill", mug.broken_liquid.sprite.name);
		Assert.Equal(0, jug.liquidState);
	}

	[Fact]
	public void FridgeDoorAndCoffeeWorkWithoutTheirSounds()
	{
		PC doorPc = Button("FridgeDoor", At(26f, 10f));
		Animator doorAnim = Add<Animator>(doorPc);
		DoorOpenedSortorder door = Add<DoorOpenedSortorder>(doorPc);
		door.AnimatinName1 = "Open";
		door.AnimatinName2 = "Close";
		door.orderOpened = 30;
		// Only orderOpened is set, and the test checks that the Sprite1 shelf takes 30 when the
		// door opens.
		door.Sprite1 = Sprite(doorPc, "Shelf");
		door.iceWaterContainer = Slot("IceWater", 26f, 5f, TagName.FridgeIceWater);
		Transform machine = Child(Room, "Machine", 14f, 6f);
		// The Button overload here also parents the maker under the machine.
		PC makerPc = Button("Maker", At(14f, 8f), 1f, 1f, machine);
		CoffeeMaker maker = Add<CoffeeMaker>(makerPc);
		maker.ps = Particles(machine, "Brew");
		Container socket = Station.Slot("Socket", machine, Vector3.zero, TagName.CoffeeMachineSocket);
		PC jugPc = Prop("Jug", 17f, 4f, TagName.CoffeeMachineSocket);
		Hover(jugPc, TagName.GlassWithDrinks);
		CoffeeGlass jug = Add<CoffeeGlass>(jugPc);
		Transform pivot = Child(jugPc, "Pivot");
		jug.liquidSprite = Sprite(pivot, "Jug 0");
		jug.liquidStates = Arts("Jug", 4);
		jug.liquidSprites = Arts("Coffee", 4);
		jug.ps = Particles(pivot, "Pour");
		// No sounds or spill art are set on the maker or jug. Brewing and pouring must still work
		// with those fields null.
		jug.particleSystem = maker;
		Glass glass = MakeGlass("Glass", 21f, 4f);
		Run(0.1f);

		Tap(doorPc);
		Assert.Equal("Open", doorAnim.CurrentState);
		Assert.Equal(30, door.Sprite1.sortingOrder);
		Tap(doorPc);
		Assert.Equal("Close", doorAnim.CurrentState);
		Drop(jug, P(socket));
		Tap(makerPc);
		Run(3.1f);
		Assert.Equal("Jug 3", jug.liquidSprite.sprite.name);
		Tap(glass);
		Run(0.5f);
		Hold(jug, Top(glass));
		Assert.True(jug.ps.isEmitting);
		MoveTo(At(17f, 4f));
		Release();
		// Released away from the glass, the jug stops pouring and its pivot returns to 0 degrees.
		Assert.False(jug.ps.isEmitting);
		Assert.Equal(0f, pivot.eulerAngles.z);
	}
}
