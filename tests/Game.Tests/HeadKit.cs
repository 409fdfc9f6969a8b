// Scene pieces for the J08/J09 tests: a character with every body slot the head, face, neck, back and
// medical items look for, placeholder sprites and effect sounds, and a drag that lets go with the
// lifted item over its target.
using System.Collections.Generic;
using UnityEngine;
using Zalmera;

static class HeadKit
{
	// Body slots beyond Station.Character's, laid out so that no two overlap.
	public static CharController Person(Station s, Vector3 at, CharController.CharacterType type)
	{
		CharController ch = s.Character(type.ToString(), at, type);
		Transform t = ch.transform;
		ch.Glasess.container = Station.Slot("CharGlasses", t, new Vector3(-0.4f, 1.2f, 0f), TagName.CharGlasses, 0.2f);
		ch.Neck.container = Station.Slot("CharNeck", t, new Vector3(0f, 0.65f, 0f), TagName.CharNeck, 0.3f);
		ch.Hair.container = Station.Slot("CharHair", t, new Vector3(0f, 1.9f, 0f), TagName.CharHair, 0.2f);
		Sprite(ch.Hair.container.transform, "Hair");
		Station.Slot("CharMask", t, new Vector3(0.4f, 1.2f, 0f), TagName.CharMask, 0.2f).gameObject.AddComponent<MaskOnChar>();
		Station.Slot("Face", t, new Vector3(0.4f, 0.85f, 0f), TagName.Face, 0.2f).gameObject.AddComponent<FaceOnChar>();
		Station.Slot("CharAccesory", t, new Vector3(0f, -0.8f, 0f), TagName.CharAccesory, 0.3f);
		Station.Slot("OxygenCilinder", t, new Vector3(-0.2f, 0.35f, 0f), TagName.OxygenCilinder, 0.2f).gameObject.AddComponent<OxygenCilinderSocket>();
		new GameObject("Hands").AddComponent<Hand>().transform.SetParent(t, false);
		return ch;
	}

	public static SpriteRenderer Sprite(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = Station.Art(name, 0.5f, 0.5f);
		return sr;
	}

	// An effect clip the SoundManager knows by name.
	public static AudioClip Sound(Station s, string name)
	{
		AudioClip clip = Station.Clip(name, 0.5f);
		List<AudioClip> effs = new List<AudioClip>(s.Sound.audioEffs);
		effs.Add(clip);
		s.Sound.audioEffs = effs.ToArray();
		return clip;
	}

	public static bool Played(string clip)
	{
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
			if (a.PlayedClips.Contains(clip)) return true;
		return false;
	}

	// Presses the item, drags it and lets go where the lifted item sits over `to`.
	public static void Put(Station s, PickController pc, Vector3 to)
	{
		Vector3 from = pc.transform.position;
		s.Drag(from, to - new Vector3(0f, pc.IsCharacter ? 0f : pc.pickupOffset, 0f), 20);
	}

	public static void Put(Station s, PickController pc, Container to)
	{
		Put(s, pc, to.transform.position);
	}
}
