// J15: the shower: taps, jets, door, shampoo and soap foam.
using UnityEngine;
using Xunit;
using Zalmera;
using PC = Zalmera.PickController;

public class J15ShowerTests : Kit
{
	public J15ShowerTests() : base(Scene.Type.Bathroom) { }

	/// <summary>
	/// Makes a shower tap button under the shared Taps parent, with a water particle system and a
	/// handle that rotates.
	/// </summary>
	ShowerTap MakeTap(Transform taps, string name, float x)
	{
		PC pc = Button(name, At(x, 10f));
		pc.transform.SetParent(taps, true);
		ShowerTap tap = Add<ShowerTap>(pc);
		tap.waterParticle = Particles(pc, "Water");
		tap.rotateThis = Child(pc, "Handle");
		return tap;
	}

	[Fact]
	public void ShowerWashesTheFoamOffAndStopsWhenTheCharacterIsTaken()
	{
		Transform stall = Child(Room, "Shower", 20f);
		Add<CapsuleCollider>(stall);
		Transform taps = Child(stall, "Taps");
		ShowerTap hot = MakeTap(taps, "Hot", 14f), cold = MakeTap(taps, "Cold", 16f);
		PlayOneSoundShower sound = Add<PlayOneSoundShower>(stall);
		sound.loop = Sound("Shower");
		PC jetsPc = Button("Jets", At(18f, 10f));
		ShowerMassageTap jets = Add<ShowerMassageTap>(jetsPc);
		jets.jetsOn = Station.Art("Jets on");
		Particles(jetsPc, "Jet");
		PC doorPc = Button("Door", At(26f, 7f));
		Animator doorAnim = Add<Animator>(doorPc);
		BathroomDoorToggle door = Add<BathroomDoorToggle>(doorPc);
		door.AnimatinName1 = "Open";
		door.AnimatinName2 = "Close";
		door.sound1 = Sound("Slide");
		door.sound2 = Sound("Shut");
		// The stall socket stands 5.5 above the stall and accepts StandingArea items, so a
		// character can be dropped in.
		Container socket = Station.Slot("Stall", stall, new Vector3(0f, 5.5f, 0f), TagName.StandingArea);
		ShowerContainerReceived stallIn = Add<ShowerContainerReceived>(socket);
		door.showerSocket = socket;
		// Each tap knows the other one, and all three controls share one looping shower sound. The
		// stall receiver holds every tap, the jets and the door, so that taking the character out
		// can reset them all.
		hot.otherTap = cold;
		cold.otherTap = hot;
		hot.sound = cold.sound = jets.showerSound = sound;
		hot.massageTap = cold.massageTap = stallIn.sideJets = jets;
		jets.hotShower = stallIn.hot = hot;
		jets.coldShower = stallIn.cold = cold;
		stallIn.bathroomDoor = door;

		CharController kid = s.Character("Kid", At(12f, 5.5f), CharController.CharacterType.BOY);
		// A StandingArea target lets the kid be dropped into the stall socket.
		kid.GetComponent<PC>().targetContainers.Add(new PC.TargetContainer { tagName = TagName.StandingArea });
		kid.Hair.container = Station.Slot("Hair", kid.transform, new Vector3(0f, 1.2f, 0f), TagName.CharHair, 0.2f);
		Sprite(kid.Hair.container, "Hair");
		PC shampooPc = Prop("Shampoo", 14f, 4f);
		Hover(shampooPc, TagName.CharHat);
		Shampoo shampoo = Add<Shampoo>(shampooPc);
		shampoo.sound1 = Sound("Squirt");
		GameObject foam = Asset("Foam");
		Add<ParticleSystemRenderer>(Add<ParticleSystem>(foam.transform));
		// The foam bubbles would destroy themselves only after 60 seconds, so their vanishing
		// within about 4 seconds comes from the water.
		foam.AddComponent<BubbleEmiting>().selfDestroyTimer = 60f;
		shampoo.prefabParticleEffect = foam;
		PC soapPc = Prop("Soap", 16f, 4f);
		Soap soap = Add<Soap>(soapPc);
		soap.rayCastFilter = LayerMask.GetMask("L_PICK");
		soap.soapEffect = Particles(soapPc, "Foam");
		soap.soundToPlay = Sound("Scrub");
		Run(0.1f);

		Tap(doorPc);
		Assert.Equal("Open", doorAnim.CurrentState);
		// The kid becomes a child of the stall socket.
		Drop(kid, P(socket));
		Assert.Same(socket.transform, kid.transform.parent);
		// At the hat the shampoo tilts to 145 degrees, squirts, and parents its bubbles to the
		// kid. Moving it away turns it back to 0.
		Hold(shampooPc, P(kid.Hat.container));
		Assert.Equal(145f, shampooPc.transform.localEulerAngles.z, 3);
		Assert.True(Played("Squirt") > 0);
		BubbleEmiting bubbles = kid.GetComponentInChildren<BubbleEmiting>();
		Assert.Same(kid.transform, bubbles.transform.parent);
		MoveTo(At(14f, 4f));
		Assert.Equal(0f, shampooPc.transform.localEulerAngles.z);
		Release();

		Tap(doorPc);
		// With the door closed, the kid's left hand container refuses items.
		Assert.True(door.closed && kid.LeftHand.container.DoNotAcceptAnything);
		// Behind the closed door the soap does not reach the character.
		Hold(soapPc, P(kid));
		Assert.False(soap.soapEffect.isEmitting);
		MoveTo(At(16f, 4f));
		Release();

		// The hot tap and the jets start water, particles and the shower sound, and the jets
		// switch to their on art. The hot handle reaches 180 degrees within 1.1 seconds.
		Tap(hot);
		Tap(jetsPc);
		Assert.True(hot.isOn && jets.isOn && hot.waterParticle.isEmitting && Sounding("Shower") > 0);
		Assert.Equal("Jets on", Look(jetsPc));
		Run(1.1f);
		Assert.Equal(180f, hot.rotateThis.localEulerAngles.z, 3);
		Run(3.1f);
		// After 3.1 more seconds under the water, the bubbles are destroyed.
		Assert.False(bubbles);

		// Taking the character out turns the water off and opens the door.
		Drop(kid, At(12f, 5.5f));
		Assert.Null(kid.GetComponentInParent<Container>());
		// Every tap and the jets are off, the door is open, the sound has stopped and the hand
		// accepts items again. The handle returns to 0 within 1.1 seconds.
		Assert.False(hot.isOn || cold.isOn || jets.isOn || door.closed || Sounding("Shower") > 0);
		Assert.False(kid.LeftHand.container.DoNotAcceptAnything);
		Run(1.1f);
		Assert.Equal(0f, hot.rotateThis.localEulerAngles.z, 3);

		// Out of the shower the soap foams on the character, with its scrubbing sound each second.
		Hold(soapPc, P(kid));
		Assert.True(soap.soapEffect.isEmitting);
		Run(1.1f);
		// Two Scrub plays within 1.1 seconds: one on contact and one a second later.
		Assert.Equal(2, Played("Scrub"));
		MoveTo(At(16f, 4f));
		Assert.False(soap.soapEffect.isEmitting);
		Release();
	}

	[Fact]
	public void DoorAndShampooWithoutTheirSoundsStillWork()
	{
		Container socket = Slot("Stall", 20f, 5.5f, TagName.StandingArea);
		PC doorPc = Button("Door", At(26f, 7f));
		Add<Animator>(doorPc);
		BathroomDoorToggle door = Add<BathroomDoorToggle>(doorPc);
		door.AnimatinName1 = "Open";
		door.AnimatinName2 = "Close";
		door.showerSocket = socket;
		CharController kid = Person("Kid", At(12f, 5.5f));
		PC shampooPc = Prop("Shampoo", 14f, 4f);
		Hover(shampooPc, TagName.CharHat);
		GameObject foam = Asset("Foam");
		Add<ParticleSystemRenderer>(Add<ParticleSystem>(foam.transform));
		foam.AddComponent<BubbleEmiting>().selfDestroyTimer = 60f;
		Add<Shampoo>(shampooPc).prefabParticleEffect = foam;
		Run(0.1f);

		// The door starts closed: the character steps in, then taps open it, close it on him and open it again.
		Drop(kid, P(socket));
		Tap(doorPc);
		Assert.False(door.closed);
		Tap(doorPc);
		// Closing the door also locks the kid's hat container, and opening it unlocks it.
		Assert.True(door.closed && kid.Hat.container.DoNotAcceptAnything);
		Tap(doorPc);
		Assert.False(door.closed || kid.Hat.container.DoNotAcceptAnything);
		Hold(shampooPc, P(kid.Hat.container));
		// Even without sounds, the shampoo still puts bubbles on the kid.
		Assert.NotNull(kid.GetComponentInChildren<BubbleEmiting>());
		Release();
	}
}
