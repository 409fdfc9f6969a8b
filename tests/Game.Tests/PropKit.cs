// Scene helpers of the J10-J16 tests (kitchen, drinks, eating, breaking, vending machine, shower,
// grooming): one room of the station with props built as the Unity scene holds them.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public abstract class PropTest : GameTest
{
	protected readonly Station S;
	protected readonly Scene.Type RoomType;
	protected readonly Transform Room;

	protected PropTest(Scene.Type room)
	{
		RoomType = room;
		S = Station.Build(room);
		Room = S.Rooms[room];
	}

	protected Vector3 At(float x, float y) { return S.At(RoomType, x, y); }

	// A pickable prop standing in the room, held at the finger (no pick-up lift).
	protected PickController Prop(string name, float x, float y, params TagName[] targets)
	{
		PickController pc = S.Item(name, At(x, y), targets);
		pc.transform.SetParent(Room, true);
		pc.pickupOffset = 0f;
		return pc;
	}

	// A prop that is tapped, not moved (buttons, doors, taps).
	protected PickController Button(string name, float x, float y)
	{
		PickController pc = Prop(name, x, y);
		pc.disableMove = true;
		return pc;
	}

	protected static void Hover(PickController pc, TagName tag)
	{
		PickController.TargetContainer t = new PickController.TargetContainer();
		t.tagName = tag;
		t.onlyDetectHover = true;
		pc.targetContainers.Add(t);
	}

	protected Container Box(string name, float x, float y, TagName tag, float size = 1f)
	{
		return Station.Slot(name, Room, At(x, y) - Room.position, tag, size);
	}

	protected static SpriteRenderer Spr(Component parent, string name, bool on = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = Station.Art(name);
		sr.enabled = on;
		return sr;
	}

	protected static List<Sprite> Arts(params string[] names)
	{
		List<Sprite> list = new List<Sprite>();
		foreach (string n in names) list.Add(Station.Art(n));
		return list;
	}

	protected static ParticleSystem Ps(Component parent, string name = "Particles")
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		ParticleSystem ps = go.AddComponent<ParticleSystem>();
		ps.playOnAwake = false;
		go.AddComponent<ParticleSystemRenderer>();
		return ps;
	}

	// A drinking glass: whole and broken looks, its pouring spot (a GlassWithDrinks container) shown
	// once it is picked up, ice places, and a FoodElement of drink stages shown on its liquid.
	protected Glass MakeGlass(string name, float x, float y, params TagName[] targets)
	{
		PickController pc = Prop(name, x, y, targets);
		Hover(pc, TagName.SinkGlass);
		Hover(pc, TagName.CharMouth);
		Glass g = Add<Glass>(pc);
		g.liquid = Arts("Water 0", "Water 1", "Water 2", "Water 3");
		g.notBroken = Station.Child(pc.transform, "NotBroken", Vector3.zero).gameObject;
		g.broken = Station.Child(pc.transform, "Broken", Vector3.zero).gameObject;
		g.broken_liquid = Spr(g.broken.transform, "Broken liquid");
		g.broken.SetActive(false);
		g.water_broken = Station.Art("Water spill");
		g.pouringContainer = Station.Child(pc.transform, "Pouring", Vector3.zero).gameObject;
		Station.Slot("GlassTop", g.pouringContainer.transform, new Vector3(0f, 0.4f, 0f), TagName.GlassWithDrinks, 0.5f);
		g.pouringContainer.SetActive(false);
		g.positions.Add(Station.Child(pc.transform, "Ice 1", new Vector3(-0.1f, 0f, 0f)));
		g.positions.Add(Station.Child(pc.transform, "Ice 2", new Vector3(0.1f, 0f, 0f)));
		g.sound1 = Fx("Glass break");
		FoodElement fe = Add<FoodElement>(pc);
		fe.countDown = true;
		fe.foodSprite = Spr(g.notBroken.transform, "Water 0").gameObject;
		return g;
	}

	protected static T Add<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }

	// An effect clip known to the SoundManager, as the game's sound list holds it.
	protected AudioClip Fx(string name)
	{
		AudioClip clip = Station.Clip(name, 0.5f);
		List<AudioClip> all = new List<AudioClip>(S.Sound.audioEffs);
		all.Add(clip);
		S.Sound.audioEffs = all.ToArray();
		return clip;
	}

	protected static AudioSource Src(string clip)
	{
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
			if (a.clip != null && a.clip.name == clip) return a;
		return null;
	}

	// How often a clip was started, on any source.
	protected static int Plays(string clip)
	{
		int n = 0;
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
			foreach (string c in a.PlayedClips) if (c == clip) n++;
		return n;
	}

	protected static bool Played(string clip) { return Plays(clip) > 0; }

	// A looping sound that the player hears now (playing and not muted).
	protected static bool Heard(string clip) { AudioSource a = Src(clip); return a != null && a.isPlaying && !a.mute; }

	// A prefab asset: made under an inactive holder, so that it does not run until it is instantiated.
	protected static GameObject Asset(string name)
	{
		GameObject holder = new GameObject("Assets");
		holder.SetActive(false);
		GameObject go = new GameObject(name);
		go.transform.SetParent(holder.transform, false);
		return go;
	}

	protected void Tap(Component c) { S.Tap(c.transform.position); }
	protected void Drag(Component c, Vector3 to, int frames = 10) { S.Drag(c.transform.position, to, frames); }
	protected void Drag(Component c, Component to, int frames = 10) { S.Drag(c.transform.position, to.transform.position, frames); }

	// Takes the prop and moves it to a point, still held (Let() releases it).
	protected void Grab(Component c, Vector3 to, int frames = 10)
	{
		Vector2 a = S.ScreenPoint(c.transform.position), b = S.ScreenPoint(to);
		EngineHost.Press(a);
		EngineHost.Step(1);
		for (int i = 1; i <= frames; i++)
		{
			EngineHost.Move(Vector2.Lerp(a, b, (float)i / frames));
			EngineHost.Step(1);
		}
	}

	protected void MoveTo(Vector3 to) { EngineHost.Move(S.ScreenPoint(to)); EngineHost.Step(1); }
	protected static void Let() { EngineHost.Release(); EngineHost.Step(1); }

	// Drags the prop over one point and lets it go at another.
	protected void Sweep(Component c, Vector3 via, Vector3 end)
	{
		Grab(c, via);
		Vector2 b = S.ScreenPoint(via), e = S.ScreenPoint(end);
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.Move(Vector2.Lerp(b, e, i / 10f));
			EngineHost.Step(1);
		}
		Let();
	}

	protected static void Clean() { Assert.Empty(EngineHost.Exceptions); }
}
