// J12: eating at a character's mouth, and wiping the mouth clean.
using UnityEngine;
using Xunit;
using Zalmera;
using PC = Zalmera.PickController;

public class J12EatingTests : Kit
{
	/// <summary>
	/// xUnit builds a new instance of the class for each test, so every test gets its own Dad and
	/// smear.
	/// </summary>
	readonly CharController dad;
	/// <summary>
	/// The cake smear on Dad's face. The tests read its IsOn flag to tell whether his mouth is
	/// dirty.
	/// </summary>
	readonly CakeSmut smut;

	public J12EatingTests() : base(Scene.Type.RestRoom)
	{
		dad = s.Character("Dad", At(24f, 4.7f), CharController.CharacterType.DAD);
		// The smear is made a child of Dad, so it follows him. Its Smear sprite is created with
		// false, and the first test expects that renderer enabled only after a bite.
		smut = Add<CakeSmut>(Child(dad, "CakeSmut", 0f, 1f));
		Sprite(smut, "Smear", false);
	}

	/// <summary>
	/// The world point of Dad's mouth container. Food and wipes are swept through this point.
	/// </summary>
	Vector3 Mouth { get { return P(dad.Mouth.container); } }

	/// <summary>
	/// Builds an edible prop. It accepts the given target tags, hovers over CharMouth, and gets a
	/// FoodElement with one art per stage named after it. After a first bite, the look reads "Cake
	/// 1".
	/// </summary>
	PC Food(string name, float x, float y, int stages, params TagName[] targets)
	{
		PC pc = Prop(name, x, y, targets);
		Hover(pc, TagName.CharMouth);
		Add<FoodElement>(pc).foodStates = Arts(name, stages);
		return pc;
	}

	[Fact]
	public void CakeSmearsTheMouthAndANapkinOrTissueWipesIt()
	{
		// The plate slot is tagged Plate, which is the cake's only target tag, so the cake can be
		// dropped and returned there.
		Container plate = Slot("Plate", 14f, 4f, TagName.Plate);
		PC cake = Food("Cake", 18f, 4f, 4, TagName.Plate);
		Add<Cake>(cake);
		PC napkinPc = Prop("Napkin", 12f, 4f, TagName.CharMouth);
		Napkin napkin = Add<Napkin>(napkinPc);
		napkin.inHand = Station.Art("Held");
		napkin.used = Station.Art("Napkin used");
		napkin.sound1 = Sound("Wipe");
		PC tissue = Prop("Tissue", 20f, 4f, TagName.CharMouth);
		Add<Tissue>(tissue).used = Station.Art("Tissue used");
		Run(0.1f);

		// On the plate, the cake settles at a small fixed offset with a 345-degree tilt. The angle
		// is compared to three decimal places.
		Drop(cake, P(plate));
		Assert.Equal(new Vector3(-0.02f, 0.36f, 0f), cake.transform.localPosition);
		Assert.Equal(345f, cake.transform.localEulerAngles.z, 3);
		// One pass through the mouth ending on the plate takes one bite. The look moves to stage
		// 1, and the smear turns on with its sprite shown.
		Sweep(cake, Mouth, P(plate));
		Assert.Equal("Cake 1", Look(cake));
		Assert.True(smut.IsOn && smut.GetComponentInChildren<SpriteRenderer>().enabled);

		// The napkin pass clears the smear, swaps the napkin to its used art and plays its Wipe
		// sound.
		Sweep(napkinPc, Mouth, At(16f, 4f));
		Assert.False(smut.IsOn);
		Assert.Equal("Napkin used", Look(napkinPc));
		Assert.True(Played("Wipe") > 0);

		// A second bite smears the mouth again, so the tissue can show that it clears it the same
		// way.
		Sweep(cake, Mouth, P(plate));
		Assert.True(smut.IsOn);
		Sweep(tissue, Mouth, At(20f, 4f));
		Assert.False(smut.IsOn);
		Assert.Equal("Tissue used", Look(tissue));
	}

	[Fact]
	public void ChipsAndNapkinWorkWithoutTheirSounds()
	{
		PC bag = Prop("Bag", 14f, 3.5f);
		Add<ChipsOpener>(bag).openedSprite = Station.Art("Bag open");
		// The spawner child is inactive and has no spawns set. This test only needs the bag to
		// open.
		Add<ObjectSpawner>(Child(bag, "Spawner")).gameObject.SetActive(false);
		// This cake has no target tags, so the sweep ends back at its own starting point instead
		// of a plate.
		PC cake = Food("Cake", 18f, 4f, 4);
		Add<Cake>(cake);
		PC napkin = Prop("Napkin", 12f, 4f, TagName.CharMouth);
		Add<Napkin>(napkin).used = Station.Art("Napkin used");
		Run(0.1f);

		// Neither the opener nor the napkin has sound1 assigned. The bag must still open, and the
		// bite and wipe must still run.
		Tap(bag);
		Assert.Equal("Bag open", Look(bag));
		Sweep(cake, Mouth, At(18f, 4f));
		Sweep(napkin, Mouth, At(16f, 4f));
		Assert.False(smut.IsOn);
		Assert.Equal("Napkin used", Look(napkin));
	}

	[Fact]
	public void ChipsBagHandsOutChipsThatAreEatenUp()
	{
		PC bag = Prop("Bag", 14f, 3.5f);
		ChipsOpener opener = Add<ChipsOpener>(bag);
		opener.openedSprite = Station.Art("Bag open");
		opener.trashSprite = Station.Art("Bag empty");
		opener.sound1 = Sound("Rip");
		Transform spawnerGo = Child(bag, "Spawner");
		spawnerGo.gameObject.SetActive(false);
		ObjectSpawner spawner = Add<ObjectSpawner>(spawnerGo);
		// Two spawns: the first tap opens the bag, the second and third taps each hand out a chip,
		// and the third also empties the bag.
		spawner.nrOfSpawns = 2;
		spawner.spawnPoint = Child(Room, "Out", 17f, 6f);
		GameObject chip = Asset("Chip");
		// The chip template is set up like any pickable prop: on L_PICK, with no pickup offset,
		// hovering the mouth, and with a single food stage.
		chip.layer = LayerMask.NameToLayer("L_PICK");
		Add<SpriteRenderer>(chip.transform).sprite = Station.Art("Chip");
		PC chipPc = Add<PC>(chip.transform);
		chipPc.pickupOffset = 0f;
		Hover(chipPc, TagName.CharMouth);
		Add<FoodElement>(chipPc).foodStates = Arts("Chip", 1);
		spawner.objectToSpawn = chip;
		Run(0.1f);

		Tap(bag);
		Assert.Equal("Bag open", Look(bag));
		Assert.True(Played("Rip") > 0);
		// Opening alone spawns nothing. "Chip(Clone)" is the name Unity gives an instantiated copy
		// of the "Chip" object.
		Assert.Null(GameObject.Find("Chip(Clone)"));
		Tap(bag);
		// The new chip appears exactly at the spawn point's position.
		Assert.Equal(P(spawner.spawnPoint), GameObject.Find("Chip(Clone)").transform.position);
		Tap(bag);
		Assert.Equal("Bag empty", Look(bag));
		Tap(bag);
		// The bag carries no FoodElement, so the two found are the two chips. The fourth tap on
		// the empty bag added none.
		Assert.Equal(2, Object.FindObjectsOfType<FoodElement>().Length);

		// A one-stage food goes in one bite, also while it is still held.
		Sweep(GameObject.Find("Chip(Clone)").transform, Mouth, At(17f, 4f));
		Assert.Single(Object.FindObjectsOfType<FoodElement>());
	}

	[Fact]
	public void SandwichAndTomatoRefitAsTheyAreEaten()
	{
		Container plate = Slot("Plate", 14f, 4f, TagName.Plate);
		Container shelf = Slot("FridgeShelf", 20f, 8f, TagName.FridgeShelf);
		PC sandwich = Food("Sandwich", 14f, 4f, 3, TagName.Plate);
		sandwich.transform.SetParent(plate.transform, true);
		Add<SandwichGoOnPlate>(sandwich);
		// The sandwich's fix uses stance-change mode 1, with a polygon y offset of -0.2 and a
		// fixed box size.
		PolygonColliderFixConsumed fix = Add<PolygonColliderFixConsumed>(sandwich);
		fix.onStancePolyChange = 1;
		fix.polyYOffset = -0.2f;
		fix.boxCollSize = new Vector2(0.5f, 0.4f);
		// A tomato is eaten down to its last piece, which stays: its stages count down.
		PC tomato = Food("Tomato", 18f, 4f, 4, TagName.FridgeShelf);
		Fe(tomato).countDown = true;
		Fe(tomato).currentState = 3;
		fix = Add<PolygonColliderFixConsumed>(tomato);
		fix.isTomato = true;
		fix.boxCollSize = new Vector2(0.3f, 0.3f);
		Run(0.1f);
		// After startup, the sandwich sits 0.5 above the plate slot's origin.
		Assert.Equal(new Vector3(0f, 0.5f, 0f), sandwich.transform.localPosition);

		Sweep(sandwich, Mouth, P(plate));
		// After a bite, the sandwich goes back to the plate, with the polygon offset and box size
		// as configured.
		Assert.Same(plate.transform, sandwich.transform.parent);
		Assert.Equal(-0.2f, sandwich.GetComponent<PolygonCollider2D>().offset.y);
		Assert.Equal(new Vector2(0.5f, 0.4f), Coll(sandwich).size);

		// Expected polygon y offsets after four bites. From stage 3, the tomato steps to 2, 1 and
		// 0, and then stays at 0, so the last two values match.
		float[] offsets = { -0.31f, -0.21f, -0.17f, -0.17f };
		foreach (float offset in offsets)
		{
			Sweep(tomato, Mouth, At(16f, 4f));
			Assert.Equal(offset, tomato.GetComponent<PolygonCollider2D>().offset.y);
		}
		Assert.Equal(0, Fe(tomato).currentState);
		Assert.Equal(new Vector2(0.3f, 0.3f), Coll(tomato).size);
		Drop(tomato, P(shelf));
		// The last tomato piece dropped on the fridge shelf sits 0.12 above the shelf slot.
		Assert.Equal(0.12f, tomato.transform.localPosition.y);
	}
}
