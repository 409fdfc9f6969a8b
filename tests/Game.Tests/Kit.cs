// The scene kit of the tests, as the Unity scenes hold things: Build lays out the station (At and Slot
// measure from the first room's left edge); art and effect sounds are placeholders named as the code asks.
// Played counts the starts of a clip, Sounding the sources playing it unmuted (under a component, or all).
// Drop drags an item so that its pivot, lifted by pickupOffset while held, ends on the target; Hold does
// the same and keeps holding (MoveTo moves the finger on, Release lets go).
using System.Collections.Generic;
using UnityEngine;
using Zalmera;

public abstract class Kit : GameTest
{
	protected Station s;
	Scene.Type first;

	protected Kit() { }
	protected Kit(Scene.Type room) { Build(room); }

	protected void Build(params Scene.Type[] rooms)
	{
		s = Station.Build(rooms);
		first = rooms[0];
	}

	protected Transform Room { get { return s.Rooms[first]; } }
	protected Vector3 At(float x, float y) { return s.At(first, x, y); }
	protected Container Slot(string name, float x, float y, TagName tag, float size = 1f) { return Station.Slot(name, Room, new Vector3(x, y, 0f), tag, size); }

	protected static Vector3 P(Component c) { return c.transform.position; }
	protected static BoxCollider2D Coll(Component c) { return c.GetComponent<BoxCollider2D>(); }
	protected static bool On(Component c) { return Coll(c).enabled; }
	protected static string Look(PickController pc) { return pc.MainSprite.sprite.name; }
	protected static string State(Component c) { return c.GetComponent<Animator>().CurrentState; }
	protected static float Z(Transform t) { float z = t.localEulerAngles.z; return z > 180f ? z - 360f : z; }
	protected static void Step(int frames) { EngineHost.Step(frames); }
	protected static void Run(float seconds) { EngineHost.Run(seconds); }

	// A component; given its inspector fields, they are set before it wakes.
	protected static T Add<T>(Component c, System.Action<T> inspector = null) where T : Component
	{
		GameObject go = c.gameObject;
		bool active = go.activeSelf;
		if (inspector != null) go.SetActive(false);
		T t = go.AddComponent<T>();
		if (inspector != null) { inspector(t); go.SetActive(active); }
		return t;
	}

	protected static Transform Child(Component parent, string name, float x = 0f, float y = 0f)
	{
		return Station.Child(parent == null ? null : parent.transform, name, new Vector3(x, y, 0f));
	}

	protected static SpriteRenderer Sprite(Component parent, string name, bool on = true)
	{
		SpriteRenderer sr = Add<SpriteRenderer>(Child(parent, name));
		sr.sprite = Station.Art(name);
		sr.enabled = on;
		return sr;
	}

	protected static List<Sprite> Arts(string name, int count)
	{
		List<Sprite> list = new List<Sprite>();
		for (int i = 0; i < count; i++) list.Add(Station.Art(name + " " + i));
		return list;
	}

	protected static ParticleSystem Particles(Component parent, string name)
	{
		ParticleSystem ps = Add<ParticleSystem>(Child(parent, name));
		ps.playOnAwake = false;
		Add<ParticleSystemRenderer>(ps);
		return ps;
	}

	// A prefab asset: under an inactive holder, it runs only once instantiated.
	protected static GameObject Asset(string name)
	{
		GameObject holder = new GameObject("Assets");
		holder.SetActive(false);
		return Child(holder.transform, name).gameObject;
	}

	protected AudioClip Sound(string name, float seconds = 0.5f)
	{
		AudioClip clip = Station.Clip(name, seconds);
		s.Sound.audioEffs = new List<AudioClip>(s.Sound.audioEffs) { clip }.ToArray();
		return clip;
	}

	static AudioSource[] Sources(Component on) { return on == null ? Object.FindObjectsOfType<AudioSource>() : on.GetComponentsInChildren<AudioSource>(true); }

	// The source under the object that plays the named clip.
	protected static AudioSource Source(Component on, string clip)
	{
		return System.Array.Find(Sources(on), a => a.clip != null && a.clip.name == clip);
	}

	protected static int Played(string clip, Component on = null)
	{
		int n = 0;
		foreach (AudioSource a in Sources(on)) n += a.PlayedClips.FindAll(c => c == clip).Count;
		return n;
	}

	protected static int Sounding(string clip, Component on = null)
	{
		return System.Array.FindAll(Sources(on), a => a.clip != null && a.clip.name == clip && a.isPlaying && !a.mute).Length;
	}

	// A pickable prop in the room, held at the finger.
	protected PickController Prop(string name, float x, float y, params TagName[] targets)
	{
		PickController pc = s.Item(name, At(x, y), targets);
		pc.transform.SetParent(Room, true);
		pc.pickupOffset = 0f;
		return pc;
	}

	protected static void Hover(PickController pc, params TagName[] tags)
	{
		foreach (TagName tag in tags)
			pc.targetContainers.Add(new PickController.TargetContainer { tagName = tag, onlyDetectHover = true });
	}

	// A prop that answers taps and stays put, w by h; with w 0 it has no art of its own (its children show it).
	protected static PickController Button(string name, Vector3 at, float w = 1f, float h = 1f, Component parent = null)
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("L_PICK");
		go.transform.position = at;
		if (parent != null) go.transform.SetParent(parent.transform, true);
		if (w > 0f) go.AddComponent<SpriteRenderer>().sprite = Station.Art(name, w, h);
		PickController pc = go.AddComponent<PickController>();
		pc.MainSprite = go.GetComponent<SpriteRenderer>();
		pc.disableMove = true;
		return pc;
	}

	// A button with an Animator and its script.
	protected static T Tappable<T>(string name, Vector3 at, float w = 1f, float h = 1f) where T : Component
	{
		PickController pc = Button(name, at, w, h);
		Add<Animator>(pc);
		return Add<T>(pc);
	}

	// An item whose picture is its first child (scripts move or swap child 0).
	protected static PickController Holdable(string name, Vector3 at, params TagName[] targets)
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("L_PICK");
		go.transform.position = at;
		SpriteRenderer sr = Sprite(go.transform, name + " picture");
		PickController pc = go.AddComponent<PickController>();
		pc.MainSprite = sr;
		pc.interactLayers = LayerMask.GetMask("L_FLOOR");
		foreach (TagName tag in targets)
			pc.targetContainers.Add(new PickController.TargetContainer { tagName = tag });
		return pc;
	}

	protected ButtonGoToScene Door(Scene.Type room, float x, Scene.Type to)
	{
		ButtonGoToScene door = Add<ButtonGoToScene>(Button("Door to " + to, s.At(room, x, 11f)));
		door.GoToScene = to;
		return door;
	}

	// A scene character: Station's slots and hair, glasses, neck, accessory, mask, face and oxygen socket,
	// laid out apart; the feet under their Legs (with Feet), the eyes, the hands in a Body with its Hand.
	// It can stand, sit and lie.
	protected CharController Person(string name, Vector3 at, CharController.CharacterType type = CharController.CharacterType.DAD)
	{
		CharController ch = s.Character(name, at, type);
		Transform t = ch.transform;
		ch.Hair.container = Station.Slot("CharHair", t, new Vector3(0f, 1.9f, 0f), TagName.CharHair, 0.2f);
		Sprite(ch.Hair.container, "Hair");
		ch.Glasess.container = Station.Slot("CharGlasses", t, new Vector3(-0.4f, 1.2f, 0f), TagName.CharGlasses, 0.2f);
		ch.Neck.container = Station.Slot("CharNeck", t, new Vector3(0f, 0.65f, 0f), TagName.CharNeck, 0.3f);
		Station.Slot("CharAccesory", t, new Vector3(0f, -0.8f, 0f), TagName.CharAccesory, 0.3f);
		Container mask = Station.Slot("CharMask", t, new Vector3(0.4f, 1.2f, 0f), TagName.CharMask, 0.2f);
		Add<MaskOnChar>(mask);
		Add<OverriderSortOrder>(mask);
		Add<FaceOnChar>(Station.Slot("Face", t, new Vector3(0.4f, 0.85f, 0f), TagName.Face, 0.2f));
		Add<OxygenCilinderSocket>(Station.Slot("OxygenCilinder", t, new Vector3(-0.2f, 0.35f, 0f), TagName.OxygenCilinder, 0.2f));
		Container feet = ch.Feet.container;
		feet.AcceptMultipleObj = true; // a new pair replaces the worn one
		feet.transform.SetParent(Child(t, "Legs", 0f, -1.3f), false);
		feet.transform.localPosition = Vector3.zero;
		Add<Feet>(feet);
		Add<OverriderSortOrder>(feet);
		SpriteRenderer eyes = Sprite(t, "Eyes");
		Add<EyeBlinking>(eyes).ClosedEyes = Station.Art("ClosedEyes");
		Add<Emotion>(ch).NormalEyes = eyes.sprite;
		Transform body = Child(t, "Body");
		Add<Hand>(body);
		ch.LeftHand.container.transform.SetParent(body, false);
		ch.RightHand.container.transform.SetParent(body, false);
		foreach (TagName tag in new[] { TagName.SittingArea, TagName.StandingArea, TagName.SleepingArea })
			ch.GetComponent<PickController>().targetContainers.Add(new PickController.TargetContainer { tagName = tag });
		return ch;
	}

	// The fire alarm: the given computer, one for the other three rooms, the radar's marks and the garage
	// speaker with its cone.
	protected static AlarmButton Alarm(PickController computer)
	{
		AlarmButton a = new GameObject("Alarm").AddComponent<AlarmButton>();
		a.controlRoomPc = computer;
		a.restRoomPc = a.hallwayPc = a.garagePc = Button("Other rooms' computer", Vector3.zero, 0.3f, 0.3f, a);
		a.radarDots = Radar(8);
		a.radarLines = Radar(7);
		a.radarButtons = Radar(3);
		a.garageSpeaker = new GameObject("Speaker").AddComponent<Animator>();
		Child(a.garageSpeaker, "Cone");
		return a;
	}

	static GameObject Radar(int marks)
	{
		Transform t = new GameObject("Radar").transform;
		for (int i = 0; i < marks; i++) Child(t, "Mark").gameObject.SetActive(false);
		return t.gameObject;
	}

	// A glass: whole and broken looks, pouring spot, ice places, a drink FoodElement on its liquid.
	protected Glass MakeGlass(string name, float x, float y, params TagName[] targets)
	{
		PickController pc = Prop(name, x, y, targets);
		Hover(pc, TagName.SinkGlass, TagName.CharMouth);
		Glass g = Add<Glass>(pc);
		g.liquid = Arts("Water", 4);
		g.notBroken = Child(pc, "NotBroken").gameObject;
		g.broken = Child(pc, "Broken").gameObject;
		g.broken_liquid = Sprite(g.broken.transform, "Broken liquid");
		g.broken.SetActive(false);
		g.water_broken = Station.Art("Water spill");
		g.pouringContainer = Child(pc, "Pouring").gameObject;
		Station.Slot("GlassTop", g.pouringContainer.transform, new Vector3(0f, 0.4f, 0f), TagName.GlassWithDrinks, 0.5f);
		g.pouringContainer.SetActive(false);
		g.positions.Add(Child(pc, "Ice 1", -0.1f));
		g.positions.Add(Child(pc, "Ice 2", 0.1f));
		g.sound1 = Sound("Glass break");
		FoodElement fe = Add<FoodElement>(pc);
		fe.countDown = true;
		fe.foodSprite = Sprite(g.notBroken.transform, "Water 0").gameObject;
		return g;
	}

	protected static FoodElement Fe(Component c) { return c.GetComponent<FoodElement>(); }
	protected static string FoodLook(Component c) { return Fe(c).foodSprite.GetComponent<SpriteRenderer>().sprite.name; }

	protected virtual void Tap(Component c) { s.Tap(P(c)); }

	static Vector3 Lift(Component c)
	{
		PickController pc = c.GetComponent<PickController>();
		return new Vector3(0f, pc.IsCharacter || pc.disableMove ? 0f : pc.pickupOffset, 0f);
	}

	protected void Drop(Component c, Vector3 to, int frames = 10) { s.Drag(P(c), to - Lift(c), frames); }

	protected void Hold(Component c, Vector3 to, int frames = 10)
	{
		Vector2 a = s.ScreenPoint(P(c)), b = s.ScreenPoint(to - Lift(c));
		EngineHost.Press(a);
		EngineHost.Step(1);
		for (int i = 1; i <= frames; i++)
		{
			EngineHost.Move(Vector2.Lerp(a, b, (float)i / frames));
			EngineHost.Step(1);
		}
	}

	protected void MoveTo(Vector3 to) { EngineHost.Move(s.ScreenPoint(to)); EngineHost.Step(1); }
	protected static void Release() { EngineHost.Release(); EngineHost.Step(1); }
	protected void Sweep(Component c, Vector3 via, Vector3 end) { Hold(c, via); MoveTo(end); Release(); }
}
