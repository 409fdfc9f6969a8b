// J17: the gym (treadmill, dumbbell, weight plates, barbell, punching bag, boxing gloves).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public class J17GymTests : Kit
{
	/// <summary>
	/// Shorthand for the gym scene used by every test here.
	/// </summary>
	const Scene.Type Gym = Scene.Type.Gym;

	[Fact]
	public void TreadmillRunsWithACharacterOnItAndStopsWhenHeIsLifted()
	{
		Build(Gym);
		ThreadMill tm = Tappable<ThreadMill>("Treadmill", At(20f, 4f), 4f, 1.5f);
		tm.AnimatinName1 = "Run";
		tm.AnimatinName2 = "Stop";
		tm.onButton = Sprite(tm, "OnLight", false);
		tm.ps = Particles(tm, "Sweat");
		tm.sound1 = Sound("Belt");
		// The belt slot is 1.5 above the treadmill and accepts StandingArea, so the runner can
		// stand on it.
		Container belt = Station.Slot("Belt", tm.transform, new Vector3(0f, 1.5f, 0f), TagName.StandingArea);
		CharController dad = Person("Runner", At(12f, 5.5f));
		Container feet = dad.GetComponent<CharController>().Feet.container;
		Step(5);
		// A tap at this point, below and to the left of the treadmill's centre, toggles it.
		Vector3 button = At(18.5f, 3.5f);
		Drop(dad, P(belt));
		// While the runner is on the belt, his feet container refuses items.
		Assert.True(feet.DoNotAcceptAnything);
		s.Tap(button);
		// The first tap runs the belt, lights the button, starts sweat particles and plays the
		// belt loop on the treadmill. The second tap stops it all.
		Assert.True(State(tm) == "Run" && tm.onButton.enabled && tm.ps.isEmitting && Sounding("Belt", tm) > 0);
		s.Tap(button);
		Assert.False(State(tm) != "Stop" || tm.onButton.enabled || tm.ps.isEmitting || Sounding("Belt", tm) > 0);
		// The third tap starts the treadmill again, so lifting the runner can be shown to stop it
		// and to unlock his feet.
		s.Tap(button);
		s.Drag(P(dad), At(12f, 5.5f));
		Assert.False(State(tm) != "Stop" || Sounding("Belt", tm) > 0 || feet.DoNotAcceptAnything);
	}

	[Fact]
	public void DumbbellLeavesTheRackForAHandAndTiltsWithTheStance()
	{
		Build(Gym);
		Container rack = Slot("Rack", 14f, 4f, TagName.Dumbbells, 1.5f);
		Container seat = Slot("Bench", 26f, 5.5f, TagName.SittingArea, 1.5f);
		PickController bell = s.Item("Dumbbell", P(rack), TagName.CharHandR);
		bell.transform.SetParent(rack.transform, true);
		// The dumbbell's own sprite is kept, to check that it comes back once it leaves the rack.
		Sprite loose = bell.MainSprite.sprite;
		DumbbellController db = Add<DumbbellController>(bell);
		db.inDumbbellContainer = Station.Art("Dumbbell on rack");
		CharController dad = Person("Lifter", At(20f, 5.5f));
		Step(5);
		// On the rack the dumbbell shows its rack art with a 1 by 1.9 collider.
		Assert.True(bell.MainSprite.sprite == db.inDumbbellContainer && Coll(bell).size == new Vector2(1f, 1.9f));
		Drop(bell, P(dad.RightHand.container));
		// In the hand it gets its own sprite back, tilted to -20 degrees. When Dad sits, the tilt
		// becomes -85.
		Assert.True(bell.MainSprite.sprite == loose && Mathf.Abs(Z(bell.transform) + 20f) < 0.01f);
		Drop(dad, P(seat));
		Assert.Equal(-85f, Z(bell.transform), 2);
	}

	[Fact]
	public void PlateMovesFromTheRackOntoTheBarAndOpensTheNextSlot()
	{
		Build(Gym);
		Container rack = Slot("RackSmall", 14f, 5f, TagName.WeightsSmall);
		// While the plate is on the small rack, its back sprite is pushed to z 0.1.
		Add<WeightsController>(rack).backSpriteZ = 0.1f;
		Container bar = Slot("BarLeft", 24f, 6f, TagName.WeightsBar);
		Container next = Slot("BarLeft2", 23.5f, 6f, TagName.WeightsBar);
		Coll(next).enabled = false;
		// This bar slot is on the left side. It puts the front sprite at z -0.05 and opens the
		// next bar slot.
		WeightsController onBar = Add<WeightsController>(bar);
		onBar.leftContainerOnBar = true;
		onBar.frontSpriteZ = -0.05f;
		onBar.nextSlots = next.gameObject;
		PickController plate = s.Item("Plate", P(rack), TagName.WeightsBar);
		Transform loose = Child(plate, "Loose"), mounted = Child(plate, "OnBar");
		foreach (Transform form in new[] { loose, mounted })
		{
			Child(form, "Back");
			Child(form, "Front");
		}
		mounted.gameObject.SetActive(false);
		plate.transform.SetParent(rack.transform, true);
		Step(5);
		Assert.True(!On(rack) && loose.GetChild(0).localPosition.z == 0.1f);
		Drop(plate, P(bar));
		// On the bar the loose form hides and the mounted form shows, mirrored for the left side.
		// The rack z of the loose back sprite is reset to 0.
		Assert.True(!loose.gameObject.activeSelf && mounted.gameObject.activeSelf && mounted.localScale.x == -1f);
		Assert.True(mounted.GetChild(1).localPosition.z == -0.05f && loose.GetChild(0).localPosition.z == 0f);
		Assert.True(On(rack) && On(next) && !On(bar));
	}

	[Fact]
	public void BarbellStepsBetweenRackPositionsWhenDraggedUpOrDown()
	{
		Build(Gym);
		List<Transform> rests = new List<Transform>();
		for (int i = 0; i < 3; i++)
			rests.Add(Child(Room, "BarRest" + i, 20f, 9f - i));
		PickController bar = Button("Barbell", rests[1].position, 4f, 0.4f);
		bar.transform.SetParent(rests[1], true);
		BarPolygonCollider bpc = Add<BarPolygonCollider>(bar);
		bpc.barPositions = rests;
		bpc.leftLock = Sprite(bar, "LeftLock");
		bpc.rightLock = Sprite(bar, "RightLock");
		bpc.leftLock.transform.localPosition = Vector3.left;
		bpc.rightLock.transform.localPosition = Vector3.right;
		Step(5);
		Hold(bar, P(bar) + Vector3.down, 15);
		// Held one unit lower over 15 steps, the bar snaps to the lowest rest, and its left lock
		// is drawn at order 18.
		Assert.True(bpc.leftLock.sortingOrder == 18 && P(bar) == rests[2].position);
		Release();
		// On release the bar is parented to that rest, with its right lock at order 16. Dragging
		// it up returns it to the middle rest.
		Assert.True(bpc.rightLock.sortingOrder == 16 && bar.transform.parent == rests[2]);
		s.Drag(P(bar), P(bar) + Vector3.up);
		Assert.Same(rests[1], bar.transform.parent);
	}

	[Fact]
	public void PunchedBagSwingsAwayAndShowsAFadingDentWhereItWasHit()
	{
		// Several scenes are built and the gym is selected, so the bag is placed by world
		// coordinates far to the right.
		Build(Scene.Type.Bathroom, Scene.Type.ControlRoom, Scene.Type.Exterior, Scene.Type.Garage, Gym);
		s.Screen.SelectedScene = Gym;
		GameObject bag = new GameObject("PunchBag");
		bag.transform.position = new Vector3(210.5f, 8f, 0f);
		bag.AddComponent<SpriteRenderer>().sprite = Station.Art("PunchBag", 1.5f, 4f);
		bag.AddComponent<BoxCollider2D>();
		bag.AddComponent<Rigidbody2D>().gravityScale = 0f;
		PunchBag pb = bag.AddComponent<PunchBag>();
		pb.bagDent = Sprite(bag.transform, "Dent", false);
		pb.sound1 = Sound("Punch");
		Step(5);
		// The tap lands left of the bag's centre and below it. The bag swings right, and the dent
		// appears mirrored at local (-0.5, 0.5), with one punch sound.
		s.Tap(new Vector3(210f, 7.2f, 0f));
		Assert.True(bag.transform.position.x > 210.5f && pb.bagDent.enabled && pb.bagDent.transform.localScale.x == -1f);
		Assert.True((Vector2)pb.bagDent.transform.localPosition == new Vector2(-0.5f, 0.5f) && Played("Punch", pb) == 1);
		// The dent fades during the first 1.5 seconds and is hidden 0.6 seconds later.
		Run(1.5f);
		Assert.True(pb.bagDent.enabled && pb.bagDent.color.a < 1f);
		Run(0.6f);
		Assert.False(pb.bagDent.enabled);
	}

	[Fact]
	public void GlovesGoOnBothHandsFollowTheStanceAndComeOffAsAPair()
	{
		Build(Gym);
		Container hook = Slot("GloveHook", 13f, 7f, TagName.BoxingGlove);
		Container seat = Slot("Bench", 26f, 5.5f, TagName.SittingArea, 1.5f);
		PickController pc = Holdable("Gloves", P(hook), TagName.CharHandR, TagName.BoxingGlove);
		pc.transform.SetParent(hook.transform, true);
		SpriteRenderer glove = pc.MainSprite;
		BoxingGlove bg = Add<BoxingGlove>(pc);
		bg.OnHangerSprite = glove.sprite;
		bg.OnHandSprite = Station.Art("Glove on hand");
		bg.glovesOffRotation = Child(pc, "PairOff");
		bg.leftGloveOff = Sprite(bg.glovesOffRotation, "LeftOff", false);
		bg.rightGloveOff = Sprite(bg.glovesOffRotation, "RightOff", false);
		bg.sound1 = Sound("Gloves on");
		CharController dad = Person("Boxer", At(20f, 5.5f));
		Hand hands = dad.GetComponentInChildren<Hand>();
		Step(5);

		// Dropped on the right hand, the gloves become the left-hand item, and a second glove is
		// made for the right hand. Both are parented to the hands.
		Drop(pc, P(dad.RightHand.container));
		Step(1);
		Transform other = hands.rightHandItem.transform;
		SpriteRenderer otherGlove = other.GetChild(0).GetComponent<SpriteRenderer>();
		Assert.True(hands.leftHandItem == pc && pc.transform.parent == hands.transform && other.parent == hands.transform);
		// Both gloves show the on-hand art, with only the left one flipped. The sound plays once.
		Assert.True(glove.sprite == bg.OnHandSprite && glove.flipX && otherGlove.sprite == bg.OnHandSprite && !otherGlove.flipX && Played("Gloves on", bg) == 1);
		Drop(dad, P(seat));
		// When Dad sits, the right glove's sprite turns to 290 degrees.
		Assert.Equal(290f, other.GetChild(0).eulerAngles.z, 2);
		Drop(pc, P(hook));
		// Hung back up, the pair leaves both hands empty and destroys the second glove. The first
		// glove returns to its hanger art, unflipped.
		Assert.True(!other && pc.transform.parent == hook.transform && hands.leftHandItem == null && hands.rightHandItem == null);
		Assert.True(glove.enabled && glove.sprite == bg.OnHangerSprite && !glove.flipX && !bg.leftGloveOff.enabled);
	}

	[Fact]
	public void TreadmillAndPunchBagWithoutTheirSoundsStillWork()
	{
		Build(Gym);
		ThreadMill tm = Tappable<ThreadMill>("Treadmill", At(20f, 4f), 4f, 1.5f);
		tm.AnimatinName1 = "Run";
		tm.AnimatinName2 = "Stop";
		tm.onButton = Sprite(tm, "OnLight", false);
		tm.ps = Particles(tm, "Sweat");
		Container belt = Station.Slot("Belt", tm.transform, new Vector3(0f, 1.5f, 0f), TagName.StandingArea);
		// The scene starts with the runner on the belt.
		CharController dad = Person("Runner", P(belt));
		dad.transform.SetParent(belt.transform, true);
		GameObject bag = new GameObject("PunchBag");
		bag.transform.position = At(27f, 8f);
		bag.AddComponent<SpriteRenderer>().sprite = Station.Art("PunchBag", 1.5f, 4f);
		bag.AddComponent<BoxCollider2D>();
		bag.AddComponent<Rigidbody2D>().gravityScale = 0f;
		PunchBag pb = bag.AddComponent<PunchBag>();
		pb.bagDent = Sprite(pb, "Dent", false);
		Step(5);
		s.Drag(P(dad), At(12f, 5.5f));
		Assert.NotSame(belt.transform, dad.transform.parent);
		Drop(dad, P(belt));
		s.Tap(At(18.5f, 3.5f));
		Assert.True(State(tm) == "Run" && tm.ps.isEmitting);
		s.Tap(At(18.5f, 3.5f));
		s.Drag(P(dad), At(12f, 5.5f));
		Assert.False(State(tm) != "Stop" || tm.ps.isEmitting || dad.Feet.container.DoNotAcceptAnything);
		// A tap left of the bag's centre swings it to the right and shows the dent, even without a
		// punch sound.
		s.Tap(At(26.5f, 7.2f));
		Assert.True(P(pb).x > At(27f, 8f).x && pb.bagDent.enabled);
	}
}
