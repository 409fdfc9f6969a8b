// J24: missions: pick one on the control-room monitor, drive out, rescue, come back (MissionButton,
// MissionControll, LetGoToMission, MoveCarBackToPlace, SoundAtArriving, ScreenChanging, TrashCanOnMission).
using UnityEngine;
using Xunit;
using Zalmera;

public class J24MissionTests : Kit
{
	// A part of a vehicle that answers taps; bare, its art is in its children.
	static PickController Part(string name, Transform truck, float x, float y, bool bare = false)
	{
		return Button(name, truck.TransformPoint(new Vector3(x, y, 0f)), bare ? 0f : 1f, 1f, truck);
	}

	// An arrow with its normal art (child 0) and its pressed art (child 1, hidden).
	static PickController Arrow(string name, Vector3 at)
	{
		// Passes 0 as a bare Part does, and the two child sprites below give it its art.
		PickController pc = Button(name, at, 0f);
		Sprite(pc, name + "Up");
		// The pressed art starts hidden, so only child 0 shows until the arrow is held, which the
		// mission test checks.
		Sprite(pc, name + "Down").gameObject.SetActive(false);
		return pc;
	}

	// A vehicle as the scene holds it: body, lights and siren, door, the hose in its socket with its rope;
	// the fire truck also has the water cannon and tank, the ladder and the bucket that rescues pets.
	FireAmbulanceTruck Truck(string name, Transform spot, LetGoToMission pets)
	{
		// A non-null pets marks the fire truck, and only it gets the tank, cannon, ladder and
		// bucket. The ambulance passes null.
		bool fire = pets != null;
		GameObject go = Child(spot, name).gameObject;
		// The object stays inactive while its components are added and wired. Unity starts
		// components on an inactive object only when it is activated at the end, so they start
		// with every field already set.
		go.SetActive(false);
		Transform t = go.transform;
		Sprite(t, name + "Body");
		FireAmbulanceTruck truck = go.AddComponent<FireAmbulanceTruck>();
		PickController siren = Part(name + "Siren", t, 1f, 3f, true);
		Sprite(siren, name + "LightL", false);
		Sprite(siren, name + "LightR", false);
		Add<EnableLightsAndSiren>(siren).sound1 = Sound("Siren", 4f);
		PickController door = Part(name + "Door", t, -1f, 1f);
		Add<TruckDoor>(door);
		ToggleAnimation doorToggle = Add<ToggleAnimation>(door);
		doorToggle.Anim = Add<Animator>(door);
		doorToggle.AnimatinName1 = "DoorOpen";
		doorToggle.AnimatinName2 = "DoorClose";
		// The hose sits in a WaterPipe slot on the truck and is made a child of that socket.
		Container socket = Station.Slot(name + "HoseSocket", t, new Vector3(3f, 1f, 0f), TagName.WaterPipe, 0.5f);
		PickController hose = Part(name + "Hose", socket.transform, 0f, 0f);
		// The rope's end is the hose, and the hose's limiter is given both the socket and this
		// rope.
		RopeController rope = Child(t, name + "Rope", 2.5f, 1f).gameObject.AddComponent<RopeController>();
		rope.line = Add<LineRenderer>(rope);
		rope.layerName = "S_PICK";
		rope.end = hose.gameObject;
		LimitingTheHose limit = Add<LimitingTheHose>(hose);
		limit.socket = socket;
		limit.rc = rope;
		limit.lineRenderer = rope.transform;
		Add<example>(hose).rc = rope;
		if (fire)
		{
			// Tank and cannon reference each other through wC and wL, and the tank also gets the
			// hose limiter as wP.
			WaterLevel tank = Child(t, name + "Tank", -2f, 1.5f).gameObject.AddComponent<WaterLevel>();
			tank.sound1 = Sound("Water Bubbling");
			tank.wP = limit;
			PickController cannon = Part(name + "Cannon", t, 0f, 2f, true);
			WaterCanon wc = tank.wC = Add<WaterCanon>(cannon);
			wc.canonOff = Sprite(cannon, "CannonOff");
			wc.canonOn = Sprite(cannon, "CannonOn", false);
			wc.ps = Particles(cannon, "Jet");
			wc.wL = tank;
			wc.sound1 = Sound("Water Cannon", 2f);
			PickController ladderBase = Part(name + "LadderBase", t, -3f, 3f);
			Ledder ladder = Add<Ledder>(ladderBase);
			ladder.Anim = Add<Animator>(ladderBase);
			ladder.AnimatinName1 = "LadderUp";
			ladder.AnimatinName2 = "LadderDown";
			ladder.ledder = Child(t, "LadderArt", -3f, 3f);
			// Builds the Arm, Joint and Basket chain under the ladder art.
			Child(Child(Child(ladder.ledder, "Arm"), "Joint"), "Basket");
			PickController rig = Part(name + "BucketRig", t, 0.22f, 0.21f, true);
			// The bucket rig's collider starts off. The mission test asserts that it is on at the
			// mission and off again after the trip home.
			Coll(rig).enabled = false;
			FollowMouseFiretruckBucket follow = Add<FollowMouseFiretruckBucket>(rig);
			// The bucket is a CatDog slot on the rig's Boom, and its collider is handed to the
			// ladder as bucketContainer.
			Container bucket = Station.Slot("Bucket", Child(rig, "Boom"), new Vector3(4f, 5f, 0f), TagName.CatDog);
			follow.bucket = bucket.transform;
			follow.pets = pets;
			ladder.bucketContainer = Coll(bucket);
		}
		go.SetActive(true);
		return truck;
	}

	[Fact]
	public void PickPetRescueDriveOutWithSirenAndComeHome()
	{
		Build(Scene.Type.ControlRoom, Scene.Type.Garage, Scene.Type.Mission, Scene.Type.Exterior);
		Transform control = s.Rooms[Scene.Type.ControlRoom], garage = s.Rooms[Scene.Type.Garage], mission = s.Rooms[Scene.Type.Mission];
		Transform rig = s.Screen.transform;

		// Control room: the alarm and the mission monitor with its arrows and start button.
		AlarmButton alarm = Alarm(Button("AlarmControlRoom", At(4f, 4f)));
		ScreenChanging monitor = Child(control, "MissionMonitor").gameObject.AddComponent<ScreenChanging>();
		monitor.leftButton = Arrow("MonitorLeft", At(16f, 10f));
		monitor.rightButton = Arrow("MonitorRight", At(18f, 10f));
		monitor.picturesRenderer = Sprite(control, "MissionPicture");
		monitor.garagePanel = Sprite(garage, "GaragePanel");
		// Four missions, each pairing a monitor picture, a garage picture and a scene type. Index
		// 1 pairs with the Mission scene, which the test drives to.
		Scene.Type[] kinds = { Scene.Type.Garage, Scene.Type.Mission, Scene.Type.Exterior, Scene.Type.Helipad };
		for (int i = 0; i < 4; i++)
		{
			monitor.missions.Add(Station.Art("Mission" + i));
			monitor.missionsGarage.Add(Station.Art("MissionGarage" + i));
			monitor.missionsScenes.Add(kinds[i]);
		}
		// The monitor starts on picture 0, so one tap on the right arrow selects index 1.
		monitor.picturesRenderer.sprite = monitor.missions[0];
		Child(control, "Missions").gameObject.AddComponent<MissionControll>();

		// Garage: the parking spot (its "Start" clip, the truck parking, sounds the arrival), the door lever
		// with its two outside switches, the go button.
		Transform parking = Child(garage, "CarPlace", 28f, 4f);
		Animator parkingAnim = Add<Animator>(parking);
		// Adds a "PlaySound" event at 0.9 on the parking spot's "Start" clip. The last assertion
		// counts one "Arriving" sound after the truck is parked again.
		parkingAnim.AddEvent("Start", 0.9f, "PlaySound");
		SoundAtArriving arrival = Add<SoundAtArriving>(parking);
		arrival.soundPlace = parking;
		arrival.sound1 = Sound("Arriving", 4f);
		PickController lever = Button("GarageLever", s.At(Scene.Type.Garage, 2f, 6f));
		GarageDoorLever doorLever = Add<GarageDoorLever>(lever);
		doorLever.Anim = Add<Animator>(lever);
		doorLever.AnimatinName1 = "LeverUp";
		doorLever.AnimatinName2 = "LeverDown";
		doorLever.AnimDoor = Sprite(garage, "GarageDoor").gameObject.AddComponent<Animator>();
		doorLever.AnimatinNameDoor1 = "DoorUp";
		doorLever.AnimatinNameDoor2 = "DoorDown";
		// The two outside switches are separate buttons in the Exterior scene. Each points back to
		// the lever as insideDoor and to the other's collider below.
		doorLever.up = Button("DoorUpSwitch", s.At(Scene.Type.Exterior, 2f, 6f)).gameObject.AddComponent<GarageDoorOpenBoth>();
		doorLever.down = Button("DoorDownSwitch", s.At(Scene.Type.Exterior, 3f, 6f)).gameObject.AddComponent<GarageDoorOpenBoth>();
		foreach (GarageDoorOpenBoth sw in new[] { doorLever.up, doorLever.down })
		{
			sw.Anim = Add<Animator>(sw);
			sw.AnimatinName = sw.name;
			sw.insideDoor = doorLever;
		}
		doorLever.up.otherSwitch = Coll(doorLever.down);
		doorLever.down.otherSwitch = Coll(doorLever.up);
		PickController go = Button("GoOnMission", s.At(Scene.Type.Garage, 36f, 10f));
		LetGoToMission letGo = Add<LetGoToMission>(go);

		// Mission: the road the vehicle drives in on, the house, what may be spawned, the way back.
		letGo.carPlace = parking;
		letGo.carAnimation = Child(mission, "CarAnimation", 20f, 4f).gameObject.AddComponent<Animator>();
		Child(letGo.carAnimation, "TruckSpot");
		letGo.came = rig;
		letGo.house = Sprite(mission, "House");
		for (int i = 0; i < 3; i++) letGo.houeseSprites.Add(Station.Art("House" + i));
		letGo.rightSideBush = Sprite(mission, "Bush");
		letGo.missionAssets = Child(mission, "MissionAssets");
		letGo.screenChanger = monitor;
		// Cat and dog templates stand far off screen at (-100, -100). The test later expects a
		// "(Clone)" of one of them under missionAssets.
		letGo.cat = Button("Cat", new Vector3(-100f, -100f, 0f)).gameObject;
		letGo.dog = Button("Dog", new Vector3(-100f, -100f, 0f)).gameObject;
		letGo.fire = Sprite(null, "Fire").gameObject;
		letGo.garageDoor = doorLever;
		letGo.dummyPick = Child(null, "DummyPick").gameObject;
		// dummyPick starts inactive. The test checks that it is on while the truck drives and off
		// once it has arrived.
		letGo.dummyPick.SetActive(false);
		letGo.backResetButton = Child(null, "BackResetButton").gameObject;

		// The fire truck gets letGo, so its bucket is wired to the mission's objects. The
		// ambulance passes null and gets no rescue parts.
		FireAmbulanceTruck fireTruck = Truck("FireTruck", parking, letGo);
		Transform outside = Child(s.Rooms[Scene.Type.Exterior], "OutsideParking", 20f, 4f);
		FireAmbulanceTruck ambulance = Truck("Ambulance", outside, null);

		PickController start = Button("MissionButton", At(24f, 10f));
		MissionButton missionButton = Add<MissionButton>(start);
		missionButton.screenChanger = monitor;
		missionButton.fireTruck = fireTruck;
		missionButton.ambulanceTruck = ambulance;
		missionButton.garageParking = parking;
		missionButton.outsideParking = outside;
		missionButton.allAlarmButton = alarm;
		missionButton.garagePic = Sprite(garage, "GaragePic", false);

		PickController back = Button("BackToStation", s.At(Scene.Type.Mission, 24f, 11f));
		MoveCarBackToPlace home = Add<MoveCarBackToPlace>(back);
		home.carAnimation = letGo.carAnimation;
		home.fireTruck = fireTruck;
		home.ambulanceTruck = ambulance;
		home.garageCarPlace = parking;
		home.limits = missionButton;
		home.ledder = fireTruck.GetComponentInChildren<FollowMouseFiretruckBucket>().transform;
		home.came = rig;
		home.objects = letGo;
		home.animationCarParking = parkingAnim;
		home.dummyPick = letGo.dummyPick;
		home.backResetButton = letGo.backResetButton;
		Step(2);
		// Two frames after setup, the garage panel already shows missionsGarage[1], before any
		// arrow is pressed.
		Assert.Same(monitor.missionsGarage[1], monitor.garagePanel.sprite);

		// Pick the pet rescue: the pressed arrow shows while held.
		Vector2 right = s.ScreenPoint(P(monitor.rightButton));
		// Press and release are separate calls with a frame each, so the held art can be checked
		// between them. After release the picture is missions[1].
		EngineHost.Press(right);
		Step(1);
		Assert.True(monitor.rightButton.transform.GetChild(1).gameObject.activeSelf);
		Assert.False(monitor.rightButton.transform.GetChild(0).gameObject.activeSelf);
		EngineHost.Release();
		Step(1);
		Assert.True(monitor.rightButton.transform.GetChild(0).gameObject.activeSelf);
		Assert.Same(monitor.missions[1], monitor.picturesRenderer.sprite);

		// The start button switches the alarm on and selects the Garage scene. It leaves each
		// truck under its own parking spot and shows the garage picture.
		Tap(start);
		Assert.True(alarm.isOn);
		Assert.Equal("On", alarm.garageSpeaker.CurrentState);
		Assert.Same(monitor.missionsGarage[1], monitor.garagePanel.sprite);
		Assert.Same(parking, fireTruck.transform.parent);
		Assert.Same(outside, ambulance.transform.parent);
		Assert.True(missionButton.garagePic.enabled);
		Assert.Equal(Scene.Type.Garage, s.Screen.SelectedScene);

		// Drive out: siren, door up, the truck leaves the garage and arrives at the mission.
		Tap(go);
		// Right after the go tap, dummyPick is on, the back button is hidden and one siren is
		// sounding.
		Assert.True(letGo.dummyPick.activeSelf);
		Assert.False(letGo.backResetButton.activeSelf);
		Assert.Equal(1, Sounding("Siren"));
		// At 0.6 s the lever is open, the door plays DoorUp and the parking spot plays GoOut.
		Run(0.6f);
		Assert.False(doorLever.closed);
		Assert.Equal("DoorUp", doorLever.AnimDoor.CurrentState);
		Assert.Equal("GoOut", parkingAnim.CurrentState);
		// By 1.6 s the truck is reparented at local zero under the car animation's first child.
		// The scene is Mission, and one pet clone has been spawned under missionAssets.
		Run(1f);
		Assert.Same(letGo.carAnimation.transform.GetChild(0), fireTruck.transform.parent);
		Assert.Equal(Vector3.zero, fireTruck.transform.localPosition);
		Assert.Equal("FirstMove", letGo.carAnimation.CurrentState);
		Assert.Equal(Scene.Type.Mission, s.Screen.SelectedScene);
		GameObject pet = letGo.spwnedObj;
		Assert.Same(letGo.missionAssets, pet.transform.parent);
		Assert.Contains(pet.name, new[] { "Cat(Clone)", "Dog(Clone)" });
		Assert.False(letGo.dummyPick.activeSelf);
		// By 3.2 s the back button shows, the camera rig's x matches the asserted sum to one
		// decimal, and the bucket collider is on.
		Run(1.6f);
		Assert.True(letGo.backResetButton.activeSelf);
		Assert.Equal(mission.position.x + s.Screen.camSize.x / 2f + 0.01f + 13f, rig.position.x, 1);
		Assert.True(fireTruck.GetComponentInChildren<FollowMouseFiretruckBucket>().GetComponent<BoxCollider2D>().enabled);

		// Spray the house with the cannon: the lever turns as the finger moves left.
		WaterCanon cannon = fireTruck.GetComponentInChildren<WaterCanon>();
		// Drags from the cannon's position to 2 units to its left.
		s.Drag(P(cannon), P(cannon) - new Vector3(2f, 0f, 0f));
		Assert.True(cannon.isCalled && cannon.canonOn.enabled && cannon.ps.isEmitting);
		Assert.Equal(1, Sounding("Water Cannon"));

		// Come home: the truck is parked again, the mission is cleared, the cannon stops.
		Tap(back);
		Assert.Equal("GoHome", letGo.carAnimation.CurrentState);
		Assert.True(letGo.dummyPick.activeSelf);
		// After 1.5 s more the truck is parked under the garage spot at local zero and the parking
		// spot is back on "Start". The pet clone is destroyed, so the Unity null check on it is
		// true, and spwnedObjects is empty.
		Run(1.5f);
		Assert.Equal(Scene.Type.Garage, s.Screen.SelectedScene);
		Assert.Equal(7.68f, rig.position.y, 3);
		Assert.Same(parking, fireTruck.transform.parent);
		Assert.Equal(Vector3.zero, fireTruck.transform.localPosition);
		Assert.Equal("Start", parkingAnim.CurrentState);
		Assert.True(pet == null);
		Assert.Empty(letGo.spwnedObjects);
		Assert.False(letGo.dummyPick.activeSelf);
		Assert.True(letGo.backResetButton.activeSelf);
		// The trip home also switches off the bucket collider, every siren light sprite and the
		// cannon's jet, sound and on-art.
		Assert.False(fireTruck.GetComponentInChildren<FollowMouseFiretruckBucket>().GetComponent<BoxCollider2D>().enabled);
		Assert.DoesNotContain(fireTruck.GetComponentInChildren<EnableLightsAndSiren>().GetComponentsInChildren<SpriteRenderer>(), l => l.enabled);
		Assert.False(cannon.isCalled || cannon.canonOn.enabled || cannon.ps.isEmitting);
		Assert.True(cannon.canonOff.enabled);
		Assert.Equal(0, Sounding("Water Cannon"));
		// The tank's y scale does not change during the second that follows, with the cannon
		// stopped.
		float water = cannon.wL.transform.localScale.y;
		Run(1f);
		Assert.Equal(water, cannon.wL.transform.localScale.y);
		Assert.Equal(0, Sounding("Siren")); // faded out
		Assert.Equal(1, Sounding("Arriving"));
	}

	[Fact]
	public void MissionTrashCanSwallowsWhatIsDroppedAndOpensOnATap()
	{
		Build(Scene.Type.Mission);
		PickController can = Button("MissionTrashCan", At(15f, 5f));
		TrashCanOnMission trash = Add<TrashCanOnMission>(can);
		trash.AnimatinName1 = "TrashOpen";
		trash.AnimatinName2 = "TrashClose";
		trash.sound1 = Sound("Trash Open");
		trash.sound2 = Sound("Trash Close");
		Animator anim = Add<Animator>(can);
		Container inside = Station.Slot("TrashInside", can.transform, new Vector3(0f, 1f, 0f), TagName.TrashCan);
		PickController cup = s.Item("PaperCup", At(24f, 5f), TagName.TrashCan);
		Step(2);

		// Dropped into the shut can: it opens for it and shuts again a second later.
		Drop(cup, P(inside));
		// The dropped cup is parented into the slot and scaled to half size.
		Assert.Same(inside.transform, cup.transform.parent);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), cup.transform.localScale);
		Assert.Equal("TrashOpen", anim.CurrentState);
		// 1.1 s after opening for the cup, the can has shut again.
		Run(1.1f);
		Assert.Equal("TrashClose", anim.CurrentState);

		// A tap opens it and switches its touch box off: a second tap finds nothing to take it.
		Tap(can);
		Assert.Equal("TrashOpen", anim.CurrentState);
		Tap(can);
		Assert.Equal("TrashOpen", anim.CurrentState);
		// Across the drop and both taps, exactly one open sound and no close sound are counted.
		Assert.True(Played("Trash Open") == 1 && Played("Trash Close") == 0);
	}

	[Fact]
	public void MissionTrashCanWithoutItsSoundsOpensOnATap()
	{
		Build(Scene.Type.Mission);
		// No sounds and no close animation name are set. The test checks that a tap still plays
		// TrashOpen.
		TrashCanOnMission trash = Tappable<TrashCanOnMission>("MissionTrashCan", At(15f, 5f));
		trash.AnimatinName1 = "TrashOpen";
		Station.Slot("TrashInside", trash.transform, new Vector3(0f, 1f, 0f), TagName.TrashCan);
		Step(2);

		Tap(trash);
		Assert.Equal("TrashOpen", State(trash));
	}
}
