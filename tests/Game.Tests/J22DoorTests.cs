// J22: doors and lids, double doors, chair, roof cord, garage doors, trash can.
using UnityEngine;
using Xunit;
using Zalmera;

public class J22DoorTests : StationTest
{
	const Scene.Type C = Scene.Type.ControlRoom, G = Scene.Type.Garage, E = Scene.Type.Exterior;

	[Fact]
	public void DoorsLockersChairAndRoofCordToggleOnTaps()
	{
		Build(C);
		ToggleAnimation door = Kit.Tappable<ToggleAnimation>(s, "Cupboard", At(13f, 6f));
		door.AnimatinName1 = "Open";
		door.AnimatinName2 = "Close";
		door.sound1 = Kit.Sound(s, "Door open");
		door.sound2 = Kit.Sound(s, "Door close");
		door.particleEffect = Kit.Particles(door, "Dust");
		door.gameObject.AddComponent<DoorBoxColliders>().taNeighbour = door;
		ToggleAnimationBothDoor left = Kit.Tappable<ToggleAnimationBothDoor>(s, "LockerLeft", At(16f, 6f));
		ToggleAnimationBothDoor right = Kit.Tappable<ToggleAnimationBothDoor>(s, "LockerRight", At(17f, 6f));
		foreach (ToggleAnimationBothDoor d in new[] { left, right })
		{
			d.AnimatinName1 = "Open";
			d.AnimatinName2 = "Close";
			d.sound1 = Kit.Sound(s, "Locker open");
			d.sound2 = Kit.Sound(s, "Locker close");
			d.otherSide = d == left ? right : left;
		}
		Chair chair = Kit.Tappable<Chair>(s, "OfficeChair", At(20f, 5f));
		ControlRoomLace cord = Kit.Tappable<ControlRoomLace>(s, "RoofCord", At(24f, 9f));
		cord.roofDoorOpened = Kit.Child(Room, "RoofOpened", 24f, 12f);
		cord.roofDoorClosed = Kit.Child(Room, "RoofClosed", 24f, 12f);
		GameObject opened = Kit.Child(cord.roofDoorOpened, "Hatch open").gameObject;
		GameObject shut = Kit.Child(cord.roofDoorClosed, "Hatch shut").gameObject;
		opened.SetActive(false);
		EngineHost.Step(5);

		Kit.Tap(s, door);
		Assert.True(Kit.State(door) == "Open" && door.particleEffect.isEmitting && Kit.Plays(door, "Door open") == 1);
		Kit.Tap(s, door);
		Assert.True(Kit.State(door) == "Close" && !door.particleEffect.isEmitting && Kit.Plays(door, "Door close") == 1);

		Kit.Tap(s, left);
		Assert.True(Kit.State(left) == "Open" && Kit.State(right) == "Open");
		Assert.Equal(1, Kit.Plays(left, "Locker open") + Kit.Plays(right, "Locker open"));
		Kit.Tap(s, right);
		Assert.True(Kit.State(left) == "Close" && Kit.State(right) == "Close" && left.closed && right.closed);
		Assert.Equal(1, Kit.Plays(left, "Locker close") + Kit.Plays(right, "Locker close"));

		Kit.Tap(s, chair);
		Kit.Tap(s, chair);
		Assert.Equal(new[] { "Lower", "Upper" }, chair.GetComponent<Animator>().Played);

		Kit.Tap(s, cord);
		Assert.True(opened.activeSelf && !shut.activeSelf);
		Kit.Tap(s, cord);
		Assert.True(!opened.activeSelf && shut.activeSelf);
	}

	[Fact]
	public void GarageLeverOpensTheDoorAndTheOutsideSwitchesFollowIt()
	{
		Build(G, E);
		GarageDoorLever lever = Kit.Tappable<GarageDoorLever>(s, "GarageLever", At(14f, 7f));
		lever.AnimatinName1 = "LeverUp";
		lever.AnimatinName2 = "LeverDown";
		lever.AnimDoor = Kit.Child(Room, "GarageDoor", 22f, 7f).gameObject.AddComponent<Animator>();
		lever.AnimatinNameDoor1 = "DoorUp";
		lever.AnimatinNameDoor2 = "DoorDown";
		Animator outside = Kit.Child(s.Rooms[E], "GarageFront", 22f, 7f).gameObject.AddComponent<Animator>();
		GarageDoorOpenBoth up = lever.up = Kit.Tappable<GarageDoorOpenBoth>(s, "SwitchUp", s.At(E, 16f, 7f));
		GarageDoorOpenBoth down = lever.down = Kit.Tappable<GarageDoorOpenBoth>(s, "SwitchDown", s.At(E, 17f, 7f));
		foreach (GarageDoorOpenBoth sw in new[] { up, down })
		{
			sw.Anim = outside;
			sw.AnimatinName = sw == up ? "FrontUp" : "FrontDown";
			sw.otherSwitch = (sw == up ? down : up).GetComponent<BoxCollider2D>();
			sw.insideDoor = lever;
			sw.sound1 = Kit.Sound(s, "Garage motor");
		}
		down.GetComponent<BoxCollider2D>().enabled = false;
		Kit.Door(s, G, 26f, E);
		EngineHost.Step(5);

		Kit.Tap(s, lever);
		Assert.True(Kit.State(lever) == "LeverUp" && outside.CurrentState == "FrontUp" && !lever.closed && Kit.Plays(up, "Garage motor") == 1);
		EngineHost.Run(0.1f);
		Assert.Equal("DoorUp", lever.AnimDoor.CurrentState);
		EngineHost.Run(1f);
		Assert.True(lever.GetComponent<BoxCollider2D>().enabled && down.GetComponent<BoxCollider2D>().enabled);
		Assert.False(up.GetComponent<BoxCollider2D>().enabled);

		s.Tap(At(26f, 11f));
		EngineHost.Run(0.5f);
		Kit.Tap(s, down);
		EngineHost.Run(1.1f);
		Assert.True(outside.CurrentState == "FrontDown" && lever.closed && Kit.State(lever) == "LeverDown" && lever.AnimDoor.CurrentState == "DoorDown");
		Assert.True(up.GetComponent<BoxCollider2D>().enabled && !down.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void TrashCanLidClosesOnTapAndSnapsShutOverADroppedItem()
	{
		Build(G);
		TrashCan can = Kit.Tappable<TrashCan>(s, "TrashCan", At(16f, 4f));
		can.trashCanTop = Kit.Child(can, "Lid", 0f, 0.5f);
		can.trashCanTop.eulerAngles = new Vector3(0f, 0f, -38f);
		Container bin = Station.Slot("Bin", can.transform, new Vector3(0f, 1.5f, 0f), TagName.TrashCan);
		can.sound1 = Kit.Sound(s, "Lid open");
		can.sound2 = Kit.Sound(s, "Lid close");
		PickController wrapper = s.Item("Wrapper", At(22f, 4f), TagName.TrashCan);
		EngineHost.Step(5);

		Kit.Tap(s, can);
		EngineHost.Run(0.6f);
		Assert.InRange(Kit.Z(can.trashCanTop), -1.6f, 0f);
		Kit.Tap(s, can);
		EngineHost.Run(0.6f);
		Assert.InRange(Kit.Z(can.trashCanTop), -38f, -36.4f);
		Assert.True(can.GetComponent<BoxCollider2D>().enabled);

		Kit.DropOn(s, wrapper, bin);
		Assert.Same(bin.transform, wrapper.transform.parent);
		EngineHost.Run(0.45f);
		Assert.InRange(Kit.Z(can.trashCanTop), -5f, 0f);
		EngineHost.Run(0.6f);
		Assert.InRange(Kit.Z(can.trashCanTop), -38f, -36.4f);
		Assert.Equal(2, Kit.Plays(can, "Lid close"));
	}
}
