// J17: the gym (treadmill, dumbbells, weight plates, barbell, punching bag, boxing gloves).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public class J17GymTests : GameTest
{
	const Scene.Type Gym = Scene.Type.Gym;

	[Fact]
	public void TreadmillRunsOnlyWithACharacterOnItAndStopsWhenHeIsLifted()
	{
		Station s = Station.Build(Gym);
		PickController mill = Kit.Prop(s, "Treadmill", s.At(Gym, 20f, 4f), 4f, 1.5f);
		Animator anim = mill.gameObject.AddComponent<Animator>();
		ThreadMill tm = mill.gameObject.AddComponent<ThreadMill>();
		tm.AnimatinName1 = "Run";
		tm.AnimatinName2 = "Stop";
		tm.onButton = Kit.Sprite(mill.transform, "OnLight", new Vector3(-1.5f, 0f, 0f));
		tm.onButton.enabled = false;
		tm.ps = Kit.Particles(mill.transform, "Sweat");
		tm.sound1 = Kit.Sound(s, "Treadmill loop");
		Container belt = Station.Slot("Belt", mill.transform, new Vector3(0f, 1.5f, 0f), TagName.StandingArea);
		CharController dad = Kit.Person(s, "Runner", s.At(Gym, 12f, 5.5f));
		EngineHost.Step(5);
		Vector3 button = s.At(Gym, 18.5f, 3.5f);

		s.Tap(button);
		Assert.Null(anim.CurrentState);

		Kit.DropOn(s, dad.GetComponent<PickController>(), belt.transform.position);
		Assert.Same(belt.transform, dad.transform.parent);
		Assert.True(dad.Feet.container.DoNotAcceptAnything);
		s.Tap(button);
		Assert.Equal("Run", anim.CurrentState);
		Assert.True(tm.onButton.enabled && tm.ps.isEmitting && Kit.Heard(tm, "Treadmill loop"));
		s.Tap(button);
		Assert.Equal("Stop", anim.CurrentState);
		Assert.False(tm.onButton.enabled || tm.ps.isEmitting || Kit.Heard(tm, "Treadmill loop"));

		s.Tap(button);
		s.Drag(dad.transform.position, s.At(Gym, 8f, 5.5f));
		Assert.Equal("Stop", anim.CurrentState);
		Assert.False(tm.onButton.enabled || Kit.Heard(tm, "Treadmill loop"));
		Assert.False(dad.Feet.container.DoNotAcceptAnything);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DumbbellLeavesTheRackForAHandAndTiltsWithTheStance()
	{
		Station s = Station.Build(Gym);
		Transform room = s.Rooms[Gym];
		Container rack = Station.Slot("DumbbellRack", room, new Vector3(14f, 4f, 0f), TagName.Dumbbells, 1.5f);
		Container seat = Station.Slot("Bench", room, new Vector3(26f, 5.5f, 0f), TagName.SittingArea, 1.5f);
		PickController bell = s.Item("Dumbbell", rack.transform.position, TagName.Dumbbells, TagName.CharHandL, TagName.CharHandR);
		bell.transform.SetParent(rack.transform, true);
		Sprite loose = bell.MainSprite.sprite;
		DumbbellController db = bell.gameObject.AddComponent<DumbbellController>();
		db.inDumbbellContainer = Station.Art("Dumbbell on rack");
		CharController dad = Kit.Person(s, "Lifter", s.At(Gym, 20f, 5.5f));
		EngineHost.Step(5);
		Assert.Same(db.inDumbbellContainer, bell.MainSprite.sprite);
		Assert.Equal(new Vector2(1f, 1.9f), bell.GetComponent<BoxCollider2D>().size);

		Kit.DropOn(s, bell, dad.RightHand.container.transform.position);
		Assert.Same(dad.RightHand.container.transform, bell.transform.parent);
		Assert.Same(loose, bell.MainSprite.sprite);
		Assert.Equal(-20f, Kit.Z(bell.transform), 3);

		Kit.DropOn(s, dad.GetComponent<PickController>(), seat.transform.position);
		Assert.Equal(CharController.StanceTypes.SITTING, dad.CurrentStance);
		Assert.Equal(-85f, Kit.Z(bell.transform), 3);

		Kit.DropOn(s, bell, rack.transform.position);
		Assert.Same(rack.transform, bell.transform.parent);
		Assert.Same(db.inDumbbellContainer, bell.MainSprite.sprite);
		Assert.Equal(0f, Kit.Z(bell.transform), 3);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PlateMovesFromTheRackOntoTheBarAndOpensTheNextSlot()
	{
		Station s = Station.Build(Gym);
		Transform room = s.Rooms[Gym];
		Container rackSlot = Station.Slot("RackSmall", room, new Vector3(14f, 5f, 0f), TagName.WeightsSmall);
		WeightsController onRack = rackSlot.gameObject.AddComponent<WeightsController>();
		onRack.backSpriteZ = 0.1f;
		onRack.frontSpriteZ = -0.1f;
		Container barSlot = Station.Slot("BarLeft", room, new Vector3(24f, 6f, 0f), TagName.WeightsBar);
		Container nextSlot = Station.Slot("BarLeft2", room, new Vector3(23.5f, 6f, 0f), TagName.WeightsBar);
		nextSlot.GetComponent<BoxCollider2D>().enabled = false;
		WeightsController onBar = barSlot.gameObject.AddComponent<WeightsController>();
		onBar.leftContainerOnBar = true;
		onBar.backSpriteZ = 0.05f;
		onBar.frontSpriteZ = -0.05f;
		onBar.nextSlots = nextSlot.gameObject;
		PickController plate = s.Item("Plate", rackSlot.transform.position, TagName.WeightsSmall, TagName.WeightsBar);
		Transform looseForm = Station.Child(plate.transform, "Loose", Vector3.zero);
		Transform barForm = Station.Child(plate.transform, "OnBar", Vector3.zero);
		foreach (Transform form in new[] { looseForm, barForm })
		{
			Kit.Sprite(form, "Back", Vector3.zero);
			Kit.Sprite(form, "Front", Vector3.zero);
		}
		barForm.gameObject.SetActive(false);
		plate.transform.SetParent(rackSlot.transform, true);
		EngineHost.Step(5);
		Assert.False(rackSlot.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(0.1f, looseForm.GetChild(0).localPosition.z, 4);

		Kit.DropOn(s, plate, barSlot.transform.position);
		Assert.Same(barSlot.transform, plate.transform.parent);
		Assert.False(looseForm.gameObject.activeSelf);
		Assert.True(barForm.gameObject.activeSelf);
		Assert.Equal(-1f, barForm.localScale.x);
		Assert.Equal(-0.05f, barForm.GetChild(1).localPosition.z, 4);
		Assert.Equal(0f, looseForm.GetChild(0).localPosition.z, 4);
		Assert.True(rackSlot.GetComponent<BoxCollider2D>().enabled);
		Assert.False(barSlot.GetComponent<BoxCollider2D>().enabled);
		Assert.True(nextSlot.GetComponent<BoxCollider2D>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BarbellStepsBetweenRackPositionsWhenDraggedUpOrDown()
	{
		Station s = Station.Build(Gym);
		List<Transform> rests = new List<Transform>();
		for (int i = 0; i < 3; i++)
			rests.Add(Station.Child(s.Rooms[Gym], "BarRest" + i, new Vector3(20f, 9f - i, 0f)));
		PickController bar = Kit.Prop(s, "Barbell", rests[1].position, 4f, 0.4f);
		bar.transform.SetParent(rests[1], true);
		BarPolygonCollider bpc = bar.gameObject.AddComponent<BarPolygonCollider>();
		bpc.barPositions = rests;
		bpc.leftLock = Kit.Sprite(s.Rooms[Gym], "LeftLock", new Vector3(18f, 8f, 0f));
		bpc.rightLock = Kit.Sprite(s.Rooms[Gym], "RightLock", new Vector3(22f, 8f, 0f));
		EngineHost.Step(5);

		EngineHost.Press(s.ScreenPoint(bar.transform.position));
		EngineHost.Step(1);
		Assert.Equal(18, bpc.leftLock.sortingOrder);
		EngineHost.Release();
		EngineHost.Step(1);
		Assert.Equal(16, bpc.rightLock.sortingOrder);

		s.Drag(bar.transform.position, bar.transform.position + Vector3.down);
		Assert.Same(rests[2], bar.transform.parent);
		Assert.Equal(rests[2].position, bar.transform.position);
		s.Drag(bar.transform.position, bar.transform.position + Vector3.up);
		Assert.Same(rests[1], bar.transform.parent);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PunchedBagSwingsAwayAndShowsAFadingDentWhereItWasHit()
	{
		Station s = Station.Build(Scene.Type.Bathroom, Scene.Type.ControlRoom, Scene.Type.Exterior, Scene.Type.Garage, Gym);
		s.Screen.SelectedScene = Gym;
		GameObject bag = new GameObject("PunchBag");
		bag.transform.position = new Vector3(210.5f, 8f, 0f);
		bag.AddComponent<SpriteRenderer>().sprite = Station.Art("PunchBag", 1.5f, 4f);
		bag.AddComponent<BoxCollider2D>();
		bag.AddComponent<Rigidbody2D>().gravityScale = 0f;
		PunchBag pb = bag.AddComponent<PunchBag>();
		pb.bagDent = Kit.Sprite(bag.transform, "Dent", Vector3.zero);
		pb.bagDent.enabled = false;
		pb.sound1 = Kit.Sound(s, "Punch");
		EngineHost.Step(5);

		s.Tap(new Vector3(210f, 7.2f, 0f));
		Assert.True(bag.transform.position.x > 210.5f);
		Assert.True(pb.bagDent.enabled);
		Assert.Equal(-1f, pb.bagDent.transform.localScale.x);
		Assert.Equal(-0.5f, pb.bagDent.transform.localPosition.x, 3);
		Assert.Equal(0.5f, pb.bagDent.transform.localPosition.y, 3);
		Assert.Contains("Punch", Kit.Audio(pb, "Punch").PlayedClips);
		EngineHost.Run(1.5f);
		Assert.True(pb.bagDent.enabled && pb.bagDent.color.a < 1f);
		EngineHost.Run(0.6f);
		Assert.False(pb.bagDent.enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void GlovesGoOnBothHandsFollowTheStanceAndComeOffAsAPair()
	{
		Station s = Station.Build(Gym);
		Transform room = s.Rooms[Gym];
		Container hook = Station.Slot("GloveHook", room, new Vector3(13f, 7f, 0f), TagName.BoxingGlove);
		Container seat = Station.Slot("Bench", room, new Vector3(26f, 5.5f, 0f), TagName.SittingArea, 1.5f);
		PickController pc = Kit.Holdable(s, "Gloves", hook.transform.position, TagName.CharHandL, TagName.CharHandR, TagName.BoxingGlove);
		GameObject go = pc.gameObject;
		go.transform.SetParent(hook.transform, true);
		SpriteRenderer glove = pc.MainSprite;
		Transform off = Station.Child(go.transform, "PairOff", Vector3.zero);
		BoxingGlove bg = go.AddComponent<BoxingGlove>();
		bg.OnHangerSprite = glove.sprite;
		bg.OnHandSprite = Station.Art("Glove on hand");
		bg.glovesOffRotation = off;
		bg.leftGloveOff = Kit.Sprite(off, "LeftOff", Vector3.zero);
		bg.rightGloveOff = Kit.Sprite(off, "RightOff", Vector3.zero);
		bg.leftGloveOff.enabled = bg.rightGloveOff.enabled = false;
		bg.sound1 = Kit.Sound(s, "Gloves on");
		CharController dad = Kit.Person(s, "Boxer", s.At(Gym, 20f, 5.5f));
		Hand hands = dad.GetComponentInChildren<Hand>();
		EngineHost.Step(5);

		Kit.DropOn(s, pc, dad.RightHand.container.transform.position);
		EngineHost.Step(1);
		GameObject other = hands.rightHandItem.gameObject;
		Assert.Same(pc, hands.leftHandItem);
		Assert.Same(hands.transform, go.transform.parent);
		Assert.Same(hands.transform, other.transform.parent);
		Assert.Equal((Vector2)dad.LeftHand.container.transform.position, (Vector2)go.transform.position);
		Assert.Equal((Vector2)dad.RightHand.container.transform.position, (Vector2)other.transform.position);
		Assert.True(glove.sprite == bg.OnHandSprite && glove.flipX);
		SpriteRenderer otherGlove = other.transform.GetChild(0).GetComponent<SpriteRenderer>();
		Assert.True(otherGlove.sprite == bg.OnHandSprite && !otherGlove.flipX);
		Assert.Contains("Gloves on", Kit.Audio(bg, "Gloves on").PlayedClips);

		Kit.DropOn(s, dad.GetComponent<PickController>(), seat.transform.position);
		Assert.Equal(290f, other.transform.GetChild(0).eulerAngles.z, 2);

		Kit.DropOn(s, pc, hook.transform.position);
		Assert.False(other);
		Assert.Same(hook.transform, go.transform.parent);
		Assert.Null(hands.leftHandItem);
		Assert.Null(hands.rightHandItem);
		Assert.True(glove.enabled && glove.sprite == bg.OnHangerSprite && !glove.flipX);
		Assert.False(bg.leftGloveOff.enabled);
		Assert.Empty(EngineHost.Exceptions);
	}
}
