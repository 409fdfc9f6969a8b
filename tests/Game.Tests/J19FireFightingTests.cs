// J19: fire fighting (cannon, tank, refill valve, hose and rope, house fire, hydrant, extinguisher, water gun).
using UnityEngine;
using Xunit;
using Zalmera;

public class J19FireFightingTests : Kit
{
	const Scene.Type G = Scene.Type.Garage;
	/// <summary>
	/// BuildTruck assigns these fields, so each test that reads them calls it first.
	/// </summary>
	WaterLevel tank;
	WaterCanon cannon;
	LimitingTheHose hose;
	RopeController rope;
	WaterLever valve;

	// A jet of water as the scene holds it: it points down its nozzle (out of the raised cannon and of the
	// held hose) and its particles report what they hit.
	static ParticleSystem Jet(ParticleSystem ps)
	{
		ps.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
		ParticleSystem.CollisionModule collision = ps.collision;
		// CollisionModule is a handle onto the particle system, so setting its fields changes the
		// system directly. Collision messages must be on for struck objects to be told about the
		// particles.
		collision.enabled = true;
		collision.sendCollisionMessages = true;
		return ps;
	}

	// Bare: no sounds, and the nozzle starts out of its socket.
	void BuildTruck(bool bare = false)
	{
		Build(G);
		Transform truck = Child(Room, "FireTruck", 20f, 5f);
		tank = Add<WaterLevel>(Child(truck, "Tank"));
		// The tank's level is its y scale. Starting at 0.12, the cannon test expects it below 0.02
		// after 2.5 s of spraying and at 1.15 or more after a refill.
		tank.transform.localScale = new Vector3(1f, 0.12f, 1f);
		// With bare set, every sound field is left null.
		tank.sound1 = bare ? null : Sound("Bubbling");
		cannon = tank.wC = Tappable<WaterCanon>("Cannon", At(24f, 9f));
		cannon.wL = tank;
		cannon.ps = Jet(Particles(cannon, "Jet"));
		cannon.canonOff = Sprite(cannon, "CannonOff");
		cannon.canonOn = Sprite(cannon, "CannonOn", false);
		cannon.sound1 = bare ? null : Sound("Cannon loop");
		valve = tank.wLr = Tappable<WaterLever>("Valve", At(14f, 9f));
		valve.wL = tank;
		valve.AnimatinName1 = "Open";
		GameObject ropeGo = Child(truck, "Rope", 2f, 0f).gameObject;
		ropeGo.SetActive(false);
		rope = ropeGo.AddComponent<RopeController>();
		rope.line = ropeGo.AddComponent<LineRenderer>();
		Container socket = Station.Slot("HoseSocket", truck, new Vector3(3f, -0.5f, 0f), TagName.WaterPipe);
		PickController pc = s.Item("Nozzle", P(socket));
		// This is skipped when bare, yet the no-sound test still expects the nozzle under the
		// socket after the start-up frames.
		if (!bare) pc.transform.SetParent(socket.transform, true);
		rope.end = pc.gameObject;
		ropeGo.SetActive(true);
		Jet(Particles(pc, "HoseWater"));
		Add<example>(pc).rc = rope;
		hose = tank.wP = Add<LimitingTheHose>(pc);
		hose.socket = socket;
		// These limits hold the held nozzle between world x of At(12) and At(28) and between y 3.5
		// and 11. Holding at x 30 therefore leaves it clamped at x 28, as the hose test checks.
		hose.leftlimitX = At(12f, 0f).x;
		hose.rightlimitX = At(28f, 0f).x;
		hose.lowerlimitY = 3.5f;
		hose.upperlimitY = 11f;
		hose.lineRenderer = ropeGo.transform;
		hose.sound2 = bare ? null : Sound("Hose water");
		hose.rc = rope;
		hose.isWaterPipe = true;
		hose.wL = tank;
		Step(5);
	}

	[Fact]
	public void CannonSpraysWhileTheTankHasWaterAndTheValveRefillsAnEmptyTank()
	{
		BuildTruck();
		// Dragging the cannon 2 units left over 15 steps turns it to 90 degrees, swaps its
		// sprites, starts the jet and loop, and sets tank.waterCannonOn.
		s.Drag(P(cannon), P(cannon) + Vector3.left * 2f, 15);
		Assert.Equal(90f, cannon.transform.localEulerAngles.z, 2);
		Assert.True(cannon.canonOn.enabled && !cannon.canonOff.enabled && cannon.ps.isEmitting && tank.waterCannonOn && Sounding("Cannon loop", cannon) > 0);
		// After 2.5 s the tank has fallen from 0.12 to 0.02 or below, and the jet, the lit sprite
		// and the loop have all stopped with it.
		Run(2.5f);
		Assert.False(tank.transform.localScale.y > 0.02f || tank.isThereWater || cannon.ps.isEmitting || cannon.canonOn.enabled || Sounding("Cannon loop", cannon) > 0);

		// The valve opens on a tap; bubbling is heard 3 s later. By 14 s the tank is at 1.15 or
		// more, the valve is back to Close and the bubbling has stopped.
		Tap(valve);
		Assert.Equal("Open", State(valve));
		Run(3f);
		Assert.True(Sounding("Bubbling", tank) > 0);
		Run(11f);
		Assert.True(tank.transform.localScale.y >= 1.15f && tank.isThereWater && State(valve) == "Close" && Sounding("Bubbling", tank) == 0);
	}

	[Fact]
	public void HoseSpraysWhileHeldDrawsTheRopeAndPutsOutTheHouseFire()
	{
		BuildTruck();
		Transform fire = Child(Room, "HouseFire", 32f, 8f);
		ExtinguishHouseFire burn = Add<ExtinguishHouseFire>(Child(fire, "Fire"));
		Add<BoxCollider2D>(burn).size = new Vector2(2f, 6f);
		burn.smoke = Particles(burn, "Smoke");
		ParticleScaler flames = Add<ParticleScaler>(Particles(burn, "Flames"));
		flames.particleScale = 1.5f;
		// This is the HoseWater jet added under the nozzle in BuildTruck.
		ParticleSystem water = hose.GetComponentInChildren<ParticleSystem>();
		// The socket is kept so that, after release, the nozzle can be checked back under it.
		Transform socket = hose.transform.parent;

		// The raised cannon's jet reaches the fire, which shrinks and smokes until the cannon is lowered.
		s.Drag(P(cannon), P(cannon) + Vector3.left * 2f, 15);
		Assert.True(flames.particleScale < 1.5f && burn.smoke.isEmitting);
		// The reverse drag lowers the cannon; the flame scale at this point is the baseline for
		// the hose's effect.
		s.Drag(P(cannon), P(cannon) + Vector3.right * 2f, 15);
		float left = flames.particleScale;
		Hold(hose, At(30f, 7f), 3);
		Assert.Equal(At(28f, 0f).x, P(hose).x, 3);
		Assert.True(water.isEmitting && tank.waterPipeOn && Sounding("Hose water", hose) > 0);
		// The rope line's last point equals the nozzle's position minus the rope object's position
		// in x/y, so the line ends at the nozzle relative to the rope.
		Assert.Equal((Vector2)(P(hose) - P(rope)), (Vector2)rope.line.GetPosition(rope.line.positionCount - 1));
		Assert.True(flames.particleScale < left && fire && !cannon.ps.isEmitting);
		Run(1f);
		// A destroyed object compares false, so one more second of spraying removes the fire
		// object.
		Assert.False(fire);

		Release();
		Assert.Same(socket, hose.transform.parent);
		Assert.False(water.isEmitting || tank.waterPipeOn || Sounding("Hose water", hose) > 0);
	}

	// A truck that comes with an empty tank: the cannon drains while the valve refills, and goes on draining.
	[Fact]
	public void RefillGoesOnWhileTheCannonDrains()
	{
		BuildTruck();
		// The tank starts almost empty at 0.02 before the valve is opened.
		tank.transform.localScale = new Vector3(1f, 0.02f, 1f);
		Tap(valve);
		Run(1.1f);
		s.Drag(P(cannon), P(cannon) + Vector3.left * 2f, 15);
		Assert.True(cannon.ps.isEmitting && Sounding("Bubbling", tank) > 0);
		// After 24 more seconds the refill has finished (valve Close, no bubbling) while the
		// cannon still sprays, and over the next second the level drops by more than 0.04.
		Run(24f);
		Assert.True(State(valve) == "Close" && Sounding("Bubbling", tank) == 0 && cannon.ps.isEmitting);
		float level = tank.transform.localScale.y;
		Run(1f);
		Assert.True(tank.transform.localScale.y < level - 0.04f);
	}

	[Fact]
	public void PropsWithoutTheirSoundsStillWork()
	{
		BuildTruck(true);
		// The bare build never reparents the nozzle, so this checks it ends up in its socket
		// anyway.
		Assert.Same(hose.socket.transform, hose.transform.parent);
		s.Drag(P(cannon), P(cannon) + Vector3.left * 2f, 15);
		Assert.True(cannon.ps.isEmitting);
		Run(2.5f);
		Assert.False(cannon.ps.isEmitting || tank.isThereWater);
		Tap(valve);
		Run(13f);
		Assert.True(tank.isThereWater && State(valve) == "Close");
		ParticleSystem water = hose.GetComponentInChildren<ParticleSystem>();
		Hold(hose, At(26f, 7f), 3);
		Assert.True(water.isEmitting);
		Release();
		Assert.False(water.isEmitting);

		Hydrant h = Tappable<Hydrant>("Hydrant", At(16f, 4f));
		h.mainCap = Child(h, "MainCap");
		h.leftCap = Child(h, "LeftCap");
		h.rightCap = Child(h, "RightCap");
		h.particles.Add(Particles(h, "Spout"));
		// The oxygen hose goes onto a sleeping patient's face.
		CharController dad = Person("Dad", At(14f, 6f));
		Container stretcher = Slot("Stretcher", 18f, 6f, TagName.SleepingArea, 2f);
		PickController tube = Prop("OxygenHose", 26f, 5f, TagName.CharMask);
		// Limits of ±99 leave the oxygen tube unclamped in this room; it reuses the truck's rope
		// for its line.
		Add<LimitingTheHose>(tube, l =>
		{
			l.socket = Slot("OxygenPort", 26f, 5f, TagName.WaterPipe);
			l.rc = rope;
			l.lineRenderer = rope.transform;
			l.ambulanceBg = Sprite(Room, "AmbulanceBg");
			l.leftlimitX = l.lowerlimitY = -99f;
			l.rightlimitX = l.upperlimitY = 99f;
		});
		Add<example>(tube).rc = rope;
		Step(2);
		Drop(dad, P(stretcher));
		Drop(tube, P(dad.GetComponentInChildren<MaskOnChar>()));
		// Once on the patient's face, the tube is scaled to 0.8 on x.
		Assert.Equal(0.8f, tube.transform.localScale.x, 3);
		Tap(h);
		Run(0.6f);
		// The first tap turns the main cap past -85 degrees and starts the spout; the second tap
		// brings it back above -1 and stops the spout.
		Assert.True(Z(h.mainCap) < -85f && h.particles[0].isEmitting);
		Tap(h);
		Run(0.6f);
		Assert.False(Z(h.mainCap) < -1f || h.particles[0].isEmitting);
	}

	[Fact]
	public void ArmTiltsUpAndDownWithTheDragBetweenItsLimits()
	{
		Build(G);
		MoveWaterCanon arm = Tappable<MoveWaterCanon>("CannonArm", At(20f, 8f));
		Step(5);
		// The upward drag of 2 units over 20 steps ends at 30 degrees, and a further one-unit drag
		// down leaves the arm at 20.
		s.Drag(P(arm), P(arm) + Vector3.up * 2f, 20);
		Assert.Equal(30f, Z(arm.transform), 2);
		s.Drag(P(arm), P(arm) + Vector3.down, 5);
		Assert.Equal(20f, Z(arm.transform), 2);
	}

	[Fact]
	public void HydrantOpensOnATapAndClosesByItselfOrOnTheNextTap()
	{
		Build(G);
		Hydrant h = Tappable<Hydrant>("Hydrant", At(20f, 4f));
		h.mainCap = Station.Child(h.transform, "MainCap", Vector3.up);
		h.leftCap = Station.Child(h.transform, "LeftCap", Vector3.left);
		h.rightCap = Station.Child(h.transform, "RightCap", Vector3.right);
		h.particles.Add(Particles(h, "Spout"));
		h.sound1 = Sound("Hydrant water");
		Step(5);
		// Round 0 waits 5.6 s more for the hydrant to close by itself, and round 1 closes it with
		// a second tap. Both rounds must end with the main cap at 0 and the water and sound off,
		// and round 1 also shows it reopens after closing.
		for (int round = 0; round < 2; round++)
		{
			Tap(h);
			Run(0.6f);
			// When open, the main cap sits near -90 degrees and the right cap near +90.
			Assert.InRange(Z(h.mainCap), -94f, -89f);
			Assert.InRange(Z(h.rightCap), 86f, 91f);
			Assert.True(h.particles[0].isEmitting && Sounding("Hydrant water", h) > 0);
			if (round == 0)
				Run(5.6f);
			else
			{
				Tap(h);
				Run(0.6f);
			}
			Assert.Equal(0f, Z(h.mainCap), 1);
			Assert.False(h.particles[0].isEmitting || Sounding("Hydrant water", h) > 0);
		}
	}

	[Fact]
	public void ExtinguisherHeldOnTheFireSpraysUntilItIsOut()
	{
		Build(G);
		Transform fire = Child(Room, "BinFire", 24f, 5f);
		Container target = Station.Slot("FireTarget", fire, Vector3.zero, TagName.FireExtinguisher, 1.5f);
		ParticleScaler flames = Add<ParticleScaler>(Particles(fire, "Flames"));
		flames.particleScale = 1.5f;
		PickController pc = Holdable("Extinguisher", At(16f, 4f), TagName.FireExtinguisher);
		FireExtinguisher fe = Add<FireExtinguisher>(pc);
		fe.sprayEffect = Particles(pc, "Foam");
		fe.sound1 = Sound("Foam");
		Step(5);

		Hold(pc, P(target), 15);
		// Held on the target, the extinguisher snaps to its x/y and tilts to 40 degrees.
		Assert.True((Vector2)P(target) == (Vector2)P(pc) && Mathf.Abs(Z(pc.transform) - 40f) < 0.01f);
		Assert.True(fe.sprayEffect.isEmitting && Sounding("Foam", fe) > 0 && flames.particleScale < 1.5f);
		// After 5.3 s of spraying the fire is out: its object is inactive and the flame scale is
		// back at 1.5.
		Run(5.3f);
		Assert.True(!fire.gameObject.activeSelf && flames.particleScale == 1.5f);
		Release();
		Assert.False(fe.sprayEffect.isEmitting || Sounding("Foam", fe) > 0);

		// Without its sound it sprays on the fire just the same.
		fire.gameObject.SetActive(true);
		FireExtinguisher quiet = Add<FireExtinguisher>(Holdable("Quiet extinguisher", At(14f, 4f), TagName.FireExtinguisher), f => f.sprayEffect = Particles(f, "Foam 2"));
		Step(2);
		Hold(quiet, P(target), 15);
		Assert.True(quiet.sprayEffect.isEmitting);
		Release();
		Assert.False(quiet.sprayEffect.isEmitting);
	}

	[Fact]
	public void WaterGunSpraysOnlyWhileHeldOverTheTruck()
	{
		Build(G);
		GameObject truck = Child(Room, "Ambulance", 24f, 6f).gameObject;
		truck.layer = LayerMask.NameToLayer("L_TRUCK");
		truck.AddComponent<BoxCollider2D>().size = new Vector2(4f, 3f);
		truck.AddComponent<FireAmbulanceTruck>();
		PickController pc = s.Item("WaterGun", At(14f, 4f));
		WaterGun gun = Add<WaterGun>(pc);
		// The gun's mask uses the same layer as the truck, so only this truck counts as a target.
		gun.layerMask = LayerMask.GetMask("L_TRUCK");
		ParticleSystem ps = Particles(pc, "Squirt");
		gun.sound1 = Sound("Trigger");
		gun.sound2 = Sound("Trigger off");
		gun.sound3 = Sound("Squirt loop");
		Step(5);

		Hold(pc, truck.transform.position, 15);
		Assert.True(ps.isEmitting && Sounding("Squirt loop", gun) > 0 && Played("Trigger", gun) == 1);
		// Moving the pointer off the truck while still holding stops the squirt and plays the
		// trigger-off sound exactly once.
		EngineHost.Move(s.ScreenPoint(At(14f, 6f)));
		Step(3);
		Assert.False(ps.isEmitting || Sounding("Squirt loop", gun) > 0 || Played("Trigger off", gun) != 1);
		Release();
	}
}
