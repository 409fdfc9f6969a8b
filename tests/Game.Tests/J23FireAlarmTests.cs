// J23: the fire alarm (computers, bells, radar blink, garage speaker, sleepers' eyes, the computers' key clicks).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public class J23FireAlarmTests : J17To23Test
{
	const Scene.Type C = Scene.Type.ControlRoom;

	GameObject Radar(string name, int count)
	{
		Transform r = Child(Room, name, 20f, 12f);
		for (int i = 0; i < count; i++) Child(r, name + i).gameObject.SetActive(false);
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
		Build(C);
		AlarmButton alarm = Add<AlarmButton>(Child(Room, "Alarm"));
		alarm.controlRoomPc = Prop("ControlRoomPC", At(13f, 8f));
		alarm.garagePc = Prop("GaragePC", At(15f, 8f));
		alarm.restRoomPc = Prop("RestRoomPC", At(2f, 8f));
		alarm.hallwayPc = Prop("HallwayPC", At(4f, 8f));
		GameObject lampOn = Child(Room, "LampOn").gameObject, lampOff = Child(Room, "LampOff").gameObject;
		lampOn.SetActive(false);
		alarm.switchOn = new List<GameObject> { lampOn };
		alarm.switchOff = new List<GameObject> { lampOff };
		SpriteRenderer flash = Sprite(Room, "Flash", new Vector3(18f, 11f, 0f), false);
		alarm.alarmBlink = new List<SpriteRenderer> { flash };
		Animator bell = Add<Animator>(Child(Room, "Bell", 20f, 11f));
		AlarmBellSound ring = Add<AlarmBellSound>(bell);
		ring.sound1 = Sound("Bell ring");
		ring.sound2 = Sound("Bell end");
		alarm.anims = new List<Animator> { bell };
		alarm.radarDots = Radar("Dot", 8);
		alarm.radarLines = Radar("Line", 7);
		alarm.radarButtons = Radar("Blip", 3);
		alarm.garageSpeaker = Add<Animator>(Child(Room, "Speaker", 22f, 11f));
		Child(alarm.garageSpeaker.transform, "Cone").localScale = Vector3.one * 1.2f;
		AudioClip keyOn = Sound("Key on"), keyOff = Sound("Key off");
		foreach (PickController pc in new[] { alarm.controlRoomPc, alarm.garagePc })
		{
			AlarmButtonSound key = Add<AlarmButtonSound>(pc);
			key.sound1 = keyOn;
			key.sound2 = keyOff;
		}
		PickController sleeper = Person("Sleeper", At(20f, 5.5f));
		Emotion face = Add<Emotion>(sleeper);
		face.NormalEyes = Station.Art("Open eyes");
		SpriteRenderer eyes = Sprite(sleeper, "Eyes", Vector3.up);
		eyes.sprite = face.NormalEyes;
		EyeBlinking blink = Add<EyeBlinking>(eyes);
		blink.ClosedEyes = Station.Art("Closed eyes");
		Container bed = Slot("Bed", 24f, 5.5f, TagName.SleepingArea, 1.5f);
		Ready();
		DropOn(sleeper, bed);
		Assert.Same(blink.ClosedEyes, eyes.sprite);

		s.Tap(alarm.controlRoomPc.transform.position);
		Assert.True(alarm.isOn && lampOn.activeSelf && !lampOff.activeSelf && flash.enabled);
		Assert.Equal(3, Lit(alarm.radarDots) + Lit(alarm.radarLines) + Lit(alarm.radarButtons));
		Assert.True(bell.CurrentState == "AlarmBell" && alarm.garageSpeaker.CurrentState == "On" && eyes.sprite == face.NormalEyes);
		Run(0.5f);
		Assert.False(flash.enabled || Lit(alarm.radarDots) > 0);
		Run(0.6f);
		Assert.True(flash.enabled && Heard(ring, "Bell ring") && Audio(ring, "Bell ring").volume > 0.9f);

		s.Tap(alarm.garagePc.transform.position);
		Assert.True(!alarm.isOn && !lampOn.activeSelf && lampOff.activeSelf && !flash.enabled);
		Assert.Equal(0, Lit(alarm.radarDots) + Lit(alarm.radarLines) + Lit(alarm.radarButtons));
		Assert.True(bell.CurrentState == "Default" && alarm.garageSpeaker.CurrentState == "Default" && eyes.sprite == blink.ClosedEyes);
		Assert.Equal(Vector3.one, alarm.garageSpeaker.transform.GetChild(0).localScale);
		Assert.Equal(1, Plays(ring, "Bell end"));
		Run(1.2f);
		Assert.False(Heard(ring, "Bell ring") || flash.enabled);
		// Each computer clicks the one alarm's state: on at the control room, off at the garage.
		Assert.True(Plays(alarm.controlRoomPc, "Key on") == 1 && Plays(alarm.garagePc, "Key off") == 1 && Plays(alarm.garagePc, "Key on") == 0);
	}
}
