// J19: fire fighting (cannon, tank, refill valve, hose and rope, house fire, hydrant, extinguisher, water gun).
using UnityEngine;
using Xunit;
using Zalmera;

public class J19FireFightingTests : StationTest
{
	const Scene.Type G = Scene.Type.Garage;
	WaterLevel tank;
	WaterCanon cannon;
	LimitingTheHose hose;
	RopeController rope;
	WaterLever valve;

	void BuildTruck()
	{
		Build(G);
		Transform truck = Kit.Child(Room, "FireTruck", 20f, 5f);
		tank = Kit.Child(truck, "Tank").gameObject.AddComponent<WaterLevel>();
		tank.transform.localScale = new Vector3(1f, 0.12f, 1f);
		tank.sound1 = Kit.Sound(s, "Bubbling");
		cannon = tank.wC = Kit.Tappable<WaterCanon>(s, "Cannon", At(24f, 9f));
		cannon.wL = tank;
		cannon.ps = Kit.Particles(cannon, "Jet");
		cannon.canonOff = Kit.Sprite(cannon, "CannonOff", Vector3.zero);
		cannon.canonOn = Kit.Sprite(cannon, "CannonOn", Vector3.zero, false);
		cannon.sound1 = Kit.Sound(s, "Cannon loop");
		valve = tank.wLr = Kit.Tappable<WaterLever>(s, "Valve", At(14f, 9f));
		valve.wL = tank;
		valve.AnimatinName1 = "Open";
		GameObject ropeGo = Kit.Child(truck, "Rope", 2f, 0f).gameObject;
		ropeGo.SetActive(false);
		rope = ropeGo.AddComponent<RopeController>();
		rope.line = ropeGo.AddComponent<LineRenderer>();
		Container socket = Station.Slot("HoseSocket", truck, new Vector3(3f, -0.5f, 0f), TagName.WaterPipe);
		PickController pc = s.Item("Nozzle", socket.transform.position);
		pc.transform.SetParent(socket.transform, true);
		rope.end = pc.gameObject;
		ropeGo.SetActive(true);
		Kit.Particles(pc, "HoseWater");
		pc.gameObject.AddComponent<example>().rc = rope;
		hose = tank.wP = pc.gameObject.AddComponent<LimitingTheHose>();
		hose.socket = socket;
		hose.leftlimitX = At(12f, 0f).x;
		hose.rightlimitX = At(28f, 0f).x;
		hose.lowerlimitY = 3.5f;
		hose.upperlimitY = 11f;
		hose.lineRenderer = ropeGo.transform;
		hose.sound2 = Kit.Sound(s, "Hose water");
		hose.rc = rope;
		hose.isWaterPipe = true;
		hose.wL = tank;
		EngineHost.Step(5);
	}

	[Fact]
	public void CannonSpraysWhileTheTankHasWaterAndTheValveRefillsAnEmptyTank()
	{
		BuildTruck();
		s.Drag(cannon.transform.position, cannon.transform.position + Vector3.left * 2f, 15);
		Assert.Equal(90f, cannon.transform.localEulerAngles.z, 2);
		Assert.True(cannon.canonOn.enabled && !cannon.canonOff.enabled && cannon.ps.isEmitting && tank.waterCannonOn && Kit.Heard(cannon, "Cannon loop"));
		EngineHost.Run(2.5f);
		Assert.True(tank.transform.localScale.y <= 0.02f);
		Assert.False(tank.isThereWater || cannon.ps.isEmitting || cannon.canonOn.enabled || Kit.Heard(cannon, "Cannon loop"));

		Kit.Tap(s, valve);
		Assert.Equal("Open", Kit.State(valve));
		EngineHost.Run(3f);
		Assert.True(Kit.Heard(tank, "Bubbling"));
		EngineHost.Run(11f);
		Assert.True(tank.transform.localScale.y >= 1.15f && tank.isThereWater && Kit.State(valve) == "Close" && !Kit.Heard(tank, "Bubbling"));
	}

	[Fact]
	public void HoseSpraysWhileHeldDrawsTheRopeAndPutsOutTheHouseFire()
	{
		BuildTruck();
		Transform fire = Kit.Child(Room, "HouseFire", 27f, 9f);
		ExtinguishHouseFire burn = Kit.Child(fire, "Fire").gameObject.AddComponent<ExtinguishHouseFire>();
		burn.smoke = Kit.Particles(burn, "Smoke");
		ParticleScaler flames = Kit.Particles(burn, "Flames").gameObject.AddComponent<ParticleScaler>();
		flames.particleScale = 1.5f;
		ParticleSystem water = hose.GetComponentInChildren<ParticleSystem>();
		Transform socket = hose.transform.parent;

		Kit.Hold(s, hose, At(30f, 6f), 3);
		Assert.Equal(At(28f, 0f).x, hose.transform.position.x, 3);
		Assert.True(water.isEmitting && tank.waterPipeOn && Kit.Heard(hose, "Hose water"));
		Assert.Equal((Vector2)(hose.transform.position - rope.transform.position), (Vector2)rope.line.GetPosition(rope.line.positionCount - 1));
		// The engine reports each hit of the hose water on the fire's collider.
		burn.SendMessage("OnParticleCollision", water.gameObject);
		Assert.True(flames.particleScale < 1.48f && burn.smoke.isEmitting);
		for (int i = 0; i < 55; i++)
			burn.SendMessage("OnParticleCollision", water.gameObject);
		EngineHost.Step(1);
		Assert.False(fire);

		Kit.Release();
		Assert.Same(socket, hose.transform.parent);
		Assert.False(water.isEmitting || tank.waterPipeOn || Kit.Heard(hose, "Hose water"));
	}

	[Fact]
	public void ArmTiltsUpAndDownWithTheDragBetweenItsLimits()
	{
		Build(G);
		MoveWaterCanon arm = Kit.Tappable<MoveWaterCanon>(s, "CannonArm", At(20f, 8f));
		EngineHost.Step(5);
		s.Drag(arm.transform.position, arm.transform.position + Vector3.up * 2f, 20);
		Assert.Equal(30f, Kit.Z(arm.transform), 2);
		s.Drag(arm.transform.position, arm.transform.position + Vector3.down, 5);
		Assert.Equal(20f, Kit.Z(arm.transform), 2);
	}

	[Fact]
	public void HydrantOpensOnATapAndClosesByItselfOrOnTheNextTap()
	{
		Build(G);
		Hydrant h = Kit.Tappable<Hydrant>(s, "Hydrant", At(20f, 4f));
		h.mainCap = Station.Child(h.transform, "MainCap", Vector3.up);
		h.leftCap = Station.Child(h.transform, "LeftCap", Vector3.left);
		h.rightCap = Station.Child(h.transform, "RightCap", Vector3.right);
		h.particles.Add(Kit.Particles(h, "Spout"));
		h.sound1 = Kit.Sound(s, "Hydrant water");
		EngineHost.Step(5);
		for (int round = 0; round < 2; round++)
		{
			Kit.Tap(s, h);
			EngineHost.Run(0.6f);
			Assert.InRange(Kit.Z(h.mainCap), -94f, -89f);
			Assert.InRange(Kit.Z(h.rightCap), 86f, 91f);
			Assert.True(h.particles[0].isEmitting && Kit.Heard(h, "Hydrant water"));
			if (round == 0)
				EngineHost.Run(5.6f);
			else
			{
				Kit.Tap(s, h);
				EngineHost.Run(0.6f);
			}
			Assert.Equal(0f, Kit.Z(h.mainCap), 1);
			Assert.False(h.particles[0].isEmitting || Kit.Heard(h, "Hydrant water"));
		}
	}

	[Fact]
	public void ExtinguisherHeldOnTheFireSpraysUntilItIsOut()
	{
		Build(G);
		Transform fire = Kit.Child(Room, "BinFire", 24f, 5f);
		Container target = Station.Slot("FireTarget", fire, Vector3.zero, TagName.FireExtinguisher, 1.5f);
		ParticleScaler flames = Kit.Particles(fire, "Flames").gameObject.AddComponent<ParticleScaler>();
		flames.particleScale = 1.5f;
		PickController pc = Kit.Holdable(s, "Extinguisher", At(16f, 4f), TagName.FireExtinguisher);
		FireExtinguisher fe = pc.gameObject.AddComponent<FireExtinguisher>();
		fe.sprayEffect = Kit.Particles(pc, "Foam");
		fe.sound1 = Kit.Sound(s, "Foam");
		EngineHost.Step(5);

		Kit.Hold(s, pc, target.transform.position + Vector3.down, 15);
		Assert.Equal((Vector2)target.transform.position, (Vector2)pc.transform.position);
		Assert.Equal(40f, Kit.Z(pc.transform), 2);
		Assert.True(fe.sprayEffect.isEmitting && Kit.Heard(fe, "Foam") && flames.particleScale < 1.5f);
		EngineHost.Run(5f);
		Assert.False(fire.gameObject.activeSelf);
		Assert.Equal(1.5f, flames.particleScale);
		Kit.Release();
		Assert.False(fe.sprayEffect.isEmitting || Kit.Heard(fe, "Foam"));
	}

	[Fact]
	public void WaterGunSpraysOnlyOverTheTruckAndIsMirroredInTheLeftHand()
	{
		Build(G);
		GameObject truck = Kit.Child(Room, "Ambulance", 24f, 6f).gameObject;
		truck.layer = LayerMask.NameToLayer("L_TRUCK");
		truck.AddComponent<BoxCollider2D>().size = new Vector2(4f, 3f);
		truck.AddComponent<FireAmbulanceTruck>();
		PickController pc = s.Item("WaterGun", At(14f, 4f), TagName.CharHandL);
		WaterGun gun = pc.gameObject.AddComponent<WaterGun>();
		gun.layerMask = LayerMask.GetMask("L_TRUCK");
		ParticleSystem ps = Kit.Particles(pc, "Squirt");
		gun.sound1 = Kit.Sound(s, "Trigger");
		gun.sound2 = Kit.Sound(s, "Trigger off");
		gun.sound3 = Kit.Sound(s, "Squirt loop");
		PickController kid = Kit.Person(s, "Kid", At(18f, 5.5f));
		EngineHost.Step(5);

		Kit.Hold(s, pc, truck.transform.position + Vector3.down, 15);
		Assert.True(ps.isEmitting && Kit.Heard(gun, "Squirt loop") && Kit.Plays(gun, "Trigger") == 1);
		EngineHost.Move(s.ScreenPoint(At(14f, 6f)));
		EngineHost.Step(3);
		Assert.False(ps.isEmitting || Kit.Heard(gun, "Squirt loop"));
		Assert.Equal(1, Kit.Plays(gun, "Trigger off"));
		Kit.Release();

		Kit.DropOn(s, pc, Kit.Hand(kid, false));
		Assert.Equal(new Vector3(0.8f, 0f, 0f), pc.transform.localPosition);
		Assert.Equal(-1f, pc.transform.localScale.x);
	}
}
