// J20: vehicles (light bar and siren, air horn, station clock, ladder, bucket, back door); the arrival sound is in J24.
using UnityEngine;
using Xunit;
using Zalmera;

public class J20VehicleTests : Kit
{
	const Scene.Type G = Scene.Type.Garage, M = Scene.Type.Mission;

	[Fact]
	public void LightBarSirenHornAndClockAnswerTapsAndDrags()
	{
		Build(G);
		EnableLightsAndSiren bar = Tappable<EnableLightsAndSiren>("LightBar", At(14f, 10f), 2f, 0.5f);
		// The blue light starts disabled.
		SpriteRenderer light = Sprite(bar, "BlueLight", false);
		bar.sound1 = Sound("Siren");
		AirHornLeverMotion horn = Tappable<AirHornLeverMotion>("HornLever", At(20f, 8f), 3f, 1f);
		horn.leverHandler = Station.Child(horn.transform, "Handle", Vector3.right);
		horn.airHornBlink = Sprite(Room, "HornBlink");
		horn.sound1 = Sound("Air horn");
		ClockFiretruck clock = Clock(true);
		Step(5);

		// First tap: the light is on at 0.55 s, and by 1.05 s it is off and the siren is silent. A
		// second tap starts the siren at once, and a third stops both within a second.
		Tap(bar);
		Run(0.55f);
		Assert.True(light.enabled);
		Run(0.5f);
		Assert.False(light.enabled || Sounding("Siren", bar) > 0);
		Tap(bar);
		Assert.True(Sounding("Siren", bar) > 0);
		Tap(bar);
		Run(1f);
		Assert.False(light.enabled || Sounding("Siren", bar) > 0);

		Vector3 pivot = P(horn);
		// The drag runs from one unit right of the pivot to (-1, 1) from it, and atan2(1, -1) is
		// 135 degrees, the angle the lever takes. The handle keeps a world z of 0.
		s.Drag(pivot + Vector3.right, pivot + new Vector3(-1f, 1f, 0f), 15);
		Assert.Equal(135f, Z(horn.transform), 2);
		Assert.Equal(0f, horn.leverHandler.eulerAngles.z, 2);
		Assert.True(Sounding("Air horn", horn) > 0 && !horn.airHornBlink.enabled);
		Run(3f);
		Assert.False(Source(horn, "Air horn").isPlaying);

		Tap(clock);
		Assert.True(Sounding("Clock alarm", clock) > 0);
		Run(1f);
		// One second after the tap, the second hand is between -20 and -30 degrees and the minute
		// hand at -2.
		Assert.InRange(Z(clock.secondHand), -30f, -20f);
		Assert.Equal(-2f, Z(clock.minuteHand), 2);
		Tap(clock);
		// Once the clock is stopped, the second hand keeps the angle read here.
		float second = Z(clock.secondHand);
		Run(0.5f);
		Assert.Equal(second, Z(clock.secondHand));
		Assert.False(clock.lights.gameObject.activeSelf || Sounding("Clock alarm", clock) > 0);
	}

	/// <summary>
	/// With sound false, loop is never assigned; the no-sound clock test uses that.
	/// </summary>
	ClockFiretruck Clock(bool sound)
	{
		ClockFiretruck clock = Tappable<ClockFiretruck>("Clock", At(26f, 10f));
		clock.secondHand = Child(clock, "Seconds");
		clock.minuteHand = Child(clock, "Minutes");
		clock.hourHand = Child(clock, "Hours");
		clock.lights = Child(clock, "ClockLights");
		clock.lights.gameObject.SetActive(false);
		if (sound) clock.loop = Sound("Clock alarm");
		return clock;
	}

	[Fact]
	public void ClockWithoutItsSoundRunsAndStops()
	{
		Build(G);
		ClockFiretruck clock = Clock(false);
		Step(5);
		Tap(clock);
		Run(1f);
		Assert.True(Z(clock.secondHand) < -20f && clock.lights.gameObject.activeSelf);
		Tap(clock);
		float second = Z(clock.secondHand);
		Run(0.5f);
		Assert.False(Z(clock.secondHand) != second || clock.lights.gameObject.activeSelf);
	}

	[Fact]
	public void LadderRaisesTheBucketWhichChasesThePointerAndTheBackDoorGatesTheSeats()
	{
		Build(M);
		Ledder ladder = Tappable<Ledder>("Ladder", At(24f, 11f), 3f, 0.5f);
		Transform arm = Child(ladder, "Arm");
		Transform basket = Child(Station.Child(arm, "Joint", Vector3.right), "Basket");
		ladder.ledder = ladder.transform;
		ladder.AnimatinName1 = "Raise";
		ladder.AnimatinName2 = "Lower";
		Container cage = Station.Slot("Cage", basket, Vector3.zero, TagName.Characters);
		ladder.bucketContainer = Coll(cage);
		Step(5);
		Tap(ladder);
		// Right after the tap, the bucket collider is off and the ladder reports off; both come
		// back on when the raise ends 1.3 s later.
		Assert.False(State(ladder) != "Raise" || ladder.bucketContainer.enabled || On(ladder));
		Assert.Equal(-1.71662f, cage.dropPoint.y, 4);
		Run(1.3f);
		// The raised arm sits near +6 degrees and the basket near -6, about the opposite angle.
		Assert.InRange(Z(arm), 5.5f, 6.1f);
		Assert.InRange(Z(basket), -6.1f, -5.5f);
		Assert.True(ladder.bucketContainer.enabled && On(ladder));
		Tap(ladder);
		Run(1.3f);
		// Lowering puts the cage's drop point back to y 0 and the arm below 0.5 degrees.
		Assert.True(State(ladder) == "Lower" && cage.dropPoint.y == 0f && Z(arm) < 0.5f);

		PickController truck = Button("Truck", At(2f, 5f), 20f, 2f);
		// The truck is reparented to Room and keeps its world position.
		truck.transform.SetParent(Room, true);
		FollowMouseFiretruckBucket follow = Add<FollowMouseFiretruckBucket>(truck);
		follow.bucket = Station.Slot("Bucket", truck.transform, new Vector3(12f, 4f, 0f), TagName.Characters).transform;
		Child(follow.bucket, "Rescuer");
		follow.pets = Add<LetGoToMission>(Button("GoToMission", At(28f, 12f)));
		PickController cat = Button("Cat", At(22f, 9f));
		follow.pets.spwnedObj = cat.gameObject;
		ToggleAnimation door = Tappable<ToggleAnimation>("BackDoor", At(16f, 8f), 1f, 2f);
		Add<TruckDoor>(door);
		door.AnimatinName1 = "DoorOpen";
		door.AnimatinName2 = "DoorClose";
		foreach (string clip in new[] { "DoorOpen", "DoorClose" })
		{
			door.GetComponent<Animator>().AddEvent(clip, 0f, "DisableBoxCollider");
			door.GetComponent<Animator>().AddEvent(clip, 1f, "EnableBoxCollider");
		}
		Container seats = Station.Slot("Seats", door.transform, Vector3.zero, TagName.Characters);
		Add<TruckContainer>(seats);
		Transform place = Child(Room, "Place");
		Child(place, "Seat");
		Add<ContainerSlipToPosition>(seats).positions.Add(place);
		Step(2);

		// A 40-step drag from x 11.5 to 22 leaves the bucket between x 21.4 and 21.9.
		s.Drag(At(11.5f, 5f), At(22f, 5f), 40);
		Assert.InRange(follow.bucket.position.x, At(21.4f, 0f).x, At(21.9f, 0f).x);
		Assert.False(cat.disableMove);

		// The door's clips switch the seats off as they start and on at their end if the door is open.
		Assert.True(On(seats));
		// Each door clip disables the seats at its start. Opening the door turns them back on at
		// the end, but after closing they stay off.
		Tap(door);
		Step(2);
		Assert.False(On(seats));
		Run(1f);
		Assert.True(On(seats));
		Tap(door);
		Run(1.1f);
		Assert.False(On(seats));
	}
}
