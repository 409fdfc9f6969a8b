// J08: head, face, neck and back items worn by a character.
using UnityEngine;
using Xunit;
using Zalmera;

/// <summary>
/// Each test dresses a MOM character with worn items. The assertions check which container each
/// item is parented to, its pinned local position or scale, its sprite swaps, and which of her
/// slots become locked through DoNotAcceptAnything.
/// </summary>
public class J08HeadItemsTests : Kit
{
	/// <summary>
	/// Scene() sets this field, so every test calls Scene() before it uses mom or MomSlot.
	/// </summary>
	CharController mom;

	void Scene()
	{
		Build(Zalmera.Scene.Type.Garage);
		mom = Person("Mom", At(13f, 6f), CharController.CharacterType.MOM);
	}

	/// <summary>
	/// Transform.Find with a plain name searches only mom's direct children. A wrong name makes
	/// Find return null, and the GetComponent call then throws NullReferenceException. This reaches
	/// slots that have no property on CharController, such as CharMask, Face, OxygenCilinder and
	/// CharAccesory.
	/// </summary>
	Container MomSlot(string name) { return mom.transform.Find(name).GetComponent<Container>(); }

	/// <summary>
	/// Builds binoculars that fit the glasses slot or either hand, with five sprites and a blink
	/// component on the eyes renderer's object.
	/// </summary>
	Binocular Binoculars()
	{
		PickController pc = s.Item("Binocular", At(16f, 4f), TagName.CharGlasses, TagName.CharHandL, TagName.CharHandR);
		Binocular b = Add<Binocular>(pc);
		b.onShelf = Sprite(pc, "Binocular on shelf");
		b.inHand = Sprite(pc, "Binocular in hand");
		b.lenses = Sprite(pc, "Lenses");
		b.eyes = Sprite(pc, "Eyes");
		b.pupils = Sprite(pc, "Pupils");
		// Only onShelf stays visible. That shelf look is the state the tests expect again after
		// the binoculars are knocked off or let go on the floor.
		b.inHand.enabled = b.lenses.enabled = b.eyes.enabled = b.pupils.enabled = false;
		// The blink component gets the eyes renderer, a closed-eyes art and the Blink sound. The
		// first test counts that sound with Played.
		BinocularBlinking blink = Add<BinocularBlinking>(b.eyes);
		blink.eyes = b.eyes;
		blink.closedEyes = Station.Art("Eyes closed");
		blink.sound1 = Sound("Blink");
		return b;
	}

	[Fact]
	public void HelmetMaskTowelCylinderBeltAndSuitDressTheCharacter()
	{
		Scene();
		Binocular bino = Binoculars();
		PickController helm = s.Item("Pilot helmet", At(18f, 4f), TagName.CharHat);
		Add<Helmet>(helm).helmetType = Helmet.HelmType.Pilot;
		PickController mask = s.Item("Oxygen mask", At(19f, 4f), TagName.CharMask);
		Add<OxygenFiremanMask>(mask).sound1 = Sound("Mask on");
		PickController towel = s.Item("Neck towel", At(20f, 4f), TagName.CharNeck);
		Add<NeckTowel>(towel).onNeck = Station.Art("Towel on neck");
		PickController cyl = s.Item("Oxygen cylinder", At(21f, 4f), TagName.OxygenCilinder);
		SpriteRenderer strap = Sprite(cyl, "Strap");
		// The strap starts hidden, and the test later asserts it is enabled once the cylinder is
		// in its slot.
		strap.enabled = false;
		Sprite(cyl, "Cylinder");
		Add<OxygenCilinder>(cyl);
		PickController belt = s.Item("Belt", At(22f, 4f), TagName.CharAccesory);
		Belt b = Add<Belt>(belt);
		b.onWaist = Station.Art("Belt on waist");
		b.sound1 = Sound("Buckle");
		PickController suit = s.Item("Protective suit", At(23f, 4f), TagName.CharOutfit);
		Add<ProtectiveSuit>(suit);
		Step(2);

		// Binoculars on the face show the eyes, which blink within 4-5 s.
		Drop(bino, P(mom.Glasess.container));
		Assert.Same(mom.Glasess.container.transform, bino.transform.parent);
		Assert.Equal(-0.43f, bino.transform.localPosition.y, 3);
		Assert.True(bino.eyes.enabled && bino.pupils.enabled && !bino.lenses.enabled);
		// Six seconds is longer than the 4–5 s blink window, so at least one Blink must have
		// played.
		Run(6f);
		Assert.True(Played("Blink") > 0);

		// A pilot helmet knocks the binoculars off (back to their shelf look) and locks the face.
		Drop(helm, P(mom.Hat.container));
		Assert.Same(mom.Hat.container.transform, helm.transform.parent);
		Assert.Equal(-0.7f, helm.transform.localPosition.y, 3);
		// The binoculars must no longer sit in the glasses slot. The following asserts check that
		// every worn sprite is off again and only the shelf look shows.
		Assert.NotSame(mom.Glasess.container.transform, bino.transform.parent);
		Assert.True(bino.onShelf.enabled);
		Assert.False(bino.inHand.enabled || bino.lenses.enabled || bino.eyes.enabled || bino.pupils.enabled);
		Assert.True(mom.Glasess.container.DoNotAcceptAnything);
		// The helmet waits one second before it is dragged to the floor. Taking it off must clear
		// the lock it put on the glasses slot.
		Run(1f);
		s.Drag(P(helm), At(6f, 4f), 20);
		Assert.False(mom.Glasess.container.DoNotAcceptAnything);

		// The oxygen mask locks mouth and face; towel, cylinder and belt take their worn look.
		Drop(mask, P(MomSlot("CharMask")));
		Assert.Same(MomSlot("CharMask").transform, mask.transform.parent);
		Assert.True(Played("Mask on") > 0);
		// The mask locks two slots: Mouth through a CharController property and Face through a
		// named child.
		Assert.True(mom.Mouth.container.DoNotAcceptAnything && MomSlot("Face").DoNotAcceptAnything);
		Drop(towel, P(mom.Neck.container));
		Assert.Equal("Towel on neck", towel.MainSprite.sprite.name);
		Assert.Equal(0.93f, towel.transform.localScale.x, 3);
		Drop(cyl, P(MomSlot("OxygenCilinder")));
		Assert.Same(MomSlot("OxygenCilinder").transform, cyl.transform.parent);
		Assert.True(strap.enabled);
		// Checks the z offset of the cylinder's second child once it is worn.
		Assert.Equal(0.06f, cyl.transform.GetChild(1).localPosition.z, 3);
		Drop(belt, P(MomSlot("CharAccesory")));
		Assert.Equal("Belt on waist", belt.MainSprite.sprite.name);
		// Worn, the belt is stretched to 1.2 on x only. The suit test later expects Vector3.one
		// again after the belt is thrown out.
		Assert.Equal(new Vector3(1.2f, 1f, 1f), belt.transform.localScale);
		Assert.True(Played("Buckle") > 0);

		// The protective suit throws towel and belt out, hides the feet and locks neck and waist.
		Drop(suit, P(mom.Outfit.container));
		// One second lets the suit finish throwing towel and belt out before the asserts run.
		Run(1f);
		Assert.Same(mom.Outfit.container.transform, suit.transform.parent);
		Assert.False(mom.Feet.container.gameObject.activeSelf);
		Assert.True(mom.Neck.container.DoNotAcceptAnything && MomSlot("CharAccesory").DoNotAcceptAnything);
		// Both thrown-out items must leave the character's hierarchy and fall back to sprites
		// named like the items themselves. The mask, on a slot the suit does not touch, stays put.
		Assert.Null(towel.GetComponentInParent<CharController>());
		Assert.Equal("Neck towel", towel.MainSprite.sprite.name);
		Assert.Null(belt.GetComponentInParent<CharController>());
		Assert.Equal("Belt", belt.MainSprite.sprite.name);
		Assert.Equal(Vector3.one, belt.transform.localScale);
		Assert.Same(MomSlot("CharMask").transform, mask.transform.parent);
	}

	// Binoculars let go on the floor take their shelf look; a thrown-out shower cap is used up once
	// (a discard raises no remove events); a gas mask hides the hair until it is taken off.
	[Fact]
	public void DroppedAndThrownOutItemsRestoreThemselvesOnce()
	{
		// Same Garage scene as above; each Fact builds its own scene and items.
		Scene();
		Binocular bino = Binoculars();
		// The cap fits a Locker as well as the hat slot. Only the Locker target is expected to
		// survive once the cap is used up.
		PickController cap = s.Item("Shower cap", At(18f, 4f), TagName.Locker, TagName.CharHat);
		ShowerCap sc = Add<ShowerCap>(cap);
		sc.onHead = Station.Art("Cap on head");
		sc.used = Station.Art("Cap used");
		PickController gas = s.Item("Gas mask", At(19f, 4f), TagName.CharMask);
		ProtectiveSuitHelmet psh = Add<ProtectiveSuitHelmet>(gas);
		psh.kidHelm = Station.Art("Kid gas mask");
		psh.sound1 = Sound("Gas mask on");
		PickController brace = s.Item("Neck brace", At(20f, 4f), TagName.CharNeck);
		NeckBandage nb = Add<NeckBandage>(brace);
		nb.onNeck = Station.Art("Brace on neck");
		nb.sound1 = Sound("Brace on");
		Step(2);

		// Dragged to an empty spot, the binoculars end up under no Container at all.
		s.Drag(P(bino), At(6f, 4f), 20);
		Assert.Null(bino.GetComponentInParent<Container>());
		Assert.True(bino.onShelf.enabled);
		Assert.False(bino.inHand.enabled || bino.lenses.enabled);

		Drop(cap, P(mom.Hat.container));
		Assert.Equal("Cap on head", cap.MainSprite.sprite.name);
		// The cap hides the hair by deactivating the hair slot's GameObject.
		Assert.False(mom.Hair.container.gameObject.activeSelf);

		Drop(gas, P(MomSlot("CharMask")));
		Assert.True(Played("Gas mask on") > 0);
		Assert.Equal(0.23f, gas.transform.localPosition.y, 3);
		// Putting on the gas mask throws the cap out. The cap switches to its used art and keeps a
		// single target container, the Locker.
		Assert.Null(cap.GetComponentInParent<CharController>());
		Assert.Equal("Cap used", cap.MainSprite.sprite.name);
		Assert.Single(cap.targetContainers);
		Assert.Equal(TagName.Locker, cap.targetContainers[0].tagName);
		SpriteRenderer hair = mom.Hair.container.GetComponentInChildren<SpriteRenderer>();
		Assert.True(mom.Hair.container.gameObject.activeSelf);
		// The gas mask hides the hair differently: the hair slot object is active again, but its
		// SpriteRenderer is off.
		Assert.False(hair.enabled);
		Assert.True(mom.Mouth.container.DoNotAcceptAnything && MomSlot("Face").DoNotAcceptAnything);

		// One second passes before the gas mask is dragged off. Taking it off must re-enable the
		// hair renderer and unlock Mouth and Face.
		Run(1f);
		s.Drag(P(gas), At(6f, 4f), 20);
		Assert.True(hair.enabled);
		Assert.False(mom.Mouth.container.DoNotAcceptAnything || MomSlot("Face").DoNotAcceptAnything);

		Drop(brace, P(mom.Neck.container));
		Assert.Equal("Brace on neck", brace.MainSprite.sprite.name);
		Assert.Equal(-0.16f, brace.transform.localPosition.y, 3);
		Assert.True(Played("Brace on") > 0);
	}

	// Mask, brace and belt without their sounds still go on; a gas mask dropped on a table keeps its size.
	[Fact]
	public void ItemsWithoutTheirSoundsStillDressHer()
	{
		// None of the sound fields are set in this test. Each item must still be worn with its
		// pinned sprite, position or scale.
		Scene();
		PickController mask = s.Item("Oxygen mask", At(19f, 4f), TagName.CharMask);
		Add<OxygenFiremanMask>(mask);
		PickController brace = s.Item("Neck brace", At(20f, 4f), TagName.CharNeck);
		Add<NeckBandage>(brace).onNeck = Station.Art("Brace on neck");
		PickController belt = s.Item("Belt", At(22f, 4f), TagName.CharAccesory);
		Add<Belt>(belt).onWaist = Station.Art("Belt on waist");
		// The gas mask here is tagged CharHandR, so the table slot with the same tag accepts it.
		PickController gas = s.Item("Gas mask", At(24f, 4f), TagName.CharHandR);
		Add<ProtectiveSuitHelmet>(gas);
		Container table = Slot("Table", 28f, 5f, TagName.CharHandR);
		Step(2);

		Drop(mask, P(MomSlot("CharMask")));
		Assert.True(mom.Mouth.container.DoNotAcceptAnything);
		Drop(brace, P(mom.Neck.container));
		Assert.Equal("Brace on neck", brace.MainSprite.sprite.name);
		Assert.Equal(-0.16f, brace.transform.localPosition.y, 3);
		Drop(belt, P(MomSlot("CharAccesory")));
		Assert.Equal(new Vector3(1.2f, 1f, 1f), belt.transform.localScale);
		Drop(gas, P(table));
		Assert.Same(table.transform, gas.transform.parent);
		// Dropped on a table rather than worn, the gas mask keeps scale one.
		Assert.Equal(Vector3.one, gas.transform.localScale);
	}
}
