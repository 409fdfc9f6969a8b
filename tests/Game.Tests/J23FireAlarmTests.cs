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
		for (int i = 0; i < count; i++) Kit.Sprite(r, name + i, Vector3.zero).gameObject.SetActive(false);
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
		GameObject lampOn = Kit.Sprite(room, "LampOn", new Vector3(17f, 11f, 0f)).gameObject, lampOff = Kit.Sprite(room, "LampOff", new Vector3(17f, 11f, 0f)).gameObject;
		lampOn.SetActive(false);
		alarm.switchOn = new List<GameObject> { lampOn };
		alarm.switchOff = new List<GameObject> { lampOff };
		SpriteRenderer flash = Kit.Sprite(room, "Flash", new Vector3(18f, 11f, 0f));
		flash.enabled = false;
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
		CharController sleeper = Kit.Person(s, "Sleeper", s.At(C, 20f, 5.5f));
		sleeper.GetComponent<PickController>().targetContainers.Add(Kit.Target(TagName.SleepingArea));
		Emotion face = sleeper.gameObject.AddComponent<Emotion>();
		face.NormalEyes = Station.Art("Open eyes");
		SpriteRenderer eyes = Kit.Sprite(sleeper.transform, "Eyes", Vector3.up);
		eyes.sprite = face.NormalEyes;
		EyeBlinking blink = eyes.gameObject.AddComponent<EyeBlinking>();
		blink.ClosedEyes = Station.Art("Closed eyes");
		Container bed = Station.Slot("Bed", room, new Vector3(24f, 5.5f, 0f), TagName.SleepingArea, 1.5f);
		EngineHost.Step(5);
		Kit.DropOn(s, sleeper.GetComponent<PickController>(), bed.transform.position);
		Assert.Same(blink.ClosedEyes, eyes.sprite);

		s.Tap(alarm.controlRoomPc.transform.position);
		Assert.True(alarm.isOn && lampOn.activeSelf && !lampOff.activeSelf && flash.enabled);
		Assert.Equal(3, Lit(alarm.radarDots) + Lit(alarm.radarLines) + Lit(alarm.radarButtons));
		Assert.True(bell.CurrentState == "AlarmBell" && alarm.garageSpeaker.CurrentState == "On");
		Assert.Same(face.NormalEyes, eyes.sprite);
		EngineHost.Run(0.5f);
		Assert.False(flash.enabled || Lit(alarm.radarDots) > 0);
		EngineHost.Run(0.6f);
		Assert.True(flash.enabled && Kit.Heard(ring, "Bell ring"));
		Assert.True(Kit.Audio(ring, "Bell ring").volume > 0.9f);

		s.Tap(alarm.garagePc.transform.position);
		Assert.True(!alarm.isOn && !lampOn.activeSelf && lampOff.activeSelf && !flash.enabled);
		Assert.Equal(0, Lit(alarm.radarDots) + Lit(alarm.radarLines) + Lit(alarm.radarButtons));
		Assert.True(bell.CurrentState == "Default" && alarm.garageSpeaker.CurrentState == "Default");
		Assert.Equal(Vector3.one, alarm.garageSpeaker.transform.GetChild(0).localScale);
		Assert.Same(blink.ClosedEyes, eyes.sprite);
		Assert.Contains("Bell end", Kit.Audio(ring, "Bell end").PlayedClips);
		EngineHost.Run(1.2f);
		Assert.False(Kit.Heard(ring, "Bell ring") || flash.enabled);

		Kit.Tap(s, key);
		Kit.Tap(s, key);
		Assert.Single(Kit.Audio(key, "Key on").PlayedClips);
		Assert.Single(Kit.Audio(key, "Key off").PlayedClips);
		Assert.Empty(EngineHost.Exceptions);
	}
}
