// J05: items pose for where they land (hand, shelf, floor) and clean up after themselves.
using UnityEngine;
using Xunit;
using Zalmera;

public class J05ItemPoseTests : GameTest
{
	const Scene.Type G = Scene.Type.Garage;
	static readonly TagName[] Hands = { TagName.CharHandL, TagName.CharHandR };
	Station s;
	CharController dad;

	void Build()
	{
		s = Station.Build(G);
		dad = s.Character("Dad", s.At(G, 18f, 5.5f), CharController.CharacterType.DAD);
	}

	[Fact]
	public void ItemsTakeTheirPoseInEachHandAndDropItWhenPickedUp()
	{
		Build();
		AudioClip[] clips = Kit.Sounds(s, "switch on", "switch off", "radio up", "radio down", "v0", "v1", "v2", "v3", "v4", "v5", "v6");
		Container left = dad.LeftHand.container, right = dad.RightHand.container;

		InHandRotate cup = Kit.Prop<InHandRotate>(s, "Cup", s.At(G, 22f, 4f), Hands);
		SpriteRenderer cupArt = Kit.Art(cup.transform, "Cup art");
		cup.angleRightHand = new Vector3(0f, 0f, 30f);
		cup.holdingOffsetRightHand = new Vector2(0.1f, 0.2f);
		cup.scaleRightHand = new Vector3(0.8f, 0.8f, 1f);
		cup.flipXRight = true;

		RadioInHand radio = Kit.Prop<RadioInHand>(s, "Radio", s.At(G, 23f, 4f), Hands);
		radio.tr = Kit.Art(radio.transform, "Radio art").transform;
		radio.inHandSprite = Station.Art("Radio in hand");
		radio.DefaultSize.size = new Vector2(1f, 0.5f);
		radio.OnClickSize.size = new Vector2(0.5f, 1f);
		radio.sound1 = clips[2];
		radio.sound2 = clips[3];
		radio.handSounds = new System.Collections.Generic.List<AudioClip>(clips).GetRange(4, 7);

		HandSpeaker speaker = Kit.Prop<HandSpeaker>(s, "Speaker", s.At(G, 25f, 4f), Hands);
		speaker.handSounds = radio.handSounds;

		Flashlight torch = Kit.Prop<Flashlight>(s, "Torch", s.At(G, 24f, 4f), TagName.CharHandL, TagName.CharHandR, TagName.ShelfItem);
		Container shelf = Station.Slot("Shelf", s.Rooms[G], new Vector3(26f, 8f, 0f), TagName.ShelfItem);
		torch.tr = Kit.Art(torch.transform, "Torch art").transform;
		torch.angleOnFold = 90f;
		torch.DefaultSize.size = torch.OnClickSize.size = Vector2.one;
		PickController button = Kit.Knob(torch.transform, "Torch switch", new Vector3(0f, 0.3f, 0f));
		SwitchHandler sw = button.gameObject.AddComponent<SwitchHandler>();
		sw.sound1 = clips[0];
		sw.sound2 = clips[1];

		EngineHost.Step(2);
		Kit.Drop(s, cup.GetComponent<PickController>(), right);
		Assert.Same(right.transform, cup.transform.parent);
		Assert.Equal(new Vector2(0.1f, 0.2f), (Vector2)cup.transform.localPosition);
		Assert.Equal(30f, cup.transform.eulerAngles.z, 3);
		Assert.Equal(new Vector3(0.8f, 0.8f, 1f), cup.transform.localScale);
		Assert.True(cupArt.flipX);
		Kit.Drop(s, cup.GetComponent<PickController>(), s.At(G, 30f, 6f));
		Assert.False(cupArt.flipX);
		Assert.Equal(Vector3.one, cup.transform.localScale);

		Kit.Drop(s, radio.GetComponent<PickController>(), left);
		Assert.Equal("Radio in hand", radio.GetComponentInChildren<SpriteRenderer>().sprite.name);
		Assert.Equal(-25f, radio.tr.localEulerAngles.z - 360f, 3);
		Assert.Equal(new Vector3(0.2f, 0.19f, 0f), radio.transform.localPosition);
		Assert.Contains("radio up", Kit.Played());
		Assert.Contains(Kit.Played(), n => n == "v4" || n == "v5" || n == "v6");
		Kit.Drop(s, radio.GetComponent<PickController>(), s.At(G, 32f, 6f));
		Assert.Equal("Radio", radio.GetComponentInChildren<SpriteRenderer>().sprite.name);
		Assert.Contains("radio down", Kit.Played());
		Assert.Equal(90f, radio.tr.localEulerAngles.z, 3);

		Kit.Drop(s, speaker.GetComponent<PickController>(), right);
		Assert.Equal(new Vector2(-0.62f, 0.26f), (Vector2)speaker.transform.localPosition);
		Assert.Equal(-60f, speaker.transform.localEulerAngles.z - 360f, 3);
		Assert.Equal(2, Kit.Played().FindAll(n => n == "v4" || n == "v5" || n == "v6").Count);
		Kit.Drop(s, speaker.GetComponent<PickController>(), s.At(G, 34f, 6f));
		Assert.Equal(-53f, speaker.transform.localEulerAngles.z - 360f, 3);

		Kit.Drop(s, torch.GetComponent<PickController>(), right);
		Assert.Equal(new Vector3(-1f, 1f, 1f), torch.transform.localScale);
		s.Tap(button.transform.position);
		Assert.True(sw.isOn);
		Kit.Drop(s, torch.GetComponent<PickController>(), shelf);
		Assert.Same(shelf.transform, torch.transform.parent);
		Assert.Equal(90f, torch.tr.localEulerAngles.z, 3);
		Assert.False(sw.isOn);
		Assert.False(button.GetComponent<BoxCollider2D>().enabled);
		Kit.Drop(s, torch.GetComponent<PickController>(), left);
		Assert.True(button.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(Vector3.one, torch.transform.localScale);
		EngineHost.Run(1f);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ItemsLieOnTheFloorAndSitOnTheirMounts()
	{
		Build();
		Transform room = s.Rooms[G];
		Container mount = Station.Slot("Axe mount", room, new Vector3(12f, 9f, 0f), TagName.Axe);
		Container locker = Station.Slot("Locker", room, new Vector3(14f, 9f, 0f), TagName.Locker);
		Container bin = Station.Slot("Trash", room, new Vector3(16f, 4f, 0f), TagName.TrashCan);

		Axe axe = Kit.Prop<Axe>(s, "Axe", s.At(G, 12f, 5f), TagName.Axe);
		RotateOnGroundHit hose = Kit.Prop<RotateOnGroundHit>(s, "Nozzle", s.At(G, 20f, 5f), TagName.CharHandL);
		hose.angleOnGround = 80f;
		hose.angleInHand = 15f;
		Banana banana = Kit.Prop<Banana>(s, "Banana", s.At(G, 22f, 5f), TagName.CharHandR, TagName.Locker);
		banana.gameObject.AddComponent<FoodElement>().currentState = 1;
		FirstAidKit kit = Kit.Prop<FirstAidKit>(s, "Kit", s.At(G, 24f, 5f), TagName.Locker);
		kit.opened = Station.Art("Kit open");
		kit.closed = Station.Art("Kit shut");
		kit.opener = Kit.Knob(kit.transform, "Kit lid", new Vector3(0f, 0.35f, 0f));
		BathroomGlass glass = Kit.Prop<BathroomGlass>(s, "Tooth glass", s.At(G, 25f, 5f), TagName.Locker);
		ShrinkOnDestroy can = Kit.Prop<ShrinkOnDestroy>(s, "Can", s.At(G, 26f, 5f), TagName.TrashCan);
		can.shrinkTo = 0.5f;
		EngineHost.Step(2);

		Kit.Drop(s, axe.GetComponent<PickController>(), s.At(G, 10f, 6f));
		EngineHost.Run(1f);
		Assert.Equal(105f, axe.transform.localEulerAngles.z, 3);
		Kit.Drop(s, axe.GetComponent<PickController>(), mount);
		Assert.Equal(new Vector2(-0.1f, 1.25f), (Vector2)axe.transform.localPosition);
		Assert.Equal(18f, axe.transform.localEulerAngles.z, 3);

		Kit.Drop(s, hose.GetComponent<PickController>(), dad.LeftHand.container);
		Assert.Equal(-15f, hose.transform.eulerAngles.z - 360f, 3);
		Kit.Drop(s, hose.GetComponent<PickController>(), s.At(G, 28f, 6f));
		EngineHost.Run(1f);
		Assert.Equal(80f, hose.transform.eulerAngles.z, 3);

		Kit.Drop(s, banana.GetComponent<PickController>(), dad.RightHand.container);
		Assert.Equal(new Vector3(-1f, 1f, 1f), banana.transform.localScale);
		Kit.Drop(s, banana.GetComponent<PickController>(), locker);
		Assert.Equal(-40f, banana.transform.localEulerAngles.z - 360f, 3);
		Kit.Drop(s, banana.GetComponent<PickController>(), s.At(G, 30f, 6f));
		EngineHost.Run(1f);
		Assert.Equal(-40f, banana.transform.eulerAngles.z - 360f, 3);

		s.Tap(kit.opener.transform.position);
		Assert.Equal("Kit open", kit.GetComponent<PickController>().MainSprite.sprite.name);
		Kit.Drop(s, kit.GetComponent<PickController>(), locker);
		Assert.Equal("Kit shut", kit.GetComponent<PickController>().MainSprite.sprite.name);
		Assert.Equal(-0.6f, kit.transform.localPosition.y, 3);

		Kit.Drop(s, glass.GetComponent<PickController>(), Station.Slot("Locker 2", room, new Vector3(18f, 9f, 0f), TagName.Locker));
		EngineHost.Run(0.2f);
		Assert.Equal(-0.02f, glass.transform.localPosition.z, 4);

		Kit.Drop(s, can.GetComponent<PickController>(), bin);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), can.transform.localScale);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void HandsetLightsTheBaseWhenLiftedAndRingsAtTheEar()
	{
		Build();
		AudioClip[] clips = Kit.Sounds(s, "ring", "lift");
		Container dock = Station.Slot("Phone base", s.Rooms[G], new Vector3(24f, 6f, 0f), TagName.PhoneContainer);
		PhoneIndicator lamp = dock.gameObject.AddComponent<PhoneIndicator>();
		lamp.indicatorOn = Kit.Art(s.Rooms[G], "Lamp on").gameObject;
		lamp.indicatorOff = Kit.Art(s.Rooms[G], "Lamp off").gameObject;
		Container ear = Station.Slot("CharGlasses", dad.transform, new Vector3(0f, 1.2f, 0f), TagName.CharGlasses, 0.3f);
		Telephone phone = Kit.Prop<Telephone>(s, "Handset", Vector3.zero, TagName.PhoneContainer, TagName.CharHandR, TagName.CharGlasses);
		PickController pc = phone.GetComponent<PickController>();
		pc.targetContainers[2].onlyDetectHover = true;
		phone.transform.SetParent(dock.transform, false);
		phone.inHand = Station.Art("Handset held");
		phone.sound1 = clips[0];
		phone.sound2 = clips[1];
		phone.rayCastFilter = LayerMask.GetMask("L_INTERACT");
		EngineHost.Step(2);
		AudioSource ring = Kit.Source(phone, "ring");

		Kit.Hold(s, pc, ear.transform.position - new Vector3(0.1f, 0f, 0f));
		Assert.True(lamp.indicatorOn.activeSelf);
		Assert.False(lamp.indicatorOff.activeSelf);
		Assert.Contains("lift", Kit.Played());
		Assert.Equal("Handset held", pc.MainSprite.sprite.name);
		Assert.Equal(new Vector3(1f, -1f, 1f), phone.transform.localScale);
		Assert.True(ring.isPlaying && !ring.mute);

		Kit.Drop(s, pc, dad.RightHand.container);
		Assert.True(ring.mute);
		Assert.Equal(-70f, phone.transform.localEulerAngles.z - 360f, 3);
		Assert.True(pc.MainSprite.flipY);

		Kit.Drop(s, pc, dock);
		Assert.False(pc.MainSprite.flipY);
		Assert.Equal("Handset", pc.MainSprite.sprite.name);
		Assert.Equal(0f, phone.transform.localEulerAngles.z, 3);
		Assert.True(lamp.indicatorOff.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ThrowAwayItemsFadeOutAndGoButNotFromAHand()
	{
		Build();
		FadeObject wrapper = Kit.Prop<FadeObject>(s, "Wrapper", s.At(G, 22f, 5f));
		FadeObject kept = Kit.Prop<FadeObject>(s, "Kept", s.At(G, 24f, 5f), TagName.CharHandR);
		IceSelfDestroyed ice = Kit.Prop<IceSelfDestroyed>(s, "Ice", s.At(G, 26f, 5f));
		EngineHost.Step(2);
		Kit.Drop(s, wrapper.GetComponent<PickController>(), s.At(G, 22f, 7f));
		Kit.Drop(s, kept.GetComponent<PickController>(), dad.RightHand.container);

		EngineHost.Run(3.5f);
		Assert.InRange(wrapper.GetComponent<SpriteRenderer>().color.a, 0.3f, 0.7f);
		Assert.InRange(ice.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.5f);
		EngineHost.Run(2f);
		Assert.True(wrapper == null && ice == null);
		Assert.Equal(1f, kept.GetComponent<SpriteRenderer>().color.a);
		Assert.Same(dad.RightHand.container.transform, kept.transform.parent);
		Assert.Empty(EngineHost.Exceptions);
	}
}
