// J13: plates, glasses, mugs and soda cans break when dropped from high.
using UnityEngine;
using Xunit;
using Zalmera;

public class J13BreakingTests : PropTest
{
	public J13BreakingTests() : base(Scene.Type.RestRoom) { }

	[Fact]
	public void DroppedFromHighTheyShatterFadeAndGo()
	{
		PickController platePc = Prop("Plate", 13f, 3.5f);
		PlateShatter plate = Add<PlateShatter>(platePc);
		plate.plateContainer = Station.Slot("OnPlate", platePc.transform, Vector3.zero, TagName.Plate);
		plate.plateContainer.dropPoint = new Vector2(0f, 1.05f);
		plate.notBroken = Station.Child(platePc.transform, "Whole", Vector3.zero).gameObject;
		plate.broken = Spr(platePc, "Shards", false).gameObject;
		plate.sound1 = Fx("Plate break");
		PickController cake = Prop("Cake", 20f, 3.5f, TagName.Plate);
		Glass glass = MakeGlass("Glass", 16f, 3.5f);
		PickController mugPc = Prop("Mug", 19f, 3.5f);
		CoffeeCup mug = Add<CoffeeCup>(mugPc);
		mug.pouringContainer = Station.Child(mugPc.transform, "Pouring", Vector3.zero).gameObject;
		mug.notBroken = Station.Child(mugPc.transform, "Whole", Vector3.zero).gameObject;
		mug.broken = Spr(mugPc, "Mug shards", false).gameObject;
		mug.broken_liquid = Spr(mug.broken.transform, "Mug spill");
		mug.sound1 = Fx("Mug break");
		Add<FoodElement>(mugPc).countDown = true;
		PickController can = Prop("Soda", 25f, 3.5f);
		Hover(can, TagName.CharMouth);
		Spr(can, "Soda body");
		Spr(can, "Soda top");
		Add<SoftDrinkCap>(can).shattered = Station.Art("Soda burst");
		Add<SoftDrinksShatter>(can);
		CharController mom = S.Character("Mom", At(22f, 5.5f), CharController.CharacterType.MOM);
		EngineHost.Step(5);
		Drag(cake, plate.plateContainer);
		Assert.Same(plate.plateContainer.transform, cake.transform.parent);

		// A can held at the mouth shows no top.
		Grab(can, mom.Mouth.container.transform.position);
		Assert.False(can.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled);
		MoveTo(At(25f, 4f));
		Assert.True(can.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled);
		Let();

		// From low nothing breaks.
		Drag(glass, At(16f, 6f));
		EngineHost.Run(1f);
		Assert.True(glass.notBroken.activeSelf);
		Assert.False(glass.GetComponent<PickController>().disableMove);

		PickController[] all = { platePc, glass.GetComponent<PickController>(), mugPc, can };
		foreach (PickController pc in all)
			Drag(pc, new Vector3(pc.transform.position.x, At(0f, 11.5f).y, 0f));
		EngineHost.Run(1f);
		Assert.True(plate.broken.activeSelf && !plate.notBroken.activeSelf);
		Assert.True(glass.broken.activeSelf && !glass.notBroken.activeSelf);
		Assert.True(mug.broken.activeSelf && !mug.notBroken.activeSelf);
		Assert.Equal("Soda burst", can.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(can.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled);
		Assert.True(Played("Plate break") && Played("Glass break") && Played("Mug break"));
		// The plate drops what it carried.
		Assert.Null(cake.GetComponentInParent<PlateShatter>());
		Assert.True(cake.transform.position.y < 4f);
		foreach (PickController pc in all)
		{
			Assert.True(pc.disableMove);
			Assert.False(pc.GetComponent<BoxCollider2D>().enabled);
		}
		EngineHost.Run(2.5f);
		Assert.True(plate.broken.GetComponent<SpriteRenderer>().color.a < 1f);
		EngineHost.Run(2f);
		foreach (PickController pc in all)
			Assert.False(pc);
		Assert.True(cake);
		Clean();
	}
}
