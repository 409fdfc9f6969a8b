// J13: plates, glasses, mugs and soda cans break when dropped from high.
using UnityEngine;
using Xunit;
using Zalmera;
using PC = Zalmera.PickController;

public class J13BreakingTests : Kit
{
	public J13BreakingTests() : base(Scene.Type.RestRoom) { }

	/// <summary>
	/// Builds a breakable mug with its pouring child, its whole child and a hidden shards sprite,
	/// plus a FoodElement. The caller sets sound1, so "quiet" has none.
	/// </summary>
	CoffeeCup Mug(string name, float x)
	{
		PC pc = Prop(name, x, 3.5f);
		CoffeeCup mug = Add<CoffeeCup>(pc);
		mug.pouringContainer = Child(pc, "Pouring").gameObject;
		mug.notBroken = Child(pc, "Whole").gameObject;
		mug.broken = Sprite(pc, "Mug shards", false).gameObject;
		Add<FoodElement>(pc);
		return mug;
	}

	[Fact]
	public void DroppedFromHighTheyShatterFadeAndGo()
	{
		PC platePc = Prop("Plate", 13f, 3.5f);
		PlateShatter plate = Add<PlateShatter>(platePc);
		// The plate carries its own Plate-tagged slot with a drop point 1.05 above it, so the cake
		// can ride on the plate.
		plate.plateContainer = Station.Slot("OnPlate", platePc.transform, Vector3.zero, TagName.Plate);
		plate.plateContainer.dropPoint = new Vector2(0f, 1.05f);
		plate.notBroken = Child(platePc, "Whole").gameObject;
		plate.broken = Sprite(platePc, "Shards", false).gameObject;
		plate.sound1 = Sound("Plate break");
		PC cake = Prop("Cake", 20f, 3.5f, TagName.Plate);
		Glass glass = MakeGlass("Glass", 16f, 3.5f);
		CoffeeCup mug = Mug("Mug", 19f);
		mug.sound1 = Sound("Mug break");
		CoffeeCup quiet = Mug("Mug without sound", 28f);
		PC can = Prop("Soda", 25f, 3.5f);
		Hover(can, TagName.CharMouth);
		Sprite(can, "Body");
		SpriteRenderer top = Sprite(can, "Top");
		Add<SoftDrinkCap>(can).shattered = Station.Art("Burst");
		Add<SoftDrinksShatter>(can);
		// Mom supplies the mouth that the can hovers over.
		CharController mom = s.Character("Mom", At(22f, 5.5f), CharController.CharacterType.MOM);
		Run(0.1f);
		Drop(cake, P(plate.plateContainer));
		Assert.Same(plate.plateContainer.transform, cake.transform.parent);

		// A can held at the mouth shows no top.
		Hold(can, P(mom.Mouth.container));
		Assert.False(top.enabled);
		MoveTo(At(25f, 4f));
		Assert.True(top.enabled);
		Release();
		// From low nothing breaks.
		Drop(glass, At(16f, 6f));
		Run(1f);
		Assert.True(glass.notBroken.activeSelf);

		// All five objects are dropped from y 11.5 at their own x, and all of them break. The mug
		// without a sound shatters as well.
		PC[] all = { quiet.GetComponent<PC>(), platePc, glass.GetComponent<PC>(), mug.GetComponent<PC>(), can };
		foreach (PC pc in all)
			Drop(pc, new Vector3(P(pc).x, 11.5f, 0f));
		Run(1f);
		Assert.True(plate.broken.activeSelf && glass.broken.activeSelf && mug.broken.activeSelf && quiet.broken.activeSelf);
		Assert.False(plate.notBroken.activeSelf || glass.notBroken.activeSelf || mug.notBroken.activeSelf || top.enabled);
		Assert.Equal("Burst", can.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
		// Only three break sounds are checked, because the quiet mug has no sound to play.
		Assert.True(Played("Plate break") > 0 && Played("Glass break") > 0 && Played("Mug break") > 0);
		// The plate drops what it carried.
		Assert.Null(cake.GetComponentInParent<PlateShatter>());
		Assert.Equal("Floor", cake.transform.parent.name);
		// Every broken object is locked in place, and its collider is switched off.
		foreach (PC pc in all)
			Assert.True(pc.disableMove && !Coll(pc).enabled);
		// After 2.5 seconds the plate shards are partly transparent. After 2 more seconds every
		// broken object is destroyed, which Unity's bool test on an Object reports as false, while
		// the cake survives on the floor.
		Run(2.5f);
		Assert.True(plate.broken.GetComponent<SpriteRenderer>().color.a < 1f);
		Run(2f);
		foreach (PC pc in all)
			Assert.False(pc);
		Assert.True(cake);
	}
}
