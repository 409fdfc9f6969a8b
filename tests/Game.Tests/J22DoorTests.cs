// J22: doors and lids, double doors, chair, roof cord, garage doors, trash can.
using UnityEngine;
using Xunit;
using Zalmera;

public class J22DoorTests : Kit
{
	const Scene.Type C = Scene.Type.ControlRoom, G = Scene.Type.Garage, E = Scene.Type.Exterior;

	[Fact]
	public void DoorsLockersChairAndRoofCordToggleOnTaps()
	{
		Build(C);
		ToggleAnimation door = Tappable<ToggleAnimation>("Cupboard", At(13f, 6f));
		door.AnimatinName1 = "Open";
		door.AnimatinName2 = "Close";
		door.sound1 = Sound("Door open");
		door.sound2 = Sound("Door close");
		door.particleEffect = Particles(door, "Dust");
		// The cupboard's taNeighbour is the cupboard itself.
		Add<DoorBoxColliders>(door).taNeighbour = door;
		ToggleAnimationBothDoor left = Tappable<ToggleAnimationBothDoor>("LockerLeft", At(16f, 6f));
		ToggleAnimationBothDoor right = Tappable<ToggleAnimationBothDoor>("LockerRight", At(17f, 6f));
		foreach (ToggleAnimationBothDoor d in new[] { left, right })
		{
			d.AnimatinName1 = "Open";
			d.AnimatinName2 = "Close";
			d.sound1 = Sound("Locker open");
			d.sound2 = Sound("Locker close");
			// Each locker door names the other one as its otherSide.
			d.otherSide = d == left ? right : left;
		}
		Chair chair = Tappable<Chair>("OfficeChair", At(20f, 5f));
		ControlRoomLace cord = Tappable<ControlRoomLace>("RoofCord", At(24f, 9f));
		cord.roofDoorOpened = Child(Room, "RoofOpened", 24f, 12f);
		cord.roofDoorClosed = Child(Room, "RoofClosed", 24f, 12f);
		GameObject opened = Child(cord.roofDoorOpened, "Hatch open").gameObject;
		GameObject shut = Child(cord.roofDoorClosed, "Hatch shut").gameObject;
		// Only the shut hatch starts active.
		opened.SetActive(false);
		Step(5);

		Tap(door);
		// Opening starts the dust and plays the open sound once; closing stops the dust.
		Assert.True(State(door) == "Open" && door.particleEffect.isEmitting && Played("Door open", door) == 1);
		Tap(door);
		Assert.True(State(door) == "Close" && !door.particleEffect.isEmitting && Played("Door close", door) == 1);

		// One tap on either locker door opens or closes both doors, and each sound plays once for
		// the pair, not once per door.
		Tap(left);
		Assert.True(State(left) == "Open" && State(right) == "Open");
		Assert.Equal(1, Played("Locker open", left) + Played("Locker open", right));
		Tap(right);
		Assert.True(State(left) == "Close" && State(right) == "Close" && left.closed && right.closed);
		Assert.Equal(1, Played("Locker close", left) + Played("Locker close", right));

		Tap(chair);
		Tap(chair);
		// The chair alternates Lower and Upper on successive taps.
		Assert.Equal(new[] { "Lower", "Upper" }, chair.GetComponent<Animator>().Played);

		Tap(cord);
		// The cord swaps which hatch child is active.
		Assert.True(opened.activeSelf && !shut.activeSelf);
		Tap(cord);
		Assert.True(!opened.activeSelf && shut.activeSelf);
	}

	[Fact]
	public void GarageLeverOpensTheDoorAndTheOutsideSwitchesFollowIt()
	{
		Build(G, E);
		GarageDoorLever lever = Tappable<GarageDoorLever>("GarageLever", At(14f, 7f));
		lever.AnimatinName1 = "LeverUp";
		lever.AnimatinName2 = "LeverDown";
		lever.AnimDoor = Add<Animator>(Child(Room, "GarageDoor", 22f, 7f));
		lever.AnimatinNameDoor1 = "DoorUp";
		lever.AnimatinNameDoor2 = "DoorDown";
		// This animator is in the exterior room and is shared by both outside switches.
		Animator outside = Add<Animator>(Child(s.Rooms[E], "GarageFront", 22f, 7f));
		GarageDoorOpenBoth up = lever.up = Tappable<GarageDoorOpenBoth>("SwitchUp", s.At(E, 16f, 7f));
		GarageDoorOpenBoth down = lever.down = Tappable<GarageDoorOpenBoth>("SwitchDown", s.At(E, 17f, 7f));
		foreach (GarageDoorOpenBoth sw in new[] { up, down })
		{
			sw.Anim = outside;
			sw.AnimatinName = sw == up ? "FrontUp" : "FrontDown";
			// Each switch holds the other switch's collider.
			sw.otherSwitch = (sw == up ? down : up).GetComponent<BoxCollider2D>();
			sw.insideDoor = lever;
			sw.sound1 = Sound("Garage motor");
		}
		// Only the up switch is usable at the start.
		Coll(down).enabled = false;
		Door(G, 26f, E);
		Step(5);

		Tap(lever);
		// Tapping the inside lever also plays FrontUp outside and the up switch's motor sound
		// once.
		Assert.True(State(lever) == "LeverUp" && outside.CurrentState == "FrontUp" && !lever.closed && Played("Garage motor", up) == 1);
		Run(0.1f);
		// The inside door clip starts 0.1 s later.
		Assert.Equal("DoorUp", lever.AnimDoor.CurrentState);
		Run(1f);
		// Once the door is open, the switches swap: down is on and up is off.
		Assert.True(On(lever) && On(down));
		Assert.False(On(up));

		// Tapping the door at x 26 moves the view to the exterior.
		s.Tap(At(26f, 11f));
		Run(0.5f);
		// The outside down switch also closes the inside lever and door.
		Tap(down);
		Run(1.1f);
		Assert.True(outside.CurrentState == "FrontDown" && lever.closed && State(lever) == "LeverDown" && lever.AnimDoor.CurrentState == "DoorDown");
		Assert.True(On(up) && !On(down));
	}

	[Fact]
	public void TrashCanLidClosesOnTapAndSnapsShutOverADroppedItem()
	{
		Build(G);
		TrashCan can = Tappable<TrashCan>("TrashCan", At(16f, 4f));
		can.trashCanTop = Child(can, "Lid", 0f, 0.5f);
		// -38 degrees is the closed lid; open is near 0.
		can.trashCanTop.eulerAngles = new Vector3(0f, 0f, -38f);
		Container bin = Station.Slot("Bin", can.transform, new Vector3(0f, 1.5f, 0f), TagName.TrashCan);
		can.sound1 = Sound("Lid open");
		can.sound2 = Sound("Lid close");
		PickController wrapper = s.Item("Wrapper", At(22f, 4f), TagName.TrashCan);
		Step(5);

		// A tap opens the lid to near 0, and the next closes it back to between -38 and -36.4.
		Tap(can);
		Run(0.6f);
		Assert.InRange(Z(can.trashCanTop), -1.6f, 0f);
		Tap(can);
		Run(0.6f);
		Assert.InRange(Z(can.trashCanTop), -38f, -36.4f);
		Assert.True(On(can));

		// Dropping the wrapper parents it to the bin. The lid opens (within 5 degrees of 0 at 0.45
		// s) and shuts by 1.05 s, so the close sound has played twice.
		Drop(wrapper, P(bin));
		Assert.Same(bin.transform, wrapper.transform.parent);
		Run(0.45f);
		Assert.InRange(Z(can.trashCanTop), -5f, 0f);
		Run(0.6f);
		Assert.InRange(Z(can.trashCanTop), -38f, -36.4f);
		Assert.Equal(2, Played("Lid close", can));
	}

	[Fact]
	public void LockerPairAndTrashCanWithoutTheirSoundsStillWork()
	{
		Build(G);
		ToggleAnimationBothDoor left = Tappable<ToggleAnimationBothDoor>("LockerLeft", At(10f, 6f));
		ToggleAnimationBothDoor right = Tappable<ToggleAnimationBothDoor>("LockerRight", At(11f, 6f));
		left.otherSide = right;
		right.otherSide = left;
		left.AnimatinName1 = right.AnimatinName1 = "Open";
		left.AnimatinName2 = right.AnimatinName2 = "Close";
		TrashCan can = Tappable<TrashCan>("TrashCan", At(16f, 4f));
		// The lid starts unrotated here, yet two taps still end in the closed range of -38 to
		// -36.4 degrees.
		can.trashCanTop = Child(can, "Lid", 0f, 0.5f);
		Station.Slot("Bin", can.transform, new Vector3(0f, 1.5f, 0f), TagName.TrashCan);
		Step(5);

		Tap(left);
		Assert.True(State(left) == "Open" && State(right) == "Open");
		Tap(right);
		Assert.True(left.closed && right.closed && State(left) == "Close");

		Tap(can);
		Run(0.6f);
		Tap(can);
		Run(0.6f);
		Assert.InRange(Z(can.trashCanTop), -38f, -36.4f);
		Assert.True(On(can));
	}
}
