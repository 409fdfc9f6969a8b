// J07: outfits and shoes.
using UnityEngine;
using Xunit;
using Zalmera;

/// <summary>
/// Rest room tests that put outfits on a MOM character and on stands, and shoes on feet.
/// </summary>
public class J07OutfitTests : Kit
{
	const Scene.Type R = Scene.Type.RestRoom;
	CharController mom;

	void Build()
	{
		Build(R);
		// The tests later count plays of the first and the third of these clip names.
		Sound("put on clothes - generic op1");
		Sound("drop hanger with outfit on floor op3");
		Sound("drop clothes - generic");
		mom = Person("Mom", At(16f, 6f), CharController.CharacterType.MOM);
		mom.Outfit.container.AcceptMultipleObj = true; // a new outfit replaces the worn one
		Add<OverriderSortOrder>(mom.Outfit.container);
		// The Clothing component is added to Mom's outfit container, as it is to each stand in the
		// last test.
		Add<Clothing>(mom.Outfit.container);
	}

	// An outfit lying folded, with its five poses (their colliders only give sizes).
	ClothSetup Outfit(string name, Vector3 at, TagName target, params CharController.CharacterType[] fits)
	{
		// The item stays inactive while its poses are built; Unity runs Awake on components of an
		// inactive object only when it is activated, so ClothSetup wakes with every pose assigned.
		PickController pc = s.Item(name, at, target);
		pc.gameObject.SetActive(false);
		ClothSetup c = Add<ClothSetup>(pc);
		c.compattible_character = fits;
		GameObject[] poses = new GameObject[5];
		// This order decides which pose fills which ClothSetup field below; index 3, folded, is
		// the only pose active at first.
		string[] names = { "standing", "sitting", "sleeping", "folded", "hanged" };
		for (int i = 0; i < 5; i++)
		{
			poses[i] = Sprite(pc, names[i]).gameObject;
			poses[i].AddComponent<BoxCollider2D>().enabled = false;
			poses[i].SetActive(i == 3);
		}
		c.standingObject.obj = poses[0];
		c.sittingObject.obj = poses[1];
		c.sleepingObject.obj = poses[2];
		c.foldedObject.obj = poses[3];
		c.hangedObject.obj = poses[4];
		pc.gameObject.SetActive(true);
		return c;
	}

	/// <summary>
	/// Returns the name of the first active direct child in sibling order, or null when none is
	/// active.
	/// </summary>
	static string Pose(ClothSetup c)
	{
		foreach (Transform t in c.transform)
			if (t.gameObject.activeSelf) return t.name;
		return null;
	}

	[Fact]
	public void OutfitsFitTheWearerFollowHerStanceAndHangOnHooks()
	{
		Build();
		Container chair = Slot("Chair", 22f, 5f, TagName.SittingArea, 2f);
		ClothSetup dress = Outfit("Dress", At(19f, 5f), TagName.CharOutfit, CharController.CharacterType.MOM, CharController.CharacterType.DAD);
		// Worn by Mom, the dress is scaled by this factor, asserted as (0.9, 0.9, 1).
		dress.momMultiply = 0.9f;
		ClothSetup shirt = Outfit("Shirt", At(21f, 5f), TagName.CharOutfit, CharController.CharacterType.BOY);
		ClothSetup suit = Outfit("Suit", At(23f, 5f), TagName.CharOutfit, CharController.CharacterType.MOM);
		SnapToSupport snap = Add<SnapToSupport>(suit);
		snap.supports.Add(Child(Room, "Hook", 26f, 10f));
		Step(2);

		// While held up, the dress shows its hanged pose; once EngineHost.Release lets it go, a
		// second later it is folded and the drop sound has played.
		Hold(dress, At(19f, 9f));
		Assert.Equal("hanged", Pose(dress));
		EngineHost.Release();
		Run(1f);
		Assert.Equal("folded", Pose(dress));
		Assert.True(Played("drop clothes - generic") > 0);

		Drop(dress, P(mom.Outfit.container));
		Assert.Equal("standing", Pose(dress));
		Assert.Equal(new Vector3(0.9f, 0.9f, 1f), dress.transform.localScale);
		Assert.True(Played("put on clothes - generic op1") > 0);
		// Moving Mom to the chair switches the dress she wears to its sitting pose.
		Drop(mom, P(chair));
		Assert.Equal("sitting", Pose(dress));

		// A boy's shirt does not fit her: it falls folded to her seat.
		Drop(shirt, P(mom.Outfit.container));
		Run(1f);
		Assert.Equal("folded", Pose(shirt));
		Assert.Null(shirt.GetComponentInParent<CharController>());
		// The shirt comes to rest at the chair's height.
		Assert.Equal(P(chair).y, P(shirt).y, 3);

		// Dropped 0.3 to the right of the hook, the suit snaps to the hook and hangs there.
		Drop(suit, At(26.3f, 10f));
		Run(1f);
		Assert.Equal("hanged", Pose(suit));
		// Subtracting the suit's own z zeroes it, so only x and y are compared with the hook
		// point.
		Assert.Equal(At(26f, 10f), P(suit) - new Vector3(0f, 0f, P(suit).z));

		// Her own suit takes the place of the dress, which falls off to her seat.
		Drop(suit, P(mom.Outfit.container));
		Run(1f);
		// She is still seated, so the suit she now wears takes its sitting pose.
		Assert.Equal("sitting", Pose(suit));
		Assert.Equal("folded", Pose(dress));
		Assert.Null(dress.GetComponentInParent<CharController>());
		Assert.Equal(P(chair).y, P(dress).y, 3);
	}

	[Fact]
	public void ShoesSplitOnTheFeetSitWithTheWearerAndPairUpWhenTakenOff()
	{
		Build();
		Feet feet = mom.Feet.container.GetComponent<Feet>();
		// Standing, the right shoe sits at x 0.2 and the left is mirrored to -0.2 with an x scale
		// of -1.
		feet.standingRightHeelPointX = 0.2f;
		// Seated, the right shoe moves to (0.25, 0.1) and the pair tilts 9 and -9 (a reading of
		// 351).
		feet.sittingRightHeelPoint = new Vector2(0.25f, 0.1f);
		Container chair = Slot("Chair", 22f, 5f, TagName.SittingArea, 2f);
		AutShoeItem shoes = Pair("Shoes", At(20f, 5f));
		AutShoeItem other = Pair("Other shoes", At(30f, 5f));
		PickController pc = shoes.GetComponent<PickController>();
		Shoe worn = shoes.GetComponent<Shoe>();
		Step(2);
		PolygonCollider2D body = mom.GetComponent<PolygonCollider2D>();

		Drop(pc, P(mom.Feet.container));
		Assert.Same(mom.Feet.container.transform, shoes.transform.parent);
		Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), shoes.transform.localScale);
		Assert.Equal(new Vector3(0.2f, 0f, 0f), shoes.rightShoe.localPosition);
		Assert.Equal(new Vector3(-0.2f, 0f, 0f), shoes.leftShoe.localPosition);
		Assert.Equal(-1f, shoes.leftShoe.localScale.x);
		Assert.True(worn.leftShoeOn.enabled && !worn.shoesOff.enabled);
		// The bottom of the worn shoes lines up with the bottom of her body collider.
		Assert.Equal(pc.PolyColliderObj.bounds.min.y, body.bounds.min.y, 3);

		Drop(mom, P(chair));
		Assert.Equal(new Vector3(0.25f, 0.1f, 0f), shoes.rightShoe.localPosition);
		Assert.Equal(9f, shoes.rightShoe.localEulerAngles.z, 3);
		Assert.Equal(-9f, shoes.leftShoe.localEulerAngles.z - 360f, 3);

		// Worn by one who is not a dummy, shoes are swapped, not lifted.
		Drop(other, P(mom.Feet.container));
		// The new pair becomes the feet's first child; the old pair leaves the feet, comes apart
		// to (0.4, 0.1) with its left shoe unmirrored, and shows its off sprite.
		Assert.Same(other.transform, mom.Feet.container.transform.GetChild(0));
		Assert.NotSame(mom.Feet.container.transform, shoes.transform.parent);
		Assert.Equal(new Vector3(0.4f, 0.1f, 0f), shoes.rightShoe.localPosition);
		Assert.Equal(Vector3.one, shoes.leftShoe.localScale);
		Assert.True(worn.shoesOff.enabled && !worn.rightShoeOn.enabled);

		// A boy sits in his shoes without the grown-ups' custom left tilt and shift.
		CharController boy = Person("Boy", At(14f, 6f), CharController.CharacterType.BOY);
		AutShoeItem kids = Pair("Kid shoes", At(12f, 5f));
		// These left-only custom settings ask for 20 degrees, yet the seated boy's left shoe stays
		// at the origin and is not turned to 20.
		kids.useCustomOnlyOnLeft = true;
		kids.customRotationOnLeft = 20f;
		Step(2);
		Drop(kids, P(boy.Feet.container));
		Drop(boy, P(Slot("Bench", 18f, 5f, TagName.SittingArea, 2f)));
		Assert.Equal(Vector3.zero, kids.leftShoe.localPosition);
		Assert.NotEqual(20f, kids.leftShoe.localEulerAngles.z);
	}

	/// <summary>
	/// Builds a pair of shoes from two child sprites; the Shoe component shows the two worn
	/// renderers or the item's main sprite, and the tests read their enabled state to tell worn
	/// from off.
	/// </summary>
	AutShoeItem Pair(string name, Vector3 at)
	{
		AutShoeItem shoes = Add<AutShoeItem>(s.Item(name, at, TagName.CharFeet));
		shoes.rightShoe = Sprite(shoes, "Right shoe", false).transform;
		shoes.leftShoe = Sprite(shoes, "Left shoe", false).transform;
		Shoe worn = Add<Shoe>(shoes);
		worn.rightShoeOn = shoes.rightShoe.GetComponent<SpriteRenderer>();
		worn.leftShoeOn = shoes.leftShoe.GetComponent<SpriteRenderer>();
		worn.shoesOff = shoes.GetComponent<PickController>().MainSprite;
		return shoes;
	}

	[Fact]
	public void StandsWithoutAWearerShowTheOutfitStanding()
	{
		// This calls the base Build(R) directly, so no Mom is created and mom stays null.
		Build(R);
		Sound("drop clothes - generic");
		Container mannequin = Slot("Mannequin", 20f, 6f, TagName.Mannequin, 1.5f);
		Container rack = Slot("Rack", 24f, 6f, TagName.Cabinet, 1.5f);
		Container wardrobe = Slot("Wardrobe", 30f, 6f, TagName.Cabinet, 1.5f);
		foreach (Container c in new[] { mannequin, rack, wardrobe })
		{
			Add<OverriderSortOrder>(c);
			Add<Clothing>(c);
		}
		ClothSetup romper = Outfit("Romper", At(16f, 5f), TagName.Mannequin, CharController.CharacterType.BABAYGIRL);
		romper.Baby.standing = Station.Art("Baby standing");
		romper.Baby.standingPos = new Vector3(0f, 0.4f, 0f);
		romper.Baby.sittingPos = new Vector3(0f, -0.3f, 0f);
		ClothSetup coat = Outfit("Coat", At(18f, 5f), TagName.Cabinet, CharController.CharacterType.DAD);
		ClothSetup jacket = Outfit("Jacket", At(26f, 5f), TagName.Cabinet, CharController.CharacterType.DAD);
		// The rack accepts more than one item, and a second outfit sends the first back to folded.
		rack.AcceptMultipleObj = true;
		// The wardrobe holds a gown from the start.
		ClothSetup gown = Outfit("Gown", P(wardrobe), TagName.Cabinet, CharController.CharacterType.MOM);
		// The gown is placed in the wardrobe with its world position kept, before any frame runs.
		gown.transform.SetParent(wardrobe.transform, true);
		Step(2);
		Assert.Equal(new Vector2(1.5f, 3f), Coll(gown).size);

		// The mannequin wears it at baby size, standing, and it can still be taken off.
		Drop(romper, P(mannequin));
		// On the mannequin the romper stands with the baby sprite at standingPos, and On(romper)
		// stays true.
		Assert.Equal("standing", Pose(romper));
		Assert.Equal("Baby standing", romper.standingObject.renderer.sprite.name);
		Assert.Equal(new Vector3(0f, 0.4f, 0f), romper.standingObject.obj.transform.localPosition);
		Assert.True(On(romper));
		Drop(coat, P(rack));
		Assert.Equal("standing", Pose(coat));
		Drop(jacket, P(rack));
		Assert.Equal("folded", Pose(coat));
	}
}
