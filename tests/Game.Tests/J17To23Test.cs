// Base of the tests of J17-J23 and the scene pieces they share. Build makes the station; At measures
// from the first room's left edge. Sound lists a clip in the SoundManager's effects (Init/Play look it
// up by name); Audio/Heard/Plays read the AudioSource it made under its owner. Prop is a tap target
// that stays put (disableMove), Tappable adds an Animator and a script; Holdable is an item whose
// picture is its first child (scripts move or swap child 0). Person is a character whose hands sit in a
// "Body" with its Hand, who can stand, sit or sleep. DropOn drags an item so that its pivot, lifted by
// pickupOffset, ends on the target; Hold presses, moves and keeps holding. A test fails if any script
// threw (checked when it ends).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public abstract class J17To23Test : GameTest
{
	protected Station s;
	Scene.Type first;

	protected void Build(params Scene.Type[] rooms)
	{
		s = Station.Build(rooms);
		first = rooms[0];
	}

	protected Transform Room { get { return s.Rooms[first]; } }

	protected Vector3 At(float x, float y) { return s.At(first, x, y); }

	protected static void Ready() { EngineHost.Step(5); }

	protected static void Run(float seconds) { EngineHost.Run(seconds); }

	protected static void Step(int frames) { EngineHost.Step(frames); }

	protected static T Add<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }

	protected Container Slot(string name, float x, float y, TagName tag, float size = 1f)
	{
		return Station.Slot(name, Room, new Vector3(x, y, 0f), tag, size);
	}

	public override void Dispose()
	{
		try { Assert.Empty(EngineHost.Exceptions); }
		finally { base.Dispose(); }
	}

	protected AudioClip Sound(string name)
	{
		AudioClip clip = Station.Clip(name, 1f);
		s.Sound.audioEffs = new List<AudioClip>(s.Sound.audioEffs) { clip }.ToArray();
		return clip;
	}

	protected static AudioSource Audio(Component owner, string clip)
	{
		foreach (AudioSource a in owner.GetComponentsInChildren<AudioSource>(true))
			if (a.clip != null && a.clip.name == clip) return a;
		return null;
	}

	protected static bool Heard(Component owner, string clip)
	{
		AudioSource a = Audio(owner, clip);
		return a != null && a.isPlaying && !a.mute;
	}

	protected static int Plays(Component owner, string clip)
	{
		AudioSource a = Audio(owner, clip);
		return a == null ? 0 : a.PlayedClips.Count;
	}

	protected static PickController Holdable(string name, Vector3 position, params TagName[] targets)
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("L_PICK");
		go.transform.position = position;
		SpriteRenderer sr = Sprite(go.transform, name + " picture", Vector3.zero);
		PickController pc = go.AddComponent<PickController>();
		pc.MainSprite = sr;
		pc.interactLayers = LayerMask.GetMask("L_FLOOR");
		Take(pc, targets);
		return pc;
	}

	static void Take(PickController pc, params TagName[] targets)
	{
		foreach (TagName tag in targets)
			pc.targetContainers.Add(new PickController.TargetContainer { tagName = tag });
	}

	protected PickController Prop(string name, Vector3 position, float w = 1f, float h = 1f)
	{
		PickController pc = s.Item(name, position);
		pc.disableMove = true;
		pc.GetComponent<SpriteRenderer>().sprite = Station.Art(name, w, h);
		return pc;
	}

	protected T Tappable<T>(string name, Vector3 position, float w = 1f, float h = 1f) where T : Component
	{
		PickController pc = Prop(name, position, w, h);
		pc.gameObject.AddComponent<Animator>();
		return pc.gameObject.AddComponent<T>();
	}

	protected static string State(Component c) { return c.GetComponent<Animator>().CurrentState; }

	protected void Tap(Component c) { s.Tap(c.transform.position); }

	protected static bool On(Component c) { return c.GetComponent<BoxCollider2D>().enabled; }

	protected static float Z(Transform t) { float z = t.localEulerAngles.z; return z > 180f ? z - 360f : z; }

	protected static Transform Child(Component parent, string name, float x = 0f, float y = 0f)
	{
		return Station.Child(parent.transform, name, new Vector3(x, y, 0f));
	}

	protected static SpriteRenderer Sprite(Component parent, string name, Vector3 local, bool on = true)
	{
		SpriteRenderer sr = Station.Child(parent.transform, name, local).gameObject.AddComponent<SpriteRenderer>();
		sr.sprite = Station.Art(name);
		sr.enabled = on;
		return sr;
	}

	protected static ParticleSystem Particles(Component parent, string name)
	{
		ParticleSystem ps = Child(parent, name).gameObject.AddComponent<ParticleSystem>();
		ps.playOnAwake = false;
		return ps;
	}

	protected PickController Person(string name, Vector3 position)
	{
		CharController ch = s.Character(name, position, CharController.CharacterType.DAD);
		Transform body = Child(ch, "Body");
		body.gameObject.AddComponent<Hand>();
		ch.LeftHand.container.transform.SetParent(body, false);
		ch.RightHand.container.transform.SetParent(body, false);
		PickController pc = ch.GetComponent<PickController>();
		Take(pc, TagName.SittingArea, TagName.StandingArea, TagName.SleepingArea);
		return pc;
	}

	protected static Vector3 Hand(PickController person, bool right)
	{
		CharController ch = person.GetComponent<CharController>();
		return (right ? ch.RightHand : ch.LeftHand).container.transform.position;
	}

	protected void DropOn(PickController item, Component target) { DropOn(item, target.transform.position); }

	protected void DropOn(PickController item, Vector3 target)
	{
		s.Drag(item.transform.position, target - new Vector3(0f, item.IsCharacter ? 0f : item.pickupOffset, 0f), 15);
	}

	protected void Hold(Component c, Vector3 to, int frames) { Hold(c.transform.position, to, frames); }

	protected void Hold(Vector3 from, Vector3 to, int frames)
	{
		EngineHost.Press(s.ScreenPoint(from));
		EngineHost.Step(1);
		EngineHost.Move(s.ScreenPoint(to));
		EngineHost.Step(frames);
	}

	protected static void Release()
	{
		EngineHost.Release();
		EngineHost.Step(1);
	}

	protected void Door(Scene.Type room, float x, Scene.Type to)
	{
		Prop("Door to " + to, s.At(room, x, 11f)).gameObject.AddComponent<ButtonGoToScene>().GoToScene = to;
	}

	protected static float Closest(System.Func<Transform> obj, Vector3 point, int frames)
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
