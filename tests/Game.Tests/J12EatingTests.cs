// J12: eating at a character's mouth, and wiping the mouth clean.
using UnityEngine;
using Xunit;
using Zalmera;

public class J12EatingTests : PropTest
{
	public J12EatingTests() : base(Scene.Type.RestRoom) { }

	CharController dad;
	Vector3 Mouth { get { return dad.Mouth.container.transform.position; } }

	PickController Food(string name, float x, float y, int stages, params TagName[] targets)
	{
		PickController pc = Prop(name, x, y, targets);
		Hover(pc, TagName.CharMouth);
		FoodElement fe = Add<FoodElement>(pc);
		for (int i = 0; i < stages; i++) fe.foodStates.Add(Station.Art(name + " " + i));
		return pc;
	}

	void Dad()
	{
		dad = S.Character("Dad", At(24f, 4.7f), CharController.CharacterType.DAD);
		Spr(Add<CakeSmut>(Station.Child(dad.transform, "CakeSmut", new Vector3(0f, 1f, 0f))), "Smear", false);
	}

	[Fact]
	public void CakeSmearsTheMouthAndANapkinOrTissueWipesIt()
	{
		Dad();
		CakeSmut smut = dad.GetComponentInChildren<CakeSmut>();
		Container plate = Box("Plate", 14f, 4f, TagName.Plate);
		PickController cake = Food("Cake", 18f, 4f, 4, TagName.Plate);
		Add<Cake>(cake);
		PickController napkinPc = Prop("Napkin", 12f, 4f, TagName.CharMouth);
		Napkin napkin = Add<Napkin>(napkinPc);
		napkin.inHand = Station.Art("Napkin held");
		napkin.used = Station.Art("Napkin used");
		napkin.sound1 = Fx("Wipe");
		PickController tissuePc = Prop("Tissue", 20f, 4f, TagName.CharMouth);
		Add<Tissue>(tissuePc).used = Station.Art("Tissue used");
		EngineHost.Step(5);

		Drag(cake, plate);
		Assert.Equal(new Vector3(-0.02f, 0.36f, 0f), cake.transform.localPosition);
		Assert.Equal(345f, cake.transform.localEulerAngles.z, 3);
		Sweep(cake, Mouth, plate.transform.position);
		Assert.Equal(1, cake.GetComponent<FoodElement>().currentState);
		Assert.Equal("Cake 1", cake.MainSprite.sprite.name);
		Assert.True(smut.IsOn);
		Assert.True(smut.GetComponentInChildren<SpriteRenderer>().enabled);

		Grab(napkinPc, At(16f, 8f));
		Assert.Equal("Napkin held", napkinPc.MainSprite.sprite.name);
		MoveTo(Mouth);
		MoveTo(At(16f, 4f));
		Let();
		Assert.False(smut.IsOn);
		Assert.Equal("Napkin used", napkinPc.MainSprite.sprite.name);
		Assert.True(Played("Wipe"));

		Sweep(cake, Mouth, plate.transform.position);
		Assert.True(smut.IsOn);
		Sweep(tissuePc, Mouth, At(20f, 4f));
		Assert.False(smut.IsOn);
		Assert.Equal("Tissue used", tissuePc.MainSprite.sprite.name);
		Clean();
	}

	[Fact]
	public void ChipsBagHandsOutChipsThatAreEatenUp()
	{
		Dad();
		PickController bag = Prop("Chips bag", 14f, 3.5f);
		ChipsOpener opener = Add<ChipsOpener>(bag);
		opener.openedSprite = Station.Art("Chips open");
		opener.trashSprite = Station.Art("Chips empty");
		opener.sound1 = Fx("Bag rip");
		Transform spawnerGo = Station.Child(bag.transform, "Spawner", Vector3.zero);
		spawnerGo.gameObject.SetActive(false);
		ObjectSpawner spawner = Add<ObjectSpawner>(spawnerGo);
		spawner.nrOfSpawns = 2;
		spawner.spawnPoint = Station.Child(Room, "ChipsOut", new Vector3(17f, 6f, 0f));
		GameObject chip = Asset("Chip");
		chip.layer = LayerMask.NameToLayer("L_PICK");
		chip.AddComponent<SpriteRenderer>().sprite = Station.Art("Chip");
		PickController chipPc = chip.AddComponent<PickController>();
		chipPc.MainSprite = chip.GetComponent<SpriteRenderer>();
		chipPc.pickupOffset = 0f;
		Hover(chipPc, TagName.CharMouth);
		chip.AddComponent<FoodElement>().foodStates.Add(Station.Art("Chip"));
		spawner.objectToSpawn = chip;
		EngineHost.Step(5);

		Tap(bag);
		Assert.Equal("Chips open", bag.MainSprite.sprite.name);
		Assert.True(Played("Bag rip"));
		Assert.Null(GameObject.Find("Chip(Clone)"));
		Tap(bag);
		PickController first = GameObject.Find("Chip(Clone)").GetComponent<PickController>();
		Assert.Equal(spawner.spawnPoint.position, first.transform.position);
		Assert.Equal("Chips open", bag.MainSprite.sprite.name);
		Tap(bag);
		Assert.Equal("Chips empty", bag.MainSprite.sprite.name);
		Tap(bag);
		Assert.Equal(2, Object.FindObjectsOfType<FoodElement>().Length);

		// A one-stage food goes in one bite, also while it is still held.
		Sweep(first, Mouth, At(17f, 4f));
		Assert.Equal(1, Object.FindObjectsOfType<FoodElement>().Length);
		Clean();
	}

	[Fact]
	public void SandwichTomatoAndChocolateRefitAsTheyAreEaten()
	{
		Dad();
		Container plate = Box("Plate", 14f, 4f, TagName.Plate);
		Container shelf = Box("FridgeShelf", 20f, 8f, TagName.FridgeShelf);
		PickController sandwich = Food("Sandwich", 14f, 4f, 3, TagName.Plate);
		sandwich.transform.SetParent(plate.transform, true);
		Add<SandwichGoOnPlate>(sandwich);
		PolygonColliderFixConsumed fix = Add<PolygonColliderFixConsumed>(sandwich);
		fix.onStancePolyChange = 1;
		fix.polyYOffset = -0.2f;
		fix.boxCollSize = new Vector2(0.5f, 0.4f);
		// A tomato is eaten down to its last piece, which stays: its stages count down.
		PickController tomato = Food("Tomato", 18f, 4f, 4, TagName.FridgeShelf);
		tomato.GetComponent<FoodElement>().countDown = true;
		tomato.GetComponent<FoodElement>().currentState = 3;
		fix = Add<PolygonColliderFixConsumed>(tomato);
		fix.isTomato = true;
		fix.boxCollSize = new Vector2(0.3f, 0.3f);
		PickController chocolate = Food("Chocolate", 22f, 4f, 2);
		Add<Chocolatte>(chocolate);
		EngineHost.Step(5);
		Assert.Equal(new Vector3(0f, 0.5f, 0f), sandwich.transform.localPosition);

		Sweep(sandwich, Mouth, plate.transform.position);
		Assert.Same(plate.transform, sandwich.transform.parent);
		Assert.Equal(-0.2f, sandwich.GetComponent<PolygonCollider2D>().offset.y);
		Assert.Equal(new Vector2(0.5f, 0.4f), sandwich.GetComponent<BoxCollider2D>().size);

		float[] offsets = { -0.31f, -0.21f, -0.17f };
		for (int i = 0; i < 3; i++)
		{
			Sweep(tomato, Mouth, At(16f, 4f));
			Assert.Equal(offsets[i], tomato.GetComponent<PolygonCollider2D>().offset.y);
		}
		Sweep(tomato, Mouth, At(16f, 4f));
		Assert.Equal(0, tomato.GetComponent<FoodElement>().currentState);
		Assert.Equal(new Vector2(0.3f, 0.3f), tomato.GetComponent<BoxCollider2D>().size);
		Drag(tomato, shelf);
		Assert.Equal(0.12f, tomato.transform.localPosition.y);

		Sweep(chocolate, Mouth, At(22f, 4f));
		Assert.Equal("Chocolate 1", chocolate.MainSprite.sprite.name);
		Sweep(chocolate, Mouth, At(22f, 4f));
		Assert.False(chocolate);
		Clean();
	}
}
