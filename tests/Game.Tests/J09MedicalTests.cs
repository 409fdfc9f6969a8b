// J09: medical care: thermometer, casts, otoscope, heart monitor with the ambulance door, bandage.
using UnityEngine;
using Xunit;
using Zalmera;

public class J09MedicalTests : GameTest
{
	Station s;
	CharController mom;

	PickController Item(string name, float x, params TagName[] targets)
	{
		return s.Item(name, s.At(Scene.Type.Garage, x, 4f), targets);
	}

	[Fact]
	public void PatientIsMeasuredCastExaminedBandagedAndMonitored()
	{
		s = Station.Build(Scene.Type.Garage);
		mom = HeadKit.Person(s, s.At(Scene.Type.Garage, 16f, 7.5f), CharController.CharacterType.MOM);
		Container bed = Station.Slot("Ambulance bed", s.Rooms[Scene.Type.Garage], new Vector3(12f, 6f, 0f), TagName.SleepingArea, 1.5f);
		mom.GetComponent<PickController>().targetContainers.Add(new PickController.TargetContainer { tagName = TagName.SleepingArea });

		PickController thermo = Item("Thermometer", 19f, TagName.CharMouth);
		Thermometer th = thermo.gameObject.AddComponent<Thermometer>();
		th.spriteStages = new Sprite[6];
		for (int i = 0; i < 6; i++) th.spriteStages[i] = Station.Art("Thermometer " + i);
		thermo.MainSprite.sprite = th.spriteStages[0];
		th.audio = HeadKit.Sound(s, "Measuring");
		th.rayCastFilter = LayerMask.GetMask("L_INTERACT");
		PickController cast = Item("Arm cast", 21f, TagName.CharHandL, TagName.CharHandR);
		HandleCast hc = cast.gameObject.AddComponent<HandleCast>();
		hc.audio = HeadKit.Sound(s, "Cast on");
		PickController scope = Item("Otoscope", 23f, TagName.CharHandL, TagName.CharHandR);
		Otoscope os = scope.gameObject.AddComponent<Otoscope>();
		os.sound = HeadKit.Sound(s, "Ear beep");
		os.LoopTheSound = true;
		PickController monitor = s.Item("Heart monitor", s.At(Scene.Type.Garage, 12f, 9f));
		monitor.disableMove = true;
		HeartRateMonitor hm = monitor.gameObject.AddComponent<HeartRateMonitor>();
		hm.ambulanceSleep = bed;
		hm.Anim = monitor.gameObject.AddComponent<Animator>();
		hm.AnimatinName1 = "HeartOn";
		hm.AnimatinName2 = "HeartOff";
		hm.sound1 = HeadKit.Sound(s, "Heartbeat");
		PickController door = s.Item("Ambulance door", s.At(Scene.Type.Garage, 14f, 10.5f));
		door.disableMove = true;
		AmbulanceSlideDoor sd = door.gameObject.AddComponent<AmbulanceSlideDoor>();
		sd.Anim = door.gameObject.AddComponent<Animator>();
		sd.AnimatinName1 = "DoorOpen";
		sd.AnimatinName2 = "DoorClose";
		sd.sound1 = HeadKit.Sound(s, "Door open");
		sd.sound2 = HeadKit.Sound(s, "Door close");
		sd.heartMonitor = hm;
		// Worn boots in the feet slot (left boot first; a new pair replaces them, so the slot takes
		// several), and a leg cast.
		mom.Feet.container.AcceptMultipleObj = true;
		mom.Feet.container.gameObject.AddComponent<Feet>();
		mom.Feet.container.gameObject.AddComponent<OverriderSortOrder>().sortingOrder = 500;
		PickController boots = Item("Boots", 27f, TagName.CharFeet);
		AutShoeItem shoes = boots.gameObject.AddComponent<AutShoeItem>();
		SpriteRenderer leftBoot = HeadKit.Sprite(boots.transform, "Left boot");
		shoes.leftShoe = leftBoot.transform;
		shoes.rightShoe = HeadKit.Sprite(boots.transform, "Right boot").transform;
		boots.transform.SetParent(mom.Feet.container.transform, false);
		PickController leg = Item("Leg cast", 27f, TagName.CharFeet);
		HeadKit.Sprite(leg.transform, "Leg cast plaster");
		leg.gameObject.AddComponent<LegCast>().audio = HeadKit.Sound(s, "Leg cast on");
		PickController bandage = Item("Bandage", 25f, TagName.CharOutfit);
		bandage.gameObject.AddComponent<Bandage>().audio = HeadKit.Sound(s, "Wrap");
		EngineHost.Step(2);

		// The thermometer goes into the mouth, tilted, and climbs through its stages with a sound.
		HeadKit.Put(s, thermo, mom.Mouth.container);
		Assert.Same(mom.Mouth.container.transform, thermo.transform.parent);
		Assert.Equal(new Vector3(-0.41f, -0.22f, -0.021f), thermo.transform.localPosition);
		Assert.Equal(233f, thermo.transform.localEulerAngles.z, 1);
		EngineHost.Run(1.5f);
		Assert.Same(th.spriteStages[5], thermo.MainSprite.sprite);
		Assert.True(HeadKit.Played("Measuring"));

		// A left-drawn cast in the right hand is mirrored and posed for a standing mother.
		HeadKit.Put(s, cast, mom.RightHand.container);
		Assert.Same(mom.RightHand.container.transform, cast.transform.parent);
		Assert.Equal(new Vector3(-0.065f, -0.04f, 0f), cast.transform.localPosition);
		Assert.Equal(-1f, cast.transform.localScale.x);
		Assert.True(HeadKit.Played("Cast on"));

		// The otoscope beeps while held close to the ear, and stops when let go on the floor.
		AudioSource beep = scope.GetComponentInChildren<AudioSource>();
		EngineHost.Press(s.ScreenPoint(scope.transform.position));
		EngineHost.Step(1);
		Vector3 ear = mom.Glasess.container.transform.position - new Vector3(0.5f, 0.3f, 0f);
		for (int i = 1; i <= 20; i++)
		{
			EngineHost.Move(s.ScreenPoint(Vector3.Lerp(scope.transform.position, ear - Vector3.up, i / 20f)));
			EngineHost.Step(1);
		}
		Assert.True(beep.isPlaying);
		Assert.Equal(-1f, scope.transform.localScale.x);
		EngineHost.Move(s.ScreenPoint(s.At(Scene.Type.Garage, 23f, 4f)));
		EngineHost.Step(1);
		EngineHost.Release();
		EngineHost.Step(1);
		Assert.False(beep.isPlaying);

		// A leg cast dropped left of the feet goes on the left foot in place of its boot.
		HeadKit.Put(s, leg, mom.Feet.container.transform.position - new Vector3(0.2f, 0f, 0f));
		EngineHost.Run(0.2f);
		Assert.Same(mom.transform, leg.transform.parent);
		Assert.Equal(mom.Feet.container.transform.position + new Vector3(-0.55f, 0.41f, -0.03f), leg.transform.position);
		Assert.Equal(0.93f, leg.transform.localScale.x, 3);
		Assert.False(leftBoot.enabled);
		Assert.True(mom.Feet.container.DoNotAcceptAnything);
		Assert.True(HeadKit.Played("Leg cast on"));

		// The bandage wraps her: hands and mouth are emptied and locked, hair and feet hidden.
		HeadKit.Put(s, bandage, mom.Outfit.container);
		Assert.Same(mom.Outfit.container.transform, bandage.transform.parent);
		Assert.True(HeadKit.Played("Wrap"));
		Assert.Null(cast.GetComponentInParent<CharController>());
		Assert.Null(thermo.GetComponentInParent<CharController>());
		Assert.Equal(0f, thermo.transform.localEulerAngles.z);
		Assert.True(mom.RightHand.container.DoNotAcceptAnything && mom.Mouth.container.DoNotAcceptAnything && mom.Hat.container.DoNotAcceptAnything);
		Assert.False(mom.Hair.container.GetComponentInChildren<SpriteRenderer>().enabled);
		Assert.False(mom.Feet.container.gameObject.activeSelf);
		Assert.Null(leg.transform.parent);
		Assert.True(leftBoot.enabled);
		EngineHost.Run(1.5f);
		Assert.Same(th.spriteStages[1], thermo.MainSprite.sprite);
		// On the ambulance bed the monitor can be switched on; the sliding door lets its beep out.
		s.Drag(mom.transform.position - Vector3.up, bed.transform.position - Vector3.up, 20);
		Assert.Same(bed.transform, mom.transform.parent);
		s.Tap(monitor.transform.position);
		Assert.True(hm.isOn);
		Assert.Equal("HeartOn", hm.Anim.CurrentState);
		Assert.False(hm.ac1.Mute);
		s.Tap(door.transform.position);
		Assert.Equal("DoorOpen", sd.Anim.CurrentState);
		Assert.True(HeadKit.Played("Door open"));
		s.Tap(door.transform.position);
		Assert.Equal("DoorClose", sd.Anim.CurrentState);
		Assert.True(hm.ac1.Mute);
		s.Tap(door.transform.position);
		Assert.False(hm.ac1.Mute);
		// Taking the patient off the bed switches it off.
		s.Drag(mom.transform.position - Vector3.up, s.At(Scene.Type.Garage, 16f, 5f), 20);
		EngineHost.Run(1f);
		Assert.False(hm.isOn);
		Assert.Equal("HeartOff", hm.Anim.CurrentState);
		Assert.True(hm.ac1.Mute);

		Assert.Empty(EngineHost.Exceptions);
	}
}
