// J23: the fire alarm (computers, bells, radar blink, garage speaker, sleepers' eyes, alarm key sounds).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public class J23FireAlarmTests : GameTest
{
	const Scene.Type C = Scene.Type.ControlRoom;

	static GameObject Radar(Station s, string name, int count)
	{
		Transform r = Station.Child(s.Rooms[C], name, new Vector3(20f, 12f, 0f));
		for (int i = 0; i < count; i++) Station.Child(r, name + i, Vector3.zero).gameObject.SetActive(false);
		return r.gameObject;
	}

	static int Lit(GameObject radar)
	{
		int n = 0;
		foreach (Transform t in radar.transform) if (t.gameObject.activeSelf) n++;
		return n;
	}

	[Fact]
	public void AnyComputerTogglesBellsRadarAndSpeakerAndSleepersOpenTheirEyes()
	{
		Station s = Station.Build(C);
		Transform room = s.Rooms[C];
		AlarmButton alarm = Station.Child(room, "Alarm", Vector3.zero).gameObject.AddComponent<AlarmButton>();
		alarm.controlRoomPc = Kit.Prop(s, "ControlRoomPC", s.At(C, 13f, 8f));
		alarm.garagePc = Kit.Prop(s, "GaragePC", s.At(C, 15f, 8f));
		alarm.restRoomPc = Kit.Prop(s, "RestRoomPC", s.At(C, 2f, 8f));
		alarm.hallwayPc = Kit.Prop(s, "HallwayPC", s.At(C, 4f, 8f));
		GameObject lampOn = Station.Child(room, "LampOn", Vector3.zero).gameObject, lampOff = Station.Child(room, "LampOff", Vector3.zero).gameObject;
		lampOn.SetActive(false);
		alarm.switchOn = new List<GameObject> { lampOn };
		alarm.switchOff = new List<GameObject> { lampOff };
		SpriteRenderer flash = Kit.Sprite(room, "Flash", new Vector3(18f, 11f, 0f), false);
		alarm.alarmBlink = new List<SpriteRenderer> { flash };
		Animator bell = Station.Child(room, "Bell", new Vector3(20f, 11f, 0f)).gameObject.AddComponent<Animator>();
		AlarmBellSound ring = bell.gameObject.AddComponent<AlarmBellSound>();
		ring.sound1 = Kit.Sound(s, "Bell ring");
		ring.sound2 = Kit.Sound(s, "Bell end");
		alarm.anims = new List<Animator> { bell };
		alarm.radarDots = Radar(s, "Dot", 8);
		alarm.radarLines = Radar(s, "Line", 7);
		alarm.radarButtons = Radar(s, "Blip", 3);
		alarm.garageSpeaker = Station.Child(room, "Speaker", new Vector3(22f, 11f, 0f)).gameObject.AddComponent<Animator>();
		Station.Child(alarm.garageSpeaker.transform, "Cone", Vector3.zero).localScale = Vector3.one * 1.2f;
		AlarmButtonSound key = Kit.Tappable<AlarmButtonSound>(s, "AlarmKey", s.At(C, 26f, 8f));
		key.sound1 = Kit.Sound(s, "Key on");
		key.sound2 = Kit.Sound(s, "Key off");
		PickController sleeper = Kit.Person(s, "Sleeper", s.At(C, 20f, 5.5f));
		Emotion face = sleeper.gameObject.AddComponent<Emotion>();
		face.NormalEyes = Station.Art("Open eyes");
		SpriteRenderer eyes = Kit.Sprite(sleeper.transform, "Eyes", Vector3.up);
		eyes.sprite = face.NormalEyes;
		EyeBlinking blink = eyes.gameObject.AddComponent<EyeBlinking>();
		blink.ClosedEyes = Station.Art("Closed eyes");
		Container bed = Station.Slot("Bed", room, new Vector3(24f, 5.5f, 0f), TagName.SleepingArea, 1.5f);
		EngineHost.Step(5);
		Kit.DropOn(s, sleeper, bed);
		Assert.Same(blink.ClosedEyes, eyes.sprite);

		s.Tap(alarm.controlRoomPc.transform.position);
		Assert.True(alarm.isOn && lampOn.activeSelf && !lampOff.activeSelf && flash.enabled);
		Assert.Equal(3, Lit(alarm.radarDots) + Lit(alarm.radarLines) + Lit(alarm.radarButtons));
		Assert.True(bell.CurrentState == "AlarmBell" && alarm.garageSpeaker.CurrentState == "On" && eyes.sprite == face.NormalEyes);
		EngineHost.Run(0.5f);
		Assert.False(flash.enabled || Lit(alarm.radarDots) > 0);
		EngineHost.Run(0.6f);
		Assert.True(flash.enabled && Kit.Heard(ring, "Bell ring") && Kit.Audio(ring, "Bell ring").volume > 0.9f);

		s.Tap(alarm.garagePc.transform.position);
		Assert.True(!alarm.isOn && !lampOn.activeSelf && lampOff.activeSelf && !flash.enabled);
		Assert.Equal(0, Lit(alarm.radarDots) + Lit(alarm.radarLines) + Lit(alarm.radarButtons));
		Assert.True(bell.CurrentState == "Default" && alarm.garageSpeaker.CurrentState == "Default" && eyes.sprite == blink.ClosedEyes);
		Assert.Equal(Vector3.one, alarm.garageSpeaker.transform.GetChild(0).localScale);
		Assert.Equal(1, Kit.Plays(ring, "Bell end"));
		EngineHost.Run(1.2f);
		Assert.False(Kit.Heard(ring, "Bell ring") || flash.enabled);

		Kit.Tap(s, key);
		Kit.Tap(s, key);
		Assert.True(Kit.Plays(key, "Key on") == 1 && Kit.Plays(key, "Key off") == 1);
		Assert.Empty(EngineHost.Exceptions);
	}
}
