// J09: medical care: thermometer, casts, otoscope, heart monitor with the ambulance door, bandage.
using UnityEngine;
using Xunit;
using Zalmera;

public class J09MedicalTests : Kit
{
	CharController mom;

	[Fact]
	public void PatientIsMeasuredCastExaminedBandagedAndMonitored()
	{
		Build(Scene.Type.Garage);
		mom = Person("Mom", At(16f, 7.5f), CharController.CharacterType.MOM);
		Container bed = Slot("Ambulance bed", 12f, 6f, TagName.SleepingArea, 1.5f);

		PickController thermo = s.Item("Thermometer", At(19f, 4f), TagName.CharMouth);
		Thermometer th = Add<Thermometer>(thermo);
		th.spriteStages = new Sprite[6];
		for (int i = 0; i < 6; i++) th.spriteStages[i] = Station.Art("Thermometer " + i);
		thermo.MainSprite.sprite = th.spriteStages[0];
		th.audio = Sound("Measuring");
		th.rayCastFilter = LayerMask.GetMask("L_INTERACT");
		PickController cast = s.Item("Arm cast", At(21f, 4f), TagName.CharHandL, TagName.CharHandR);
		HandleCast hc = Add<HandleCast>(cast);
		hc.audio = Sound("Cast on");
		PickController scope = s.Item("Otoscope", At(23f, 4f), TagName.CharHandL, TagName.CharHandR);
		Otoscope os = Add<Otoscope>(scope);
		os.sound = Sound("Ear beep");
		os.LoopTheSound = true;
		HeartRateMonitor hm = Tappable<HeartRateMonitor>("Heart monitor", At(12f, 9f));
		hm.ambulanceSleep = bed;
		hm.Anim = hm.GetComponent<Animator>();
		hm.AnimatinName1 = "HeartOn";
		hm.AnimatinName2 = "HeartOff";
		hm.sound1 = Sound("Heartbeat");
		AmbulanceSlideDoor sd = Tappable<AmbulanceSlideDoor>("Ambulance door", At(14f, 10.5f));
		sd.Anim = sd.GetComponent<Animator>();
		sd.AnimatinName1 = "DoorOpen";
		sd.AnimatinName2 = "DoorClose";
		sd.sound1 = Sound("Door open");
		sd.sound2 = Sound("Door close");
		sd.heartMonitor = hm;
		// Worn boots in the feet slot (left boot first), and a leg cast.
		mom.Feet.container.GetComponent<OverriderSortOrder>().sortingOrder = 500;
		PickController boots = s.Item("Boots", At(27f, 4f), TagName.CharFeet);
		AutShoeItem shoes = Add<AutShoeItem>(boots);
		SpriteRenderer leftBoot = Sprite(boots, "Left boot");
		shoes.leftShoe = leftBoot.transform;
		shoes.rightShoe = Sprite(boots, "Right boot").transform;
		boots.transform.SetParent(mom.Feet.container.transform, false);
		PickController leg = s.Item("Leg cast", At(27f, 4f), TagName.CharFeet);
		Sprite(leg, "Leg cast plaster");
		Add<LegCast>(leg).audio = Sound("Leg cast on");
		PickController bandage = s.Item("Bandage", At(25f, 4f), TagName.CharOutfit);
		Add<Bandage>(bandage).audio = Sound("Wrap");
		Step(2);

		// The thermometer goes into the mouth, tilted, and climbs through its stages with a sound.
		Drop(thermo, P(mom.Mouth.container));
		Assert.Same(mom.Mouth.container.transform, thermo.transform.parent);
		Assert.Equal(new Vector3(-0.41f, -0.22f, -0.021f), thermo.transform.localPosition);
		Assert.Equal(233f, thermo.transform.localEulerAngles.z, 1);
		Run(1.5f);
		Assert.Same(th.spriteStages[5], thermo.MainSprite.sprite);
		Assert.True(Played("Measuring") > 0);

		// A left-drawn cast in the right hand is mirrored and posed for a standing mother.
		Drop(cast, P(mom.RightHand.container));
		Assert.Same(mom.RightHand.container.transform, cast.transform.parent);
		Assert.Equal(new Vector3(-0.065f, -0.04f, 0f), cast.transform.localPosition);
		Assert.Equal(-1f, cast.transform.localScale.x);
		Assert.True(Played("Cast on") > 0);

		// The otoscope beeps while held close to the ear, and stops when let go on the floor.
		AudioSource beep = scope.GetComponentInChildren<AudioSource>();
		EngineHost.Press(s.ScreenPoint(P(scope)));
		Step(1);
		Vector3 ear = P(mom.Glasess.container) - new Vector3(0.5f, 0.3f, 0f);
		for (int i = 1; i <= 20; i++)
		{
			EngineHost.Move(s.ScreenPoint(Vector3.Lerp(P(scope), ear - Vector3.up, i / 20f)));
			Step(1);
		}
		Assert.True(beep.isPlaying);
		Assert.Equal(-1f, scope.transform.localScale.x);
		EngineHost.Move(s.ScreenPoint(At(23f, 4f)));
		Step(1);
		EngineHost.Release();
		Step(1);
		Assert.False(beep.isPlaying);
		// Taken into a hand, it beeps.
		Drop(scope, P(mom.LeftHand.container));
		Assert.True(beep.isPlaying);

		// A leg cast dropped left of the feet goes on the left foot in place of its boot.
		Drop(leg, P(mom.Feet.container) - new Vector3(0.2f, 0f, 0f));
		Run(0.2f);
		Assert.Same(mom.Feet.container.transform.parent, leg.transform.parent);
		Assert.Equal(P(mom.Feet.container) + new Vector3(-0.55f, 0.41f, -0.03f), P(leg));
		Assert.Equal(0.93f, leg.transform.localScale.x, 3);
		Assert.False(leftBoot.enabled);
		Assert.True(mom.Feet.container.DoNotAcceptAnything);
		Assert.True(Played("Leg cast on") > 0);

		// The bandage wraps her: hands and mouth are emptied and locked, hair and feet hidden.
		Drop(bandage, P(mom.Outfit.container));
		Assert.Same(mom.Outfit.container.transform, bandage.transform.parent);
		Assert.True(Played("Wrap") > 0);
		Assert.Null(cast.GetComponentInParent<CharController>());
		Assert.Null(thermo.GetComponentInParent<CharController>());
		Assert.Equal(0f, thermo.transform.localEulerAngles.z);
		Assert.True(mom.RightHand.container.DoNotAcceptAnything && mom.Mouth.container.DoNotAcceptAnything && mom.Hat.container.DoNotAcceptAnything);
		Assert.False(mom.Hair.container.GetComponentInChildren<SpriteRenderer>().enabled);
		Assert.False(mom.Feet.container.gameObject.activeSelf);
		Assert.Null(leg.transform.parent);
		Assert.True(leftBoot.enabled);
		Run(1.5f);
		Assert.Same(th.spriteStages[0], thermo.MainSprite.sprite);
		// On the ambulance bed the monitor can be switched on; the sliding door lets its beep out.
		s.Drag(P(mom) - Vector3.up, P(bed) - Vector3.up, 20);
		Assert.Same(bed.transform, mom.transform.parent);
		Tap(hm);
		Assert.True(hm.isOn);
		Assert.Equal("HeartOn", hm.Anim.CurrentState);
		Assert.False(hm.ac1.Mute);
		Tap(sd);
		Assert.Equal("DoorOpen", sd.Anim.CurrentState);
		Assert.True(Played("Door open") > 0);
		Tap(sd);
		Assert.Equal("DoorClose", sd.Anim.CurrentState);
		Assert.True(hm.ac1.Mute);
		Tap(sd);
		Assert.False(hm.ac1.Mute);
		// Taking the patient off the bed switches it off.
		s.Drag(P(mom) - Vector3.up, At(16f, 5f), 20);
		Run(1f);
		Assert.False(hm.isOn);
		Assert.Equal("HeartOff", hm.Anim.CurrentState);
		Assert.True(hm.ac1.Mute);
	}

	// A bandage that does not fit her is thrown off at once; thrown off a ledge later, it leaves her cap alone.
	[Fact]
	public void ABandageThrownOffForgetsItsWearer()
	{
		Build(Scene.Type.Garage);
		mom = Person("Mom", At(16f, 7.5f), CharController.CharacterType.MOM);
		Add<OverriderSortOrder>(mom.Outfit.container);
		Add<Clothing>(mom.Outfit.container);
		Container ledge = Slot("Ledge", 24f, 6f, TagName.Locker, 0.3f);
		Add<ContainerSlipping>(ledge);
		PickController bandage = s.Item("Kid bandage", At(20f, 4f), TagName.CharOutfit, TagName.Locker);
		Add<Bandage>(bandage);
		Add<ClothSetup>(bandage, c =>
		{
			c.compattible_character = new[] { CharController.CharacterType.BOY };
			c.standingObject.obj = Sprite(c, "standing").gameObject;
			c.sittingObject.obj = Sprite(c, "sitting").gameObject;
			c.sleepingObject.obj = Sprite(c, "sleeping").gameObject;
			c.foldedObject.obj = Sprite(c, "folded").gameObject;
			c.foldedObject.obj.AddComponent<BoxCollider2D>().enabled = false;
			c.hangedObject.obj = Sprite(c, "hanged").gameObject;
			c.hangedObject.obj.AddComponent<BoxCollider2D>().enabled = false;
		});
		PickController cap = s.Item("Cap", At(22f, 4f), TagName.CharHat);
		Step(2);

		Drop(bandage, P(mom.Outfit.container));
		Run(1f);
		Assert.Null(bandage.GetComponentInParent<CharController>());
		Drop(cap, P(mom.Hat.container));
		Drop(bandage, P(ledge));
		Assert.Null(bandage.transform.parent);
		Assert.Same(mom.Hat.container.transform, cap.transform.parent);
	}
}
