// J20: vehicles (light bar and siren, air horn, station clock, ladder, bucket, back door, arrival sound).
using UnityEngine;
using Xunit;
using Zalmera;

public class J20VehicleTests : GameTest
{
	const Scene.Type G = Scene.Type.Garage, M = Scene.Type.Mission;

	[Fact]
	public void LightBarSirenHornAndClockAnswerTapsAndDrags()
	{
		Station s = Station.Build(G);
		EnableLightsAndSiren bar = Kit.Tappable<EnableLightsAndSiren>(s, "LightBar", s.At(G, 14f, 10f), 2f, 0.5f);
		SpriteRenderer light = Kit.Sprite(bar.transform, "BlueLight", Vector3.zero, false);
		bar.sound1 = Kit.Sound(s, "Siren");
		AirHornLeverMotion horn = Kit.Tappable<AirHornLeverMotion>(s, "HornLever", s.At(G, 20f, 8f), 3f, 1f);
		horn.leverHandler = Station.Child(horn.transform, "Handle", Vector3.right);
		horn.airHornBlink = Kit.Sprite(s.Rooms[G], "HornBlink", new Vector3(20f, 12f, 0f));
		horn.sound1 = Kit.Sound(s, "Air horn");
		ClockFiretruck clock = Kit.Tappable<ClockFiretruck>(s, "Clock", s.At(G, 26f, 10f));
		clock.secondHand = Station.Child(clock.transform, "Seconds", Vector3.zero);
		clock.minuteHand = Station.Child(clock.transform, "Minutes", Vector3.zero);
		clock.hourHand = Station.Child(clock.transform, "Hours", Vector3.zero);
		clock.lights = Station.Child(clock.transform, "ClockLights", Vector3.zero);
		clock.lights.gameObject.SetActive(false);
		clock.loop = Kit.Sound(s, "Clock alarm");
		EngineHost.Step(5);

		Kit.Tap(s, bar);
		EngineHost.Run(0.55f);
		Assert.True(light.enabled);
		EngineHost.Run(0.5f);
		Assert.False(light.enabled || Kit.Heard(bar, "Siren"));
		Kit.Tap(s, bar);
		Assert.True(Kit.Heard(bar, "Siren"));
		Kit.Tap(s, bar);
		EngineHost.Run(1f);
		Assert.False(light.enabled || Kit.Heard(bar, "Siren"));

		Vector3 pivot = horn.transform.position;
		s.Drag(pivot + Vector3.right, pivot + new Vector3(-1f, 1f, 0f), 15);
		Assert.Equal(135f, Kit.Z(horn.transform), 2);
		Assert.Equal(0f, horn.leverHandler.eulerAngles.z, 2);
		Assert.True(Kit.Heard(horn, "Air horn") && !horn.airHornBlink.enabled);
		EngineHost.Run(3f);
		Assert.False(Kit.Audio(horn, "Air horn").isPlaying);

		Kit.Tap(s, clock);
		Assert.True(Kit.Heard(clock, "Clock alarm"));
		EngineHost.Run(1f);
		Assert.InRange(Kit.Z(clock.secondHand), -30f, -20f);
		Assert.Equal(-2f, Kit.Z(clock.minuteHand), 2);
		Kit.Tap(s, clock);
		float second = Kit.Z(clock.secondHand);
		EngineHost.Run(0.5f);
		Assert.Equal(second, Kit.Z(clock.secondHand));
		Assert.False(clock.lights.gameObject.activeSelf || Kit.Heard(clock, "Clock alarm"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LadderRaisesTheBucketWhichChasesThePointerAndTheBackDoorGatesTheSeats()
	{
		Station s = Station.Build(M);
		Ledder ladder = Kit.Tappable<Ledder>(s, "Ladder", s.At(M, 24f, 11f), 3f, 0.5f);
		Transform arm = Station.Child(ladder.transform, "Arm", Vector3.zero);
		Transform basket = Station.Child(Station.Child(arm, "Joint", Vector3.right), "Basket", Vector3.zero);
		ladder.ledder = ladder.transform;
		ladder.AnimatinName1 = "Raise";
		ladder.AnimatinName2 = "Lower";
		Container cage = Station.Slot("Cage", basket, Vector3.zero, TagName.Characters);
		ladder.bucketContainer = cage.GetComponent<BoxCollider2D>();
		EngineHost.Step(5);
		Kit.Tap(s, ladder);
		Assert.False(Kit.State(ladder) != "Raise" || ladder.bucketContainer.enabled || ladder.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(-1.71662f, cage.dropPoint.y, 4);
		EngineHost.Run(1.3f);
		Assert.InRange(Kit.Z(arm), 5.5f, 6.1f);
		Assert.InRange(Kit.Z(basket), -6.1f, -5.5f);
		Assert.True(ladder.bucketContainer.enabled && ladder.GetComponent<BoxCollider2D>().enabled);
		Kit.Tap(s, ladder);
		EngineHost.Run(1.3f);
		Assert.True(Kit.State(ladder) == "Lower" && cage.dropPoint.y == 0f && Kit.Z(arm) < 0.5f);

		PickController truck = Kit.Prop(s, "Truck", s.At(M, 2f, 5f), 20f, 2f);
		truck.transform.SetParent(s.Rooms[M], true);
		FollowMouseFiretruckBucket follow = truck.gameObject.AddComponent<FollowMouseFiretruckBucket>();
		follow.bucket = Station.Slot("Bucket", truck.transform, new Vector3(12f, 4f, 0f), TagName.Characters).transform;
		Station.Child(follow.bucket, "Rescuer", Vector3.zero);
		follow.pets = Kit.Prop(s, "GoToMission", s.At(M, 28f, 12f)).gameObject.AddComponent<LetGoToMission>();
		PickController cat = Kit.Prop(s, "Cat", s.At(M, 22f, 9f));
		follow.pets.spwnedObj = cat.gameObject;
		ToggleAnimation door = Kit.Tappable<ToggleAnimation>(s, "BackDoor", s.At(M, 16f, 8f), 1f, 2f);
		door.gameObject.AddComponent<TruckDoor>();
		door.AnimatinName1 = "DoorOpen";
		Container seats = Station.Slot("Seats", door.transform, Vector3.zero, TagName.Characters);
		seats.gameObject.AddComponent<TruckContainer>();
		Transform place = Station.Child(s.Rooms[M], "Place", Vector3.zero);
		Station.Child(place, "Seat", Vector3.zero);
		seats.gameObject.AddComponent<ContainerSlipToPosition>().positions.Add(place);
		SoundAtArriving arrival = Station.Child(s.Rooms[M], "Arrival", Vector3.zero).gameObject.AddComponent<SoundAtArriving>();
		arrival.soundPlace = Station.Child(arrival.transform, "Siren place", Vector3.zero);
		arrival.sound1 = Kit.Sound(s, "Arriving");
		EngineHost.Step(2);

		Kit.Hold(s, s.At(M, 11.5f, 5f), s.At(M, 22f, 5f), 40);
		Kit.Release();
		Assert.InRange(follow.bucket.position.x, s.At(M, 21.4f, 0f).x, s.At(M, 21.9f, 0f).x);
		Assert.False(cat.disableMove);

		// The door and arrival clips call these as animation events.
		arrival.SendMessage("PlaySound");
		Assert.True(Kit.Heard(arrival.soundPlace, "Arriving"));
		Kit.Tap(s, door);
		door.SendMessage("DisableBoxCollider");
		Assert.False(seats.GetComponent<BoxCollider2D>().enabled);
		door.SendMessage("EnableBoxCollider");
		Assert.True(seats.GetComponent<BoxCollider2D>().enabled);
		Kit.Tap(s, door);
		door.SendMessage("DisableBoxCollider");
		door.SendMessage("EnableBoxCollider");
		Assert.False(seats.GetComponent<BoxCollider2D>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}
}
