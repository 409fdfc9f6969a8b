// J05: items pose for where they land (hand, shelf, floor) and clean up after themselves.
using UnityEngine;
using Xunit;
using Zalmera;

/// <summary>
/// Each test builds a Garage scene through the Kit base, adds items and slots, moves them with
/// Drop, Hold and Tap, and asserts the pose, sprite, sound or parent each item ends up with.
/// </summary>
public class J05ItemPoseTests : Kit
{
	/// <summary>
	/// The single scene type every test here builds, through Build().
	/// </summary>
	const Scene.Type G = Scene.Type.Garage;
	/// <summary>
	/// Items made with both hand tags can be received by either of the character's hands.
	/// </summary>
	static readonly TagName[] Hands = { TagName.CharHandL, TagName.CharHandR };
	/// <summary>
	/// Set by Build() and read by each test; nothing else assigns it.
	/// </summary>
	CharController dad;

	/// <summary>
	/// Builds the garage, then places the DAD character at (18, 5.5); tests call this before using
	/// dad or his hand containers.
	/// </summary>
	void Build()
	{
		Build(G);
		dad = s.Character("Dad", At(18f, 5.5f), CharController.CharacterType.DAD);
	}

	[Fact]
	public void ItemsTakeTheirPoseInEachHandAndDropItWhenPickedUp()
	{
		Build();
		Container left = dad.LeftHand.container, right = dad.RightHand.container;

		// The right-hand angle, offset, scale and flip set below are the exact values asserted
		// once the cup lands in the right hand.
		InHandRotate cup = Add<InHandRotate>(s.Item("Cup", At(22f, 4f), Hands));
		// Kept so its flipX can be checked after each drop.
		SpriteRenderer cupArt = Sprite(cup, "Cup art");
		cup.angleRightHand = new Vector3(0f, 0f, 30f);
		cup.holdingOffsetRightHand = new Vector2(0.1f, 0.2f);
		cup.scaleRightHand = new Vector3(0.8f, 0.8f, 1f);
		cup.flipXRight = true;

		RadioInHand radio = Add<RadioInHand>(s.Item("Radio", At(23f, 4f), Hands));
		radio.tr = Sprite(radio, "Radio art").transform;
		radio.inHandSprite = Station.Art("Radio in hand");
		radio.DefaultSize.size = new Vector2(1f, 0.5f);
		radio.OnClickSize.size = new Vector2(0.5f, 1f);
		radio.sound1 = Sound("radio up");
		radio.sound2 = Sound("radio down");
		radio.handSounds = new System.Collections.Generic.List<AudioClip>();
		// Seven voice clips v0 to v6; later checks count plays only of v4, v5 and v6.
		for (int i = 0; i < 7; i++) radio.handSounds.Add(Sound("v" + i));

		HandSpeaker speaker = Add<HandSpeaker>(s.Item("Speaker", At(25f, 4f), Hands));
		// The speaker shares the radio's list, so its plays add to the radio's; the later exact
		// count of 2 covers both items.
		speaker.handSounds = radio.handSounds;

		Flashlight torch = Add<Flashlight>(s.Item("Torch", At(24f, 4f), TagName.CharHandL, TagName.CharHandR, TagName.ShelfItem));
		Container shelf = Slot("Shelf", 26f, 8f, TagName.ShelfItem);
		torch.tr = Sprite(torch, "Torch art").transform;
		torch.angleOnFold = 90f;
		torch.DefaultSize.size = torch.OnClickSize.size = Vector2.one;
		// A 0.3 by 0.3 switch item sitting 0.3 above the torch; the SwitchHandler added next
		// toggles isOn when it is tapped.
		PickController button = Button("Torch switch", P(torch) + new Vector3(0f, 0.3f, 0f), 0.3f, 0.3f, torch);
		SwitchHandler sw = Add<SwitchHandler>(button);
		sw.sound1 = Sound("switch on");
		sw.sound2 = Sound("switch off");

		// Runs two frames before any drop.
		Step(2);
		Drop(cup, P(right));
		Assert.Same(right.transform, cup.transform.parent);
		// The cast to Vector2 compares x and y only, so the z of localPosition is not checked.
		Assert.Equal(new Vector2(0.1f, 0.2f), (Vector2)cup.transform.localPosition);
		Assert.Equal(30f, cup.transform.eulerAngles.z, 3);
		Assert.Equal(new Vector3(0.8f, 0.8f, 1f), cup.transform.localScale);
		Assert.True(cupArt.flipX);
		// Dropped in the open, the cup loses both the flip and the hand scale.
		Drop(cup, At(30f, 6f));
		Assert.False(cupArt.flipX);
		Assert.Equal(Vector3.one, cup.transform.localScale);

		Drop(radio, P(left));
		Assert.Equal("Radio in hand", radio.GetComponentInChildren<SpriteRenderer>().sprite.name);
		// localEulerAngles reports z in [0, 360), so a pose of -25 reads as 335, and 335 - 360
		// gives -25.
		Assert.Equal(-25f, radio.tr.localEulerAngles.z - 360f, 3);
		// Here z is compared as well and must be 0.
		Assert.Equal(new Vector3(0.2f, 0.19f, 0f), radio.transform.localPosition);
		Assert.True(Played("radio up") > 0);
		Assert.True(Played("v4") + Played("v5") + Played("v6") > 0);
		Drop(radio, At(32f, 6f));
		Assert.Equal("Radio", radio.GetComponentInChildren<SpriteRenderer>().sprite.name);
		Assert.True(Played("radio down") > 0);
		// Out of the hand, the radio art is back at a z of 90.
		Assert.Equal(90f, radio.tr.localEulerAngles.z, 3);

		Drop(speaker, P(right));
		Assert.Equal(new Vector2(-0.62f, 0.26f), (Vector2)speaker.transform.localPosition);
		// A reading of 300 gives 300 - 360 = -60.
		Assert.Equal(-60f, speaker.transform.localEulerAngles.z - 360f, 3);
		Assert.Equal(2, Played("v4") + Played("v5") + Played("v6"));
		Drop(speaker, At(34f, 6f));
		// On the floor the speaker reads 307, that is -53.
		Assert.Equal(-53f, speaker.transform.localEulerAngles.z - 360f, 3);

		Drop(torch, P(right));
		// In the right hand the torch is mirrored on x.
		Assert.Equal(new Vector3(-1f, 1f, 1f), torch.transform.localScale);
		Tap(button);
		Assert.True(sw.isOn);
		// Moved to the shelf, the torch is folded to angleOnFold (90), switched off and its button
		// hidden.
		Drop(torch, P(shelf));
		Assert.Same(shelf.transform, torch.transform.parent);
		Assert.Equal(90f, torch.tr.localEulerAngles.z, 3);
		Assert.False(sw.isOn);
		Assert.False(On(button));
		// In a hand again, the button shows and the mirroring is undone.
		Drop(torch, P(left));
		Assert.True(On(button));
		Assert.Equal(Vector3.one, torch.transform.localScale);
		Run(1f);
	}

	[Fact]
	public void ItemsLieOnTheFloorAndSitOnTheirMounts()
	{
		Build();
		Container mount = Slot("Axe mount", 12f, 9f, TagName.Axe);
		Container locker = Slot("Locker", 14f, 9f, TagName.Locker);
		Container bin = Slot("Trash", 16f, 4f, TagName.TrashCan);

		// Dropped on the floor and given a second, the axe lies at 105; on its mount it takes a
		// local offset of (-0.1, 1.25) and an angle of 18.
		Axe axe = Add<Axe>(s.Item("Axe", At(12f, 5f), TagName.Axe));
		RotateOnGroundHit hose = Add<RotateOnGroundHit>(s.Item("Nozzle", At(20f, 5f), TagName.CharHandL));
		hose.angleOnGround = 80f;
		hose.angleInHand = 15f;
		Banana banana = Add<Banana>(s.Item("Banana", At(22f, 5f), TagName.CharHandR, TagName.Locker));
		Add<FoodElement>(banana).currentState = 1;
		FirstAidKit kit = Add<FirstAidKit>(s.Item("Kit", At(24f, 5f), TagName.Locker));
		kit.opened = Station.Art("Kit open");
		kit.closed = Station.Art("Kit shut");
		kit.opener = Button("Kit lid", P(kit) + new Vector3(0f, 0.35f, 0f), 0.3f, 0.3f, kit);
		BathroomGlass glass = Add<BathroomGlass>(s.Item("Tooth glass", At(25f, 5f), TagName.Locker));
		ShrinkOnDestroy can = Add<ShrinkOnDestroy>(s.Item("Can", At(26f, 5f), TagName.TrashCan));
		can.shrinkTo = 0.5f;
		Step(2);

		Drop(axe, At(10f, 6f));
		Run(1f);
		Assert.Equal(105f, axe.transform.localEulerAngles.z, 3);
		Drop(axe, P(mount));
		Assert.Equal(new Vector2(-0.1f, 1.25f), (Vector2)axe.transform.localPosition);
		Assert.Equal(18f, axe.transform.localEulerAngles.z, 3);

		// angleInHand is set to 15, yet the world z asserted in the left hand is -15 (a reading of
		// 345).
		Drop(hose, P(dad.LeftHand.container));
		Assert.Equal(-15f, hose.transform.eulerAngles.z - 360f, 3);
		Drop(hose, At(28f, 6f));
		Run(1f);
		// On the floor the nozzle settles at angleOnGround, 80.
		Assert.Equal(80f, hose.transform.eulerAngles.z, 3);

		Drop(banana, P(dad.RightHand.container));
		// In the right hand the banana is mirrored on x.
		Assert.Equal(new Vector3(-1f, 1f, 1f), banana.transform.localScale);
		Drop(banana, P(locker));
		// In the locker and, after it, on the floor, the banana keeps a z of -40.
		Assert.Equal(-40f, banana.transform.localEulerAngles.z - 360f, 3);
		Drop(banana, At(30f, 6f));
		Run(1f);
		Assert.Equal(-40f, banana.transform.eulerAngles.z - 360f, 3);

		// Tapping the lid shows the open sprite; placing the kit in a locker shows it shut and
		// sets its local y to -0.6.
		Tap(kit.opener);
		Assert.Equal("Kit open", kit.GetComponent<PickController>().MainSprite.sprite.name);
		Drop(kit, P(locker));
		Assert.Equal("Kit shut", kit.GetComponent<PickController>().MainSprite.sprite.name);
		Assert.Equal(-0.6f, kit.transform.localPosition.y, 3);

		// A second locker is made inline; 0.2 seconds after the glass lands, its local z is -0.02.
		Drop(glass, P(Slot("Locker 2", 18f, 9f, TagName.Locker)));
		Run(0.2f);
		Assert.Equal(-0.02f, glass.transform.localPosition.z, 4);

		Drop(can, P(bin));
		// In the bin the can scales to shrinkTo (0.5) on all three axes.
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), can.transform.localScale);
	}

	[Fact]
	public void HandsetLightsTheBaseWhenLiftedAndRingsAtTheEar()
	{
		Build();
		Container dock = Slot("Phone base", 24f, 6f, TagName.PhoneContainer);
		PhoneIndicator lamp = Add<PhoneIndicator>(dock);
		lamp.indicatorOn = Sprite(Room, "Lamp on").gameObject;
		lamp.indicatorOff = Sprite(Room, "Lamp off").gameObject;
		// The ear slot is a child of dad, 1.2 above him, tagged CharGlasses, with size 0.3.
		Container ear = Station.Slot("CharGlasses", dad.transform, new Vector3(0f, 1.2f, 0f), TagName.CharGlasses, 0.3f);
		Telephone phone = Add<Telephone>(s.Item("Handset", Vector3.zero, TagName.PhoneContainer, TagName.CharHandR, TagName.CharGlasses));
		PickController pc = phone.GetComponent<PickController>();
		pc.targetContainers[2].onlyDetectHover = true;
		// With worldPositionStays false the handset keeps its local values under the dock instead
		// of keeping its world placement.
		phone.transform.SetParent(dock.transform, false);
		phone.inHand = Station.Art("Handset held");
		phone.sound1 = Sound("ring");
		phone.sound2 = Sound("lift");
		// Only the L_INTERACT layer is set in the raycast mask.
		phone.rayCastFilter = LayerMask.GetMask("L_INTERACT");
		Step(2);
		AudioSource ring = Source(phone, "ring");

		// Hold keeps the handset lifted just left of the ear rather than letting go; while it is
		// held the lamp is lit, the lift sound plays, the held sprite shows and y is mirrored.
		Hold(pc, P(ear) - new Vector3(0.1f, 0f, 0f));
		Assert.True(lamp.indicatorOn.activeSelf);
		Assert.False(lamp.indicatorOff.activeSelf);
		Assert.True(Played("lift") > 0);
		Assert.Equal("Handset held", pc.MainSprite.sprite.name);
		Assert.Equal(new Vector3(1f, -1f, 1f), phone.transform.localScale);
		Assert.True(ring.isPlaying && !ring.mute);

		// In the hand the ring is muted, the handset turns to -70 (a reading of 290) and its
		// sprite is flipped on y.
		Drop(pc, P(dad.RightHand.container));
		Assert.True(ring.mute);
		Assert.Equal(-70f, phone.transform.localEulerAngles.z - 360f, 3);
		Assert.True(pc.MainSprite.flipY);

		// Back on the dock the flip, the sprite and the angle are undone and the lamp turns off.
		Drop(pc, P(dock));
		Assert.False(pc.MainSprite.flipY);
		Assert.Equal("Handset", pc.MainSprite.sprite.name);
		Assert.Equal(0f, phone.transform.localEulerAngles.z, 3);
		Assert.True(lamp.indicatorOff.activeSelf);
	}

	[Fact]
	public void ThrowAwayItemsFadeOutAndGoButNotFromAHand()
	{
		Build();
		FadeObject wrapper = Add<FadeObject>(s.Item("Wrapper", At(22f, 5f)));
		FadeObject kept = Add<FadeObject>(s.Item("Kept", At(24f, 5f), TagName.CharHandR));
		IceSelfDestroyed ice = Add<IceSelfDestroyed>(s.Item("Ice", At(26f, 5f)));
		Step(2);
		// The wrapper is let go in the air, while the kept item goes into dad's right hand.
		Drop(wrapper, At(22f, 7f));
		Drop(kept, P(dad.RightHand.container));

		// After 3.5 seconds both loose items are partly faded; the ice fades although it is never
		// moved.
		Run(3.5f);
		Assert.InRange(wrapper.GetComponent<SpriteRenderer>().color.a, 0.3f, 0.7f);
		Assert.InRange(ice.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.5f);
		Run(2f);
		// Unity's overloaded == makes a destroyed component compare equal to null, so this passes
		// once both are gone.
		Assert.True(wrapper == null && ice == null);
		// The item in the hand stays fully opaque and stays in the hand.
		Assert.Equal(1f, kept.GetComponent<SpriteRenderer>().color.a);
		Assert.Same(dad.RightHand.container.transform, kept.transform.parent);
	}

	// A radio missing its hand-out sound still turns in the hand and lies down again when taken out.
	[Fact]
	public void RadioWithoutOneOfItsSoundsStillPoses()
	{
		Build();
		RadioInHand radio = Add<RadioInHand>(s.Item("Radio", At(23f, 4f), Hands));
		radio.tr = Sprite(radio, "Radio art").transform;
		// sound2, inHandSprite and the click sizes are left unset here.
		radio.sound1 = Sound("radio up");
		radio.handSounds = new System.Collections.Generic.List<AudioClip>();
		for (int i = 0; i < 7; i++) radio.handSounds.Add(Sound("v" + i));
		Step(2);

		Drop(radio, P(dad.LeftHand.container));
		// The pose matches that of the fully set radio.
		Assert.Equal(new Vector3(0.2f, 0.19f, 0f), radio.transform.localPosition);
		Assert.Equal(-25f, radio.tr.localEulerAngles.z - 360f, 3);
		Drop(radio, At(32f, 6f));
		Assert.Equal(90f, radio.tr.localEulerAngles.z, 3);
	}
}
