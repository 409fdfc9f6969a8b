// J06: characters sit, stand, lie in bed and ride in vehicles; their faces and eyes follow.
using UnityEngine;
using Xunit;
using Zalmera;

public class J06CharacterStanceTests : Kit
{
	const Scene.Type R = Scene.Type.RestRoom;
	CharController dad;
	PickController dpc, cup;

	void Build(CharController.CharacterType type = CharController.CharacterType.DAD)
	{
		Build(R);
		dad = Person("Dad", At(16f, 6f), type);
		dpc = dad.GetComponent<PickController>();
		Add<CustomCharacter>(dad);
		cup = s.Item("Cup", Vector3.zero, TagName.CharHandL);
		dad.LeftHand.container.Receive(cup);
	}

	// Frames, over the given time, in which the eyes show closed.
	int ClosedFrames(float seconds)
	{
		SpriteRenderer eyes = dad.GetComponentInChildren<EyeBlinking>().GetComponent<SpriteRenderer>();
		int closed = 0;
		for (int i = 0; i < seconds / EngineHost.FrameSeconds; i++)
		{
			Step(1);
			if (eyes.sprite.name == "ClosedEyes") closed++;
		}
		return closed;
	}

	[Fact]
	public void CharacterSleepsInBedWithEyesClosedAndGetsUpAgain()
	{
		Build();
		PickController hat = s.Item("Cap", Vector3.zero, TagName.CharHat);
		dad.Hat.container.Receive(hat);
		Container bed = Station.Slot("Bed", Child(Room, "Bed frame", 15f, 4f), new Vector3(0f, 0.5f, 0f), TagName.SleepingArea, 2f);
		Add<OverriderSortOrder>(bed);
		HandleSleepingCharacter sleep = Add<HandleSleepingCharacter>(bed);
		sleep.blanket = Sprite(Room, "Blanket", true).gameObject.AddComponent<Blanket>();
		sleep.blanket.Active = false;
		sleep.adultPosition = 0.3f;
		Container chair = Slot("Chair", 22f, 5f, TagName.SittingArea, 2f);
		PickController computer = Button("Computer", At(26f, 10f), 0.3f, 0.3f);
		Alarm(computer);
		Step(2);
		Assert.InRange(ClosedFrames(6f), 1, 30);

		Drop(dpc, P(bed));
		Assert.Equal(CharController.StanceTypes.SLEEPING, dad.CurrentStance);
		Assert.Same(bed.transform, dad.transform.parent);
		Assert.Equal(0.3f, dad.transform.localPosition.x, 3);
		Assert.True(sleep.blanket.Active);
		Assert.False(dad.Outfit.container.gameObject.activeSelf);
		Assert.Null(cup.GetComponentInParent<CharController>());
		Assert.Null(hat.GetComponentInParent<CharController>());
		Assert.True(dad.LeftHand.container.DoNotAcceptAnything && dad.Hat.container.DoNotAcceptAnything);
		Assert.Equal(150, ClosedFrames(3f));

		// The alarm wakes the sleeper: eyes open and blink; once he is seen again (the Room scrolls
		// away and back) he no longer blinks.
		Tap(computer);
		Assert.InRange(ClosedFrames(6f), 1, 30);
		s.Drag(At(30f, 11f), At(19f, 11f), 20);
		s.Drag(At(10f, 11f), At(25f, 11f), 20);
		Assert.Equal(0, ClosedFrames(6f));

		Drop(dpc, P(chair));
		Assert.Equal(CharController.StanceTypes.SITTING, dad.CurrentStance);
		Assert.False(sleep.blanket.Active);
		Assert.True(dad.Outfit.container.gameObject.activeSelf);
		Assert.False(dad.LeftHand.container.DoNotAcceptAnything || dad.Hat.container.DoNotAcceptAnything);
	}

	[Fact]
	public void VehiclesAndTheScaleLookAfterTheirRider()
	{
		Build(CharController.CharacterType.MOM);
		Flashlight torch = Add<Flashlight>(s.Item("Torch", Vector3.zero, TagName.CharHandR));
		torch.tr = Sprite(torch, "Torch art").transform;
		SwitchHandler sw = Button("Torch switch", P(torch) + new Vector3(0f, 0.3f, 0f), 0.3f, 0.3f, torch).gameObject.AddComponent<SwitchHandler>();
		sw.sound1 = Sound("click on");
		sw.sound2 = Sound("click off");
		sw.isOn = true;
		dad.RightHand.container.Receive(torch.GetComponent<PickController>());

		Container stretcher = Slot("Stretcher", 14f, 5f, TagName.SleepingArea, 2f);
		Add<OverriderSortOrder>(stretcher);
		Add<HandleSleepingCharacter>(stretcher).isBed = false;
		Add<OnRecieveDisableHands>(stretcher);
		Alarm(Button("Computer", At(26f, 10f), 0.3f, 0.3f));
		SpriteRenderer flasher = Sprite(Room, "Flasher", false);
		Add<OnReceiveEnableLights>(stretcher).flashers.Add(flasher);

		PickController door = Button("Truck door", At(22f, 10f), 0.3f, 0.3f);
		Add<ToggleAnimation>(door).closed = false;
		Container truck = Station.Slot("Truck seats", door.transform, new Vector3(0f, -4f, 0f), TagName.SittingArea, 2f);
		ContainerSlipToPosition slip = Add<ContainerSlipToPosition>(truck);
		slip.isFireTruck = true;
		Transform seat = Child(door, "Seat", 0.5f, -4f);
		Child(seat, "Seat mark");
		Add<CharTracker>(seat).containerSlip = slip;
		slip.positions.Add(seat);

		Container scale = Slot("Scale", 18f, 4f, TagName.StandingArea, 1.5f);
		WeightMachine weight = Add<WeightMachine>(scale);
		weight.machineArrow = Child(Room, "Needle");
		Add<AdjustHeightFemaleChar>(scale);
		Step(2);

		// The truck hides what she holds in the left hand, locks it and puts the torch out.
		Drop(dpc, P(truck));
		Assert.Same(seat, dad.transform.parent);
		Assert.Equal(CharController.StanceTypes.SITTING, dad.CurrentStance);
		Assert.False(cup.gameObject.activeSelf);
		Assert.True(dad.LeftHand.container.DoNotAcceptAnything);
		Assert.False(sw.isOn || On(sw));
		Assert.False(On(truck));

		// Lifted by her head (her touch box is her art's) out of her seat, no Container, she stands.
		s.Drag(P(dad) + Vector3.up, At(30f, 7f));
		Assert.Equal(CharController.StanceTypes.STANDING, dad.CurrentStance);

		// The scale weighs her, a little lower as she is a woman; the truck gets ready for the next.
		Drop(dpc, P(scale));
		Assert.True(cup.gameObject.activeSelf && On(sw));
		Assert.False(dad.LeftHand.container.DoNotAcceptAnything);
		Assert.True(On(truck));
		Assert.Equal(-0.18f, dad.transform.localPosition.y, 3);
		Run(1.2f);
		Assert.InRange(weight.machineArrow.localEulerAngles.z, 360f - 217f, 360f - 13.3f);

		// The stretcher empties her hands, locks her slots but the oxygen mask's, and blinks its
		// lights until she leaves.
		Drop(dpc, P(stretcher));
		Assert.Equal(0f, weight.machineArrow.localEulerAngles.z);
		Assert.Equal(CharController.StanceTypes.SLEEPING, dad.CurrentStance);
		Assert.Null(cup.GetComponentInParent<CharController>());
		Assert.Null(torch.GetComponentInParent<CharController>());
		Assert.True(dad.RightHand.container.DoNotAcceptAnything && dad.Glasess.container.DoNotAcceptAnything);
		Run(0.6f);
		Assert.True(flasher.enabled);
		Assert.False(dad.GetComponentInChildren<MaskOnChar>().GetComponent<Container>().DoNotAcceptAnything);
		Run(0.5f);
		Assert.False(flasher.enabled);
		Drop(dpc, P(scale));
		Run(0.5f);
		Assert.False(flasher.enabled);
		Assert.False(dad.RightHand.container.DoNotAcceptAnything || dad.Glasess.container.DoNotAcceptAnything);
		Assert.True(dad.Outfit.container.gameObject.activeInHierarchy && dad.Feet.container.gameObject.activeInHierarchy);
	}
}
