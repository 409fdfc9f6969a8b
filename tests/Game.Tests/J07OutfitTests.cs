// J07: outfits and shoes.
using UnityEngine;
using Xunit;
using Zalmera;

public class J07OutfitTests : GameTest
{
	const Scene.Type R = Scene.Type.RestRoom;
	Station s;
	CharController mom;

	void Build()
	{
		s = Station.Build(R);
		Kit.Sounds(s, "put on clothes - generic op1", "drop hanger with outfit on floor op3", "drop clothes - generic");
		mom = Kit.Person(s, "Mom", s.At(R, 16f, 6f), CharController.CharacterType.MOM);
		mom.GetComponent<PickController>().targetContainers.Add(new PickController.TargetContainer { tagName = TagName.SittingArea });
	}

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
		Container chair = Station.Slot("Chair", s.Rooms[R], new Vector3(22f, 5f, 0f), TagName.SittingArea, 2f);
		ClothSetup dress = Kit.Outfit(s, "Dress", s.At(R, 19f, 5f), TagName.CharOutfit, CharController.CharacterType.MOM, CharController.CharacterType.DAD);
		dress.momMultiply = 0.9f;
		ClothSetup shirt = Kit.Outfit(s, "Shirt", s.At(R, 21f, 5f), TagName.CharOutfit, CharController.CharacterType.BOY);
		ClothSetup suit = Kit.Outfit(s, "Suit", s.At(R, 23f, 5f), TagName.CharOutfit, CharController.CharacterType.MOM);
		SnapToSupport snap = suit.gameObject.AddComponent<SnapToSupport>();
		snap.supports.Add(Station.Child(s.Rooms[R], "Hook", new Vector3(26f, 10f, 0f)));
		EngineHost.Step(2);

		Kit.Hold(s, dress.GetComponent<PickController>(), s.At(R, 19f, 9f));
		Assert.Equal("hanged", Pose(dress));
		EngineHost.Release();
		EngineHost.Run(1f);
		Assert.Equal("folded", Pose(dress));
		Assert.Contains("drop clothes - generic", Kit.Played());

		Kit.Drop(s, dress.GetComponent<PickController>(), mom.Outfit.container);
		Assert.Equal("standing", Pose(dress));
		Assert.Equal(new Vector3(0.9f, 0.9f, 1f), dress.transform.localScale);
		Assert.Contains("put on clothes - generic op1", Kit.Played());
		Kit.Drop(s, mom.GetComponent<PickController>(), chair);
		Assert.Equal("sitting", Pose(dress));

		// A boy's shirt does not fit her: it falls folded to her seat.
		Kit.Drop(s, shirt.GetComponent<PickController>(), mom.Outfit.container);
		EngineHost.Run(1f);
		Assert.Equal("folded", Pose(shirt));
		Assert.Null(shirt.GetComponentInParent<CharController>());
		Assert.Equal(chair.transform.position.y, shirt.transform.position.y, 3);

		Kit.Drop(s, suit.GetComponent<PickController>(), s.At(R, 26.3f, 10f));
		EngineHost.Run(1f);
		Assert.Equal("hanged", Pose(suit));
		Assert.Equal(s.At(R, 26f, 10f), suit.transform.position - new Vector3(0f, 0f, suit.transform.position.z));

		// Her own suit takes the place of the dress, which falls off to her seat.
		Kit.Drop(s, suit.GetComponent<PickController>(), mom.Outfit.container);
		EngineHost.Run(1f);
		Assert.Equal("sitting", Pose(suit));
		Assert.Equal("folded", Pose(dress));
		Assert.Null(dress.GetComponentInParent<CharController>());
		Assert.Equal(chair.transform.position.y, dress.transform.position.y, 3);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ShoesSplitOnTheFeetSitWithTheWearerAndPairUpWhenTakenOff()
	{
		Build();
		Feet feet = mom.Feet.container.GetComponent<Feet>();
		feet.standingRightHeelPointX = 0.2f;
		feet.sittingRightHeelPoint = new Vector2(0.25f, 0.1f);
		Container chair = Station.Slot("Chair", s.Rooms[R], new Vector3(22f, 5f, 0f), TagName.SittingArea, 2f);
		AutShoeItem shoes = Pair("Shoes", s.At(R, 20f, 5f));
		AutShoeItem other = Pair("Other shoes", s.At(R, 30f, 5f));
		PickController pc = shoes.GetComponent<PickController>();
		Shoe worn = shoes.GetComponent<Shoe>();
		EngineHost.Step(2);
		PolygonCollider2D body = mom.GetComponent<PolygonCollider2D>();

		Kit.Drop(s, pc, mom.Feet.container);
		Assert.Same(mom.Feet.container.transform, shoes.transform.parent);
		Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), shoes.transform.localScale);
		Assert.Equal(new Vector3(0.2f, 0f, 0f), shoes.rightShoe.localPosition);
		Assert.Equal(new Vector3(-0.2f, 0f, 0f), shoes.leftShoe.localPosition);
		Assert.Equal(-1f, shoes.leftShoe.localScale.x);
		Assert.True(worn.leftShoeOn.enabled && !worn.shoesOff.enabled);
		Assert.Equal(pc.PolyColliderObj.bounds.min.y, body.bounds.min.y, 3);

		Kit.Drop(s, mom.GetComponent<PickController>(), chair);
		Assert.Equal(new Vector3(0.25f, 0.1f, 0f), shoes.rightShoe.localPosition);
		Assert.Equal(9f, shoes.rightShoe.localEulerAngles.z, 3);
		Assert.Equal(-9f, shoes.leftShoe.localEulerAngles.z - 360f, 3);

		// Worn by one who is not a dummy, shoes are swapped, not lifted.
		Kit.Drop(s, other.GetComponent<PickController>(), mom.Feet.container);
		Assert.Same(other.transform, mom.Feet.container.transform.GetChild(0));
		Assert.NotSame(mom.Feet.container.transform, shoes.transform.parent);
		Assert.Equal(new Vector3(0.4f, 0.1f, 0f), shoes.rightShoe.localPosition);
		Assert.Equal(Vector3.one, shoes.leftShoe.localScale);
		Assert.True(worn.shoesOff.enabled && !worn.rightShoeOn.enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	AutShoeItem Pair(string name, Vector3 at)
	{
		AutShoeItem shoes = Kit.Prop<AutShoeItem>(s, name, at, TagName.CharFeet);
		shoes.rightShoe = Kit.Art(shoes.transform, "Right shoe", false).transform;
		shoes.leftShoe = Kit.Art(shoes.transform, "Left shoe", false).transform;
		Shoe worn = shoes.gameObject.AddComponent<Shoe>();
		worn.rightShoeOn = shoes.rightShoe.GetComponent<SpriteRenderer>();
		worn.leftShoeOn = shoes.leftShoe.GetComponent<SpriteRenderer>();
		worn.shoesOff = shoes.GetComponent<PickController>().MainSprite;
		return shoes;
	}

	[Fact]
	public void StandsWithoutAWearerShowTheOutfitStanding()
	{
		s = Station.Build(R);
		Kit.Sounds(s, "drop clothes - generic");
		Container mannequin = Station.Slot("Mannequin", s.Rooms[R], new Vector3(20f, 6f, 0f), TagName.Mannequin, 1.5f);
		Container rack = Station.Slot("Rack", s.Rooms[R], new Vector3(24f, 6f, 0f), TagName.Cabinet, 1.5f);
		foreach (Container c in new[] { mannequin, rack })
		{
			c.gameObject.AddComponent<OverriderSortOrder>();
			c.gameObject.AddComponent<Clothing>();
		}
		ClothSetup romper = Kit.Outfit(s, "Romper", s.At(R, 16f, 5f), TagName.Mannequin, CharController.CharacterType.BABAYGIRL);
		romper.Baby.standing = Station.Art("Baby standing");
		romper.Baby.standingPos = new Vector3(0f, 0.4f, 0f);
		romper.Baby.sittingPos = new Vector3(0f, -0.3f, 0f);
		ClothSetup coat = Kit.Outfit(s, "Coat", s.At(R, 18f, 5f), TagName.Cabinet, CharController.CharacterType.DAD);
		ClothSetup jacket = Kit.Outfit(s, "Jacket", s.At(R, 26f, 5f), TagName.Cabinet, CharController.CharacterType.DAD);
		rack.AcceptMultipleObj = true;
		EngineHost.Step(2);

		// The mannequin wears it at baby size, standing, and it can still be taken off.
		Kit.Drop(s, romper.GetComponent<PickController>(), mannequin);
		Assert.Equal("standing", Pose(romper));
		Assert.Equal("Baby standing", romper.standingObject.renderer.sprite.name);
		Assert.Equal(new Vector3(0f, 0.4f, 0f), romper.standingObject.obj.transform.localPosition);
		Assert.True(romper.GetComponent<BoxCollider2D>().enabled);
		Kit.Drop(s, coat.GetComponent<PickController>(), rack);
		Assert.Equal("standing", Pose(coat));
		Kit.Drop(s, jacket.GetComponent<PickController>(), rack);
		Assert.Equal("folded", Pose(coat));
		Assert.Empty(EngineHost.Exceptions);
	}
}
