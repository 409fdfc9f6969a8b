// Scene pieces for the tests of J17-J23 (gym, ping-pong, fire fighting, vehicles, helipad, doors,
// alarm): sounds the SoundManager knows by name, props that react to taps, characters whose hands
// sit in a body, and drops that land an item's pivot on a target.
using System.Collections.Generic;
using UnityEngine;
using Zalmera;

static class Kit
{
	// A clip listed in the SoundManager's effects, so Init/Play find it by name.
	public static AudioClip Sound(Station s, string name, float seconds = 1f)
	{
		AudioClip clip = Station.Clip(name, seconds);
		List<AudioClip> all = new List<AudioClip>(s.Sound.audioEffs);
		all.Add(clip);
		s.Sound.audioEffs = all.ToArray();
		return clip;
	}

	// The AudioSource that plays the clip under the owner (SoundManager parents it there).
	public static AudioSource Audio(Component owner, string clip)
	{
		foreach (AudioSource a in owner.GetComponentsInChildren<AudioSource>(true))
			if (a.clip != null && a.clip.name == clip) return a;
		return null;
	}

	public static bool Heard(Component owner, string clip)
	{
		AudioSource a = Audio(owner, clip);
		return a != null && a.isPlaying && !a.mute;
	}

	// A pickable item whose picture is its first child (scripts that move or swap child 0 need it so).
	public static PickController Holdable(Station s, string name, Vector3 position, params TagName[] targets)
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("L_PICK");
		go.transform.position = position;
		SpriteRenderer sr = Sprite(go.transform, name + " picture", Vector3.zero);
		PickController pc = go.AddComponent<PickController>();
		pc.MainSprite = sr;
		pc.interactLayers = LayerMask.GetMask("L_FLOOR");
		foreach (TagName tag in targets)
			pc.targetContainers.Add(Target(tag));
		return pc;
	}

	// A prop that stays in place and takes taps (PickController with disableMove).
	public static PickController Prop(Station s, string name, Vector3 position, float w = 1f, float h = 1f)
	{
		PickController pc = s.Item(name, position);
		pc.disableMove = true;
		pc.GetComponent<SpriteRenderer>().sprite = Station.Art(name, w, h);
		return pc;
	}

	// A tappable prop with an Animator and the given script.
	public static T Tappable<T>(Station s, string name, Vector3 position, float w = 1f, float h = 1f) where T : Component
	{
		PickController pc = Prop(s, name, position, w, h);
		pc.gameObject.AddComponent<Animator>();
		return pc.gameObject.AddComponent<T>();
	}

	// The local z rotation as a signed angle (-180..180).
	public static float Z(Transform t) { float z = t.localEulerAngles.z; return z > 180f ? z - 360f : z; }

	public static string State(Component c) { return c.GetComponent<Animator>().CurrentState; }

	public static void Tap(Station s, Component c) { s.Tap(c.transform.position); }

	public static SpriteRenderer Sprite(Transform parent, string name, Vector3 local)
	{
		SpriteRenderer sr = Station.Child(parent, name, local).gameObject.AddComponent<SpriteRenderer>();
		sr.sprite = Station.Art(name);
		return sr;
	}

	public static ParticleSystem Particles(Transform parent, string name)
	{
		ParticleSystem ps = Station.Child(parent, name, Vector3.zero).gameObject.AddComponent<ParticleSystem>();
		ps.playOnAwake = false;
		return ps;
	}

	// A character whose hands sit in a body part carrying its Hand, as the game's characters have them.
	public static CharController Person(Station s, string name, Vector3 position, CharController.CharacterType type = CharController.CharacterType.DAD)
	{
		CharController ch = s.Character(name, position, type);
		Transform body = Station.Child(ch.transform, "Body", Vector3.zero);
		body.gameObject.AddComponent<Hand>();
		ch.LeftHand.container.transform.SetParent(body, false);
		ch.RightHand.container.transform.SetParent(body, false);
		ch.GetComponent<PickController>().targetContainers.Add(Target(TagName.SittingArea));
		ch.GetComponent<PickController>().targetContainers.Add(Target(TagName.StandingArea));
		return ch;
	}

	public static PickController.TargetContainer Target(TagName tag)
	{
		PickController.TargetContainer t = new PickController.TargetContainer();
		t.tagName = tag;
		return t;
	}

	// Drags the item by its pivot so that, lifted by its finger offset, the pivot ends on the target.
	public static void DropOn(Station s, PickController item, Vector3 target)
	{
		float lift = item.IsCharacter ? 0f : item.pickupOffset;
		s.Drag(item.transform.position, target - new Vector3(0f, lift, 0f), 15);
	}

	// A door that takes the player to another room when tapped.
	public static PickController Door(Station s, Scene.Type room, float x, Scene.Type to)
	{
		PickController door = Prop(s, "Door to " + to, s.At(room, x, 11f));
		door.gameObject.AddComponent<ButtonGoToScene>().GoToScene = to;
		return door;
	}

	// The closest the object comes to a point over the next frames.
	public static float Closest(System.Func<Transform> obj, Vector3 point, int frames)
	{
		float best = float.MaxValue;
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Step(1);
			Transform t = obj();
			if (t != null) best = Mathf.Min(best, Vector2.Distance(t.position, point));
		}
		return best;
	}
}
