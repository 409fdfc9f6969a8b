// Scene helpers for the J05-J09 tests (items, characters and their care), as the scenes hold them:
// sounds named as the code asks, art children, the body slots a scene character carries beyond
// Station.Character's, and drops the way the player drags.
using System.Collections.Generic;
using UnityEngine;
using Zalmera;

static class Kit
{
	// Effects that SoundManager finds by name.
	public static AudioClip[] Sounds(Station s, params string[] names)
	{
		List<AudioClip> all = new List<AudioClip>(s.Sound.audioEffs);
		AudioClip[] made = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++)
			all.Add(made[i] = Station.Clip(names[i], 1f));
		s.Sound.audioEffs = all.ToArray();
		return made;
	}

	// Every clip started so far on a live source.
	public static List<string> Played()
	{
		List<string> all = new List<string>();
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
			all.AddRange(a.PlayedClips);
		return all;
	}

	// The player presses the item and lets it go over the target (a held item, not a character,
	// rides pickupOffset above the finger).
	public static void Drop(Station s, PickController pc, Vector3 target)
	{
		Hold(s, pc, target);
		EngineHost.Release();
		EngineHost.Step(1);
	}

	// The same, still holding it there.
	public static void Hold(Station s, PickController pc, Vector3 target)
	{
		Vector2 from = s.ScreenPoint(pc.transform.position);
		Vector2 to = s.ScreenPoint(target - new Vector3(0f, pc.IsCharacter ? 0f : pc.pickupOffset, 0f));
		EngineHost.Press(from);
		EngineHost.Step(1);
		for (int i = 1; i <= 12; i++)
		{
			EngineHost.Move(Vector2.Lerp(from, to, i / 12f));
			EngineHost.Step(1);
		}
	}

	public static void Drop(Station s, PickController pc, Component target)
	{
		Drop(s, pc, target.transform.position);
	}

	// The source under the object that plays the named clip.
	public static AudioSource Source(Component on, string clip)
	{
		return System.Array.Find(on.GetComponentsInChildren<AudioSource>(), a => a.clip != null && a.clip.name == clip);
	}

	public static SpriteRenderer Art(Transform parent, string name, bool enabled = true)
	{
		SpriteRenderer sr = Station.Child(parent, name, Vector3.zero).gameObject.AddComponent<SpriteRenderer>();
		sr.sprite = Station.Art(name);
		sr.enabled = enabled;
		return sr;
	}

	// A small tappable part of a prop (a switch, a lid).
	public static PickController Knob(Transform parent, string name, Vector3 local)
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("L_PICK");
		go.transform.SetParent(parent, false);
		go.transform.localPosition = local;
		go.AddComponent<SpriteRenderer>().sprite = Station.Art(name, 0.3f, 0.3f);
		PickController pc = go.AddComponent<PickController>();
		pc.disableMove = true;
		return pc;
	}

	// A prop with its script, in the given room spot.
	public static T Prop<T>(Station s, string name, Vector3 at, params TagName[] targets) where T : Component
	{
		return s.Item(name, at, targets).gameObject.AddComponent<T>();
	}

	// An outfit lying folded, with its five poses (their colliders only give sizes).
	public static ClothSetup Outfit(Station s, string name, Vector3 at, TagName target, params CharController.CharacterType[] fits)
	{
		PickController pc = s.Item(name, at, target);
		pc.gameObject.SetActive(false);
		ClothSetup c = pc.gameObject.AddComponent<ClothSetup>();
		c.compattible_character = fits;
		GameObject[] poses = new GameObject[5];
		string[] names = { "standing", "sitting", "sleeping", "folded", "hanged" };
		for (int i = 0; i < 5; i++)
		{
			poses[i] = Art(pc.transform, names[i]).gameObject;
			poses[i].AddComponent<BoxCollider2D>().enabled = false;
			poses[i].SetActive(i == 3);
		}
		c.standingObject.obj = poses[0];
		c.sittingObject.obj = poses[1];
		c.sleepingObject.obj = poses[2];
		c.foldedObject.obj = poses[3];
		c.hangedObject.obj = poses[4];
		pc.gameObject.SetActive(true);
		return c;
	}

	// A scene character: Station's slots (the outfit's dresses the wearer, Clothing) plus hair, glasses, neck, accessory, mask, face, oxygen
	// socket, the feet (under their Legs, with Feet), the eyes and the Hand marker.
	public static CharController Person(Station s, string name, Vector3 at, CharController.CharacterType type)
	{
		CharController ch = s.Character(name, at, type);
		Transform t = ch.transform;
		ch.Hair.container = Station.Slot("CharHair", t, new Vector3(0f, 1.5f, 0f), TagName.CharHair, 0.3f);
		Art(ch.Hair.container.transform, "Hair");
		ch.Glasess.container = Station.Slot("CharGlasses", t, new Vector3(0f, 1.2f, 0f), TagName.CharGlasses, 0.3f);
		ch.Neck.container = Station.Slot("CharNeck", t, new Vector3(0f, 0.7f, 0f), TagName.CharNeck, 0.3f);
		Station.Slot("CharAccesory", t, new Vector3(0f, -0.6f, 0f), TagName.CharAccesory, 0.3f);
		Container mask = Station.Slot("CharMask", t, new Vector3(0f, 1.05f, 0f), TagName.CharMask, 0.3f);
		mask.gameObject.AddComponent<MaskOnChar>();
		mask.gameObject.AddComponent<OverriderSortOrder>();
		Station.Slot("Face", t, new Vector3(0f, 1.1f, 0f), TagName.Face, 0.3f).gameObject.AddComponent<FaceOnChar>();
		Station.Slot("OxygenCilinder", t, new Vector3(0f, 0.3f, 0f), TagName.OxygenCilinder, 0.3f).gameObject.AddComponent<OxygenCilinderSocket>();
		ch.Outfit.container.AcceptMultipleObj = true;
		ch.Outfit.container.gameObject.AddComponent<OverriderSortOrder>();
		ch.Outfit.container.gameObject.AddComponent<Clothing>();
		ch.Feet.container.transform.SetParent(Station.Child(t, "Legs", new Vector3(0f, -1.3f, 0f)), false);
		ch.Feet.container.transform.localPosition = Vector3.zero;
		ch.Feet.container.AcceptMultipleObj = true; // a new pair replaces the worn one
		ch.Feet.container.gameObject.AddComponent<Feet>();
		ch.Feet.container.gameObject.AddComponent<OverriderSortOrder>();
		SpriteRenderer eyes = Art(t, "Eyes");
		eyes.gameObject.AddComponent<EyeBlinking>().ClosedEyes = Station.Art("ClosedEyes");
		ch.gameObject.AddComponent<Emotion>().NormalEyes = eyes.sprite;
		Station.Child(t, "Hands", Vector3.zero).gameObject.AddComponent<Hand>();
		return ch;
	}

	// The fire alarm with its computer (one for all four rooms), radar and garage speaker.
	public static AlarmButton Alarm(Station s, PickController computer)
	{
		AlarmButton a = new GameObject("Alarm").AddComponent<AlarmButton>();
		a.controlRoomPc = computer;
		a.restRoomPc = a.hallwayPc = a.garagePc = Knob(a.transform, "Other rooms' computer", Vector3.zero);
		a.radarDots = Radar(8);
		a.radarLines = Radar(7);
		a.radarButtons = Radar(3);
		a.garageSpeaker = new GameObject("Speaker").AddComponent<Animator>();
		Station.Child(a.garageSpeaker.transform, "Cone", Vector3.zero);
		return a;
	}

	static GameObject Radar(int marks)
	{
		Transform t = new GameObject("Radar").transform;
		for (int i = 0; i < marks; i++)
			Station.Child(t, "Mark", Vector3.zero).gameObject.SetActive(false);
		return t.gameObject;
	}
}
