// J16: grooming and the bathroom: toothbrush, razor, mirror spray, towels, blinds.
using UnityEngine;
using Xunit;
using Zalmera;
using PC = Zalmera.PickController;

public class J16GroomingTests : Kit
{
	public J16GroomingTests() : base(Scene.Type.Bathroom) { }

	[Fact]
	public void ToothbrushRazorAndSprayWorkAtFaceAndMirror()
	{
		CharController dad = s.Character("Dad", At(22f, 5.5f), CharController.CharacterType.DAD);
		// The face slot sits 1.2 above Dad and accepts Face-tagged items, which the razor hovers
		// over.
		Container face = Station.Slot("Face", dad.transform, new Vector3(0f, 1.2f, 0f), TagName.Face, 0.8f);
		dad.Glasess.container = Station.Slot("Glasses", dad.transform, new Vector3(0f, 1.3f, 0f), TagName.CharGlasses, 0.2f);
		Container mirror = Slot("Mirror", 14f, 9f, TagName.BathroomMirror, 2f);
		ToothBrush brush = Add<ToothBrush>(Prop("Brush", 14f, 4f));
		// The brush uses an offset of -0.3 to 0.3 and a 90-degree turn at the mouth.
		brush.offset = new Vector2(-0.3f, 0.3f);
		brush.rotation = new Vector3(0f, 0f, 90f);
		brush.loop = Sound("Brushing");
		PC razorPc = Prop("Razor", 16f, 4f);
		Hover(razorPc, TagName.Face);
		Razor razor = Add<Razor>(razorPc);
		razor.nearHead = Station.Art("Razor on");
		razor.rayCastFilter = LayerMask.GetMask("L_INTERACT");
		razor.loop = Sound("Buzz");
		PC sprayPc = Prop("Spray", 18f, 4f);
		Hover(sprayPc, TagName.BathroomMirror);
		SprayForMirror spray = Add<SprayForMirror>(sprayPc);
		spray.sprayLever = Child(sprayPc, "Lever");
		spray.ps = Particles(sprayPc, "Mist");
		spray.sound = Sound("Spray");
		Run(0.1f);
		Vector3 mouth = P(dad.Mouth.container);

		// An adult's mouth holds the brush a little higher, within the offset range.
		Hold(brush, mouth + new Vector3(0.8f, 0.3f, 0f));
		// The hand is 0.8 to the right of the mouth and 0.3 above it. The brush lands 0.3 to the
		// right, the top of the offset range, and 0.136 above.
		Assert.Equal(new Vector2(mouth.x + 0.3f, mouth.y + 0.136f), (Vector2)P(brush));
		Assert.Equal(90f, brush.transform.localEulerAngles.z, 3);
		Assert.True(Sounding("Brushing") > 0);
		MoveTo(At(14f, 4f));
		Release();
		// Releasing the brush away from the mouth stops its brushing loop.
		Assert.Equal(0, Sounding("Brushing"));

		// Over a face the razor buzzes and turns to it.
		Hold(razorPc, P(face) + new Vector3(0.3f, 0f, 0f));
		Assert.Equal("Razor on", Look(razorPc));
		// Held to the right of the face, the razor mirrors to x scale -1 so that it faces the
		// head.
		Assert.Equal(-1f, razorPc.transform.localScale.x);
		Assert.True(Sounding("Buzz") > 0);
		MoveTo(At(16f, 8f));
		// Away from the face the razor returns to its default art, and the buzz stops.
		Assert.Equal("Razor", Look(razorPc));
		Assert.Equal(0, Sounding("Buzz"));
		Release();

		Hold(sprayPc, P(mirror));
		Assert.True(spray.ps.isEmitting && Played("Spray") > 0);
		Run(0.45f);
		// After 0.45 seconds the pressed lever has turned to between 310 and 320 degrees.
		Assert.InRange(spray.sprayLever.eulerAngles.z, 310f, 320f);
		// Once the lever is back, held on it sprays again.
		Run(0.6f);
		// Held on the mirror, the spray fires a second time once the lever returns, so the sound
		// has played twice.
		Assert.Equal(2, Played("Spray"));
		Release();
	}

	[Fact]
	public void TowelsHangAndFoldAndBlindsOpenAndClose()
	{
		Container hanger = Slot("Hanger", 14f, 9f, TagName.Towel);
		PC towelPc = Prop("Towel", 14f, 4f, TagName.Towel);
		ShowerTowel towel = Add<ShowerTowel>(towelPc);
		towel.inHand = Station.Art("Held");
		towel.onHanger = Station.Art("Hanging");
		towel.onGround = Station.Art("Folded");
		towel.sizeInHand = new Vector2(1f, 2f);
		towel.sizeOnHanger = new Vector2(1f, 3f);
		// The towel uses three collider sizes, one each for in hand, hanging and folded. Folded is
		// the flattest, at 0.4 high.
		towel.sizeOnGround = new Vector2(1f, 0.4f);
		Container hook = Slot("Hook", 18f, 9f, TagName.Towel, 0.5f);
		Add<OverriderSortOrder>(hook).sortingOrder = 33;
		// The hook gives the hanging look its sorting order of 33.
		Add<TowelHanged>(hook);
		Container back = Slot("Back", 21f, 6f, TagName.Locker), shelf = Slot("Shelf", 21f, 5f, TagName.LockerTowels), next = Slot("Next", 23f, 5f, TagName.LockerTowels);
		// The next shelf slot starts closed, and the cloth opens it.
		Coll(next).enabled = false;
		BoxCollider2D rail = Add<BoxCollider2D>(Child(back, "Rail"));
		TowelContainerController slot = Add<TowelContainerController>(shelf);
		slot.nextSlots = next.gameObject;
		slot.backSlots = back.gameObject;
		slot.spriteZ = 0.5f;
		// A towel that dresses as a cloth; built inactive so that its looks are set before it wakes.
		Transform cloth = Child(Room, "Hand towel", 16f, 4f);
		cloth.gameObject.SetActive(false);
		cloth.gameObject.layer = LayerMask.NameToLayer("L_PICK");
		PC clothPc = Add<PC>(cloth);
		clothPc.pickupOffset = 0f;
		clothPc.targetContainers.Add(new PC.TargetContainer { tagName = TagName.Towel });
		clothPc.targetContainers.Add(new PC.TargetContainer { tagName = TagName.LockerTowels });
		ClothSetup setup = Add<ClothSetup>(cloth);
		// Five looks for the cloth: folded, standing, sitting, sleeping and hanged, in that order.
		// Each look has its own box collider.
		ClothSetup.Union[] looks = new ClothSetup.Union[5];
		for (int i = 0; i < 5; i++)
		{
			looks[i].obj = Sprite(cloth, "Look " + i).gameObject;
			looks[i].obj.AddComponent<BoxCollider2D>();
		}
		setup.foldedObject = looks[0];
		setup.standingObject = looks[1];
		setup.sittingObject = looks[2];
		setup.sleepingObject = looks[3];
		setup.hangedObject = looks[4];
		// The cloth is woken only after its looks are assigned.
		cloth.gameObject.SetActive(true);
		Jalousie blinds = Blinds();
		PC blindsPc = blinds.GetComponent<PC>();
		blinds.jalousieLace.localPosition = new Vector3(0f, 6.7f, 1f);
		blinds.jalousieOpen.SetActive(false);
		blinds.sound1 = Sound("Blinds up");
		blinds.sound2 = Sound("Blinds down");
		Run(0.1f);

		Hold(towelPc, At(14f, 6f));
		Assert.Equal("Held", Look(towelPc));
		MoveTo(P(hanger));
		Assert.Equal("Hanging", Look(towelPc));
		Release();
		Assert.Same(hanger.transform, towelPc.transform.parent);
		// Dropped on the floor, the towel folds and takes its floor size.
		Drop(towelPc, At(14f, 4f));
		Assert.Equal("Folded", Look(towelPc));
		Assert.Equal(new Vector2(1f, 0.4f), Coll(towelPc).size);

		Drop(clothPc, P(hook));
		Assert.True(looks[4].obj.activeSelf);
		Assert.Equal(33, looks[4].obj.GetComponent<SpriteRenderer>().sortingOrder);
		// On the towel shelf: the towel sits deeper, the slot and the one behind close, the next opens.
		Drop(clothPc, P(shelf));
		Assert.Same(shelf.transform, cloth.parent);
		// On the shelf, the first look, the folded one, is pushed to the slot's spriteZ of 0.5.
		Assert.Equal(0.5f, cloth.GetChild(0).localPosition.z);
		// The shelf slot and the back rail close, and the next slot opens. Taking the cloth away
		// reverses all three.
		Assert.False(Coll(shelf).enabled || rail.enabled);
		Assert.True(Coll(next).enabled);
		Drop(clothPc, At(16f, 4f));
		Assert.True(Coll(shelf).enabled && rail.enabled);
		Assert.False(Coll(next).enabled);

		Tap(blindsPc);
		Assert.True(blinds.jalousieOpen.activeSelf && Played("Blinds up") > 0);
		// A tap opens the blinds: the open look shows and the closed sprite hides.
		Assert.False(blinds.jalousieClosedSprite.enabled);
		// Pulled down all the way the slats close the blinds when let go.
		Drop(blindsPc, At(24f, 5f), 60);
		Assert.True(blinds.jalousieClosedSprite.enabled && Played("Blinds down") > 0);
		Assert.False(blinds.jalousieOpen.activeSelf);
		Assert.True(blinds.jalousieLace.localPosition.y < 3.2f);
	}

	// Blinds: the closed look, and the open look with its slats and its lace.
	Jalousie Blinds()
	{
		PC blindsPc = Button("Blinds", At(24f, 10f));
		Jalousie blinds = Add<Jalousie>(blindsPc);
		blinds.jalousieClosedSprite = Sprite(blindsPc, "Closed");
		blinds.jalousieOpen = Child(blindsPc, "Open").gameObject;
		blinds.sprites = Child(blinds.jalousieOpen.transform, "Slats").gameObject;
		// A single slat sits just below the Slats origin.
		Sprite(blinds.sprites.transform, "Slat").transform.localPosition = new Vector3(0f, -0.07f, 0f);
		blinds.jalousieLace = Child(blinds.jalousieOpen.transform, "Lace");
		return blinds;
	}

	[Fact]
	public void BlindsWithoutTheirSoundsOpenAndClose()
	{
		Jalousie blinds = Blinds();
		PC blindsPc = blinds.GetComponent<PC>();
		blinds.jalousieOpen.SetActive(false);
		Run(0.1f);

		Tap(blindsPc);
		Assert.True(blinds.jalousieOpen.activeSelf && !blinds.jalousieClosedSprite.enabled);
		// Without sounds, the blinds close and reopen the same way.
		Drop(blindsPc, At(24f, 5f), 60);
		Assert.True(!blinds.jalousieOpen.activeSelf && blinds.jalousieClosedSprite.enabled);
		Tap(blindsPc);
		Assert.True(blinds.jalousieOpen.activeSelf);
	}
}
