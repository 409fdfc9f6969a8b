// Scene pieces for the J24-J28 tests: props as the Unity scenes hold them (placeholder art and sounds).
using System.Collections.Generic;
using UnityEngine;
using Zalmera;

static class J24Props
{
	// A child with a placeholder sprite.
	public static SpriteRenderer Art(string name, Transform parent, bool enabled = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = Station.Art(name);
		sr.enabled = enabled;
		return sr;
	}

	// A prop that answers taps and stays in place; its art is on the root unless bare.
	public static PickController Button(string name, Vector3 world, bool bare = false, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("L_PICK");
		go.transform.SetParent(parent, false);
		go.transform.position = world;
		if (!bare) go.AddComponent<SpriteRenderer>().sprite = Station.Art(name);
		PickController pc = go.AddComponent<PickController>();
		pc.disableMove = true;
		pc.IgnoreSounds = true;
		pc.MainSprite = go.GetComponent<SpriteRenderer>();
		return pc;
	}

	// An effect sound the SoundManager knows by name.
	public static AudioClip Sound(Station s, string name, float seconds = 0.5f)
	{
		AudioClip clip = Station.Clip(name, seconds);
		List<AudioClip> effs = new List<AudioClip>(s.Sound.audioEffs);
		effs.Add(clip);
		s.Sound.audioEffs = effs.ToArray();
		return clip;
	}

	// Every clip started so far, by name, over all sources.
	public static List<string> Played()
	{
		List<string> all = new List<string>();
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>()) all.AddRange(a.PlayedClips);
		return all;
	}

	// The sources now sounding the named clip (playing and not muted).
	public static int Sounding(string clip)
	{
		int n = 0;
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
			if (a.clip != null && a.clip.name == clip && a.isPlaying && !a.mute) n++;
		return n;
	}

	public static Transform Kids(string name, Transform parent, int count)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		for (int i = 0; i < count; i++) Art(name + i, t, false);
		return t;
	}
}
