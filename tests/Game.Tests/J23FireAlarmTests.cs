// J23: the fire alarm (computers, bells, radar blink, garage speaker, sleepers' eyes, the computers' key clicks).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

/// <summary>
/// Every phase sets the alarm with one computer and then checks all its outputs together: lamps,
/// blink sprite, radar children, bell animator and sound, garage speaker, the sleeper's eyes and
/// each computer's key clicks.
/// </summary>
public class J23FireAlarmTests : Kit
{
	const Scene.Type C = Scene.Type.ControlRoom;

	/// <summary>
	/// Counts the direct children whose own active flag is set. A child's parent being inactive is
	/// not considered, so the count follows only each child's own flag.
	/// </summary>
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
		AlarmButton alarm = Alarm(Button("ControlRoomPC", At(13f, 8f)));
		alarm.garagePc = Button("GaragePC", At(15f, 8f));
		GameObject lampOn = Child(Room, "LampOn").gameObject, lampOff = Child(Room, "LampOff").gameObject;
		// LampOn starts hidden so the test can see the switchOn list turn it on.
		lampOn.SetActive(false);
		alarm.switchOn = new List<GameObject> { lampOn };
		alarm.switchOff = new List<GameObject> { lampOff };
		SpriteRenderer flash = Sprite(Room, "Flash", false);
		alarm.alarmBlink = new List<SpriteRenderer> { flash };
		Animator bell = Add<Animator>(Child(Room, "Bell", 20f, 11f));
		AlarmBellSound ring = Add<AlarmBellSound>(bell);
		ring.sound1 = Sound("Bell ring");
		ring.sound2 = Sound("Bell end");
		alarm.anims = new List<Animator> { bell };
		// The speaker's first child is scaled up first so the test can see it return to
		// Vector3.one when the alarm goes off.
		alarm.garageSpeaker.transform.GetChild(0).localScale = Vector3.one * 1.2f;
		AudioClip keyOn = Sound("Key on"), keyOff = Sound("Key off");
		foreach (PickController pc in new[] { alarm.controlRoomPc, alarm.garagePc })
		{
			AlarmButtonSound key = Add<AlarmButtonSound>(pc);
			key.sound1 = keyOn;
			key.sound2 = keyOff;
		}
		CharController sleeper = Person("Sleeper", At(20f, 5.5f));
		Emotion face = sleeper.GetComponent<Emotion>();
		EyeBlinking blink = sleeper.GetComponentInChildren<EyeBlinking>();
		SpriteRenderer eyes = blink.GetComponent<SpriteRenderer>();
		Container bed = Slot("Bed", 24f, 5.5f, TagName.SleepingArea, 1.5f);
		// The sleeper has to lie in the bed with closed eyes before the alarm, or the switch to
		// normal eyes would show nothing.
		Step(5);
		Drop(sleeper, P(bed));
		Assert.Same(blink.ClosedEyes, eyes.sprite);

		Tap(alarm.controlRoomPc);
		Assert.True(alarm.isOn && lampOn.activeSelf && !lampOff.activeSelf && flash.enabled);
		// Right after switching on, exactly three children are lit across the dots, lines and
		// buttons together.
		Assert.Equal(3, Lit(alarm.radarDots) + Lit(alarm.radarLines) + Lit(alarm.radarButtons));
		Assert.True(bell.CurrentState == "AlarmBell" && alarm.garageSpeaker.CurrentState == "On" && eyes.sprite == face.NormalEyes);
		// The flash and the radar dots are off at 0.5 s, and at 1.1 s in total the flash is back
		// and the ring plays at a volume above 0.9.
		Run(0.5f);
		Assert.False(flash.enabled || Lit(alarm.radarDots) > 0);
		Run(0.6f);
		Assert.True(flash.enabled && Sounding("Bell ring", ring) > 0 && Source(ring, "Bell ring").volume > 0.9f);

		Tap(alarm.garagePc);
		Assert.True(!alarm.isOn && !lampOn.activeSelf && lampOff.activeSelf && !flash.enabled);
		Assert.Equal(0, Lit(alarm.radarDots) + Lit(alarm.radarLines) + Lit(alarm.radarButtons));
		Assert.True(bell.CurrentState == "Default" && alarm.garageSpeaker.CurrentState == "Default" && eyes.sprite == blink.ClosedEyes);
		// The scale set to 1.2 before the alarm is back to one after the alarm goes off.
		Assert.Equal(Vector3.one, alarm.garageSpeaker.transform.GetChild(0).localScale);
		// Turning off plays the end sound once, and 1.2 s later the ring has stopped and the flash
		// has not come back.
		Assert.Equal(1, Played("Bell end", ring));
		Run(1.2f);
		Assert.False(Sounding("Bell ring", ring) > 0 || flash.enabled);
		// Each computer clicks the one alarm's state: on at the control room, off at the garage.
		Assert.True(Played("Key on", alarm.controlRoomPc) == 1 && Played("Key off", alarm.garagePc) == 1 && Played("Key on", alarm.garagePc) == 0);
	}
}
