// J16: grooming and the bathroom: toothbrush, razor, mirror spray, towels, blinds.
using UnityEngine;
using Xunit;
using Zalmera;

public class J16GroomingTests : PropTest
{
	public J16GroomingTests() : base(Scene.Type.Bathroom) { }

	[Fact]
	public void ToothbrushRazorAndSprayWorkAtFaceAndMirror()
	{
		CharController dad = S.Character("Dad", At(22f, 5.5f), CharController.CharacterType.DAD);
		Container face = Station.Slot("Face", dad.transform, new Vector3(0f, 1.2f, 0f), TagName.Face, 0.8f);
		dad.Glasess.container = Station.Slot("CharGlasses", dad.transform, new Vector3(0f, 1.3f, 0f), TagName.CharGlasses, 0.2f);
		Container mirror = Box("Mirror", 14f, 9f, TagName.BathroomMirror, 2f);
		ToothBrush brush = Add<ToothBrush>(Prop("Toothbrush", 14f, 4f));
		brush.offset = new Vector2(-0.3f, 0.3f);
		brush.rotation = new Vector3(0f, 0f, 90f);
		brush.loop = Fx("Brushing");
		PickController razorPc = Prop("Razor", 16f, 4f);
		Hover(razorPc, TagName.Face);
		Razor razor = Add<Razor>(razorPc);
		razor.nearHead = Station.Art("Razor on");
		razor.rayCastFilter = LayerMask.GetMask("L_INTERACT");
		razor.loop = Fx("Buzz");
		PickController sprayPc = Prop("Spray", 18f, 4f);
		Hover(sprayPc, TagName.BathroomMirror);
		SprayForMirror spray = Add<SprayForMirror>(sprayPc);
		spray.sprayLever = Station.Child(sprayPc.transform, "Lever", Vector3.zero);
		spray.ps = Ps(sprayPc, "Mist");
		spray.sound = Fx("Spray");
		EngineHost.Step(5);
		Vector3 mouth = dad.Mouth.container.transform.position;

		Grab(brush, mouth + new Vector3(0.8f, 0.3f, 0f));
		Assert.Equal(new Vector3(mouth.x + 0.3f, mouth.y + 0.136f, 0f), new Vector3(brush.transform.position.x, brush.transform.position.y, 0f));
		Assert.Equal(90f, brush.transform.localEulerAngles.z, 3);
		Assert.True(Heard("Brushing"));
		MoveTo(At(14f, 4f));
		Let();
		Assert.False(Heard("Brushing"));

		Grab(razorPc, face.transform.position + new Vector3(-0.3f, 0f, 0f));
		Assert.Equal("Razor on", razorPc.MainSprite.sprite.name);
		Assert.Equal(Vector3.one, razorPc.transform.localScale);
		MoveTo(face.transform.position + new Vector3(0.3f, 0f, 0f));
		Assert.Equal(-1f, razorPc.transform.localScale.x);
		Assert.True(Heard("Buzz"));
		MoveTo(At(16f, 8f));
		Assert.Equal("Razor", razorPc.MainSprite.sprite.name);
		Assert.False(Heard("Buzz"));
		Let();

		Grab(sprayPc, mirror.transform.position);
		Assert.True(spray.ps.isEmitting);
		Assert.True(Played("Spray"));
		EngineHost.Run(0.45f);
		Assert.InRange(spray.sprayLever.eulerAngles.z, 310f, 320f);
		// Once the lever is back, held on it sprays again.
		EngineHost.Run(0.6f);
		Assert.Equal(2, Plays("Spray"));
		Let();
		Clean();
	}

	[Fact]
	public void TowelsHangAndFoldAndBlindsOpenAndClose()
	{
		Container hanger = Box("Hanger", 14f, 9f, TagName.Towel);
		PickController towelPc = Prop("Bath towel", 14f, 4f, TagName.Towel);
		ShowerTowel towel = Add<ShowerTowel>(towelPc);
		towel.inHand = Station.Art("Towel held");
		towel.onHanger = Station.Art("Towel hanging");
		towel.onGround = Station.Art("Towel folded");
		towel.sizeInHand = new Vector2(1f, 2f);
		towel.sizeOnHanger = new Vector2(1f, 3f);
		towel.sizeOnGround = new Vector2(1f, 0.4f);

		Container hook = Box("Hook", 18f, 9f, TagName.Towel, 0.5f);
		Add<OverriderSortOrder>(hook).sortingOrder = 33;
		Add<TowelHanged>(hook);
		Container back = Box("Back slot", 21f, 6f, TagName.Locker);
		Container shelf = Box("Shelf slot", 21f, 5f, TagName.LockerTowels);
		Container next = Box("Next slot", 23f, 5f, TagName.LockerTowels);
		next.GetComponent<BoxCollider2D>().enabled = false;
		Station.Child(back.transform, "Rail", Vector3.zero).gameObject.AddComponent<BoxCollider2D>();
		TowelContainerController slot = Add<TowelContainerController>(shelf);
		slot.nextSlots = next.gameObject;
		slot.backSlots = back.gameObject;
		slot.spriteZ = 0.5f;
		GameObject cloth = new GameObject("Hand towel");
		cloth.SetActive(false);
		cloth.layer = LayerMask.NameToLayer("L_PICK");
		cloth.transform.SetParent(Room, false);
		cloth.transform.localPosition = new Vector3(16f, 4f, 0f);
		PickController clothPc = cloth.AddComponent<PickController>();
		clothPc.pickupOffset = 0f;
		clothPc.targetContainers.Add(new PickController.TargetContainer { tagName = TagName.Towel });
		clothPc.targetContainers.Add(new PickController.TargetContainer { tagName = TagName.LockerTowels });
		ClothSetup setup = cloth.AddComponent<ClothSetup>();
		foreach (string look in new[] { "Folded", "Standing", "Sitting", "Sleeping", "Hanged" })
			Spr(cloth.transform, look, true).gameObject.AddComponent<BoxCollider2D>();
		setup.foldedObject.obj = cloth.transform.GetChild(0).gameObject;
		setup.standingObject.obj = cloth.transform.GetChild(1).gameObject;
		setup.sittingObject.obj = cloth.transform.GetChild(2).gameObject;
		setup.sleepingObject.obj = cloth.transform.GetChild(3).gameObject;
		setup.hangedObject.obj = cloth.transform.GetChild(4).gameObject;
		cloth.SetActive(true);

		PickController blindsPc = Button("Blinds", 24f, 10f);
		Jalousie blinds = Add<Jalousie>(blindsPc);
		blinds.jalousieClosedSprite = Spr(blindsPc, "Blinds closed");
		blinds.jalousieOpen = Station.Child(blindsPc.transform, "Open", Vector3.zero).gameObject;
		blinds.sprites = Station.Child(blinds.jalousieOpen.transform, "Slats", Vector3.zero).gameObject;
		Spr(blinds.sprites.transform, "Slat").transform.localPosition = new Vector3(0f, -0.07f, 0f);
		blinds.jalousieLace = Station.Child(blinds.jalousieOpen.transform, "Lace", new Vector3(0f, 6.7f, 1f));
		blinds.jalousieOpen.SetActive(false);
		blinds.sound1 = Fx("Blinds up");
		blinds.sound2 = Fx("Blinds down");
		EngineHost.Step(5);

		Grab(towelPc, At(14f, 6f));
		Assert.Equal("Towel held", towelPc.MainSprite.sprite.name);
		Assert.Equal(new Vector2(1f, 2f), towelPc.GetComponent<BoxCollider2D>().size);
		MoveTo(hanger.transform.position);
		Assert.Equal("Towel hanging", towelPc.MainSprite.sprite.name);
		Let();
		Assert.Same(hanger.transform, towelPc.transform.parent);
		Assert.Equal(new Vector2(1f, 3f), towelPc.GetComponent<BoxCollider2D>().size);
		Drag(towelPc, At(14f, 4f));
		EngineHost.Run(1f);
		Assert.Equal("Towel folded", towelPc.MainSprite.sprite.name);
		Assert.Equal(new Vector2(1f, 0.4f), towelPc.GetComponent<BoxCollider2D>().size);

		Drag(clothPc, hook);
		Assert.True(setup.hangedObject.obj.activeSelf);
		Assert.False(setup.foldedObject.obj.activeSelf);
		Assert.Equal(33, setup.hangedObject.renderer.sortingOrder);
		Drag(clothPc, shelf);
		Assert.Same(shelf.transform, cloth.transform.parent);
		Assert.Equal(0.5f, cloth.transform.GetChild(0).localPosition.z);
		Assert.False(shelf.GetComponent<BoxCollider2D>().enabled);
		Assert.False(back.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled);
		Assert.True(next.GetComponent<BoxCollider2D>().enabled);
		Drag(clothPc, At(16f, 4f));
		Assert.Equal(0f, cloth.transform.GetChild(0).localPosition.z);
		Assert.True(shelf.GetComponent<BoxCollider2D>().enabled);
		Assert.True(back.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled);
		Assert.False(next.GetComponent<BoxCollider2D>().enabled);

		Tap(blindsPc);
		Assert.True(blinds.jalousieOpen.activeSelf);
		Assert.False(blinds.jalousieClosedSprite.enabled);
		Assert.True(Played("Blinds up"));
		// Pulled down all the way the slats close the blinds when let go.
		Drag(blindsPc, At(24f, 5f), 60);
		Assert.True(blinds.jalousieClosedSprite.enabled);
		Assert.False(blinds.jalousieOpen.activeSelf);
		Assert.True(Played("Blinds down"));
		Assert.True(blinds.jalousieLace.localPosition.y < 3.2f);
		Clean();
	}
}
