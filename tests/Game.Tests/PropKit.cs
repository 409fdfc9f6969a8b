// Scene helpers of the J10-J16 tests: one room of the station with props as the scene holds them.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public abstract class PropTest : GameTest
{
	protected readonly Station S;
	protected readonly Scene.Type RoomType;
	protected readonly Transform Room;

	protected PropTest(Scene.Type room) { RoomType = room; S = Station.Build(room); Room = S.Rooms[room]; }

	protected Vector3 At(float x, float y) { return S.At(RoomType, x, y); }
	protected static Vector3 P(Component c) { return c.transform.position; }
	protected static Sprite Art(string name) { return Station.Art(name); }
	protected static string Look(PickController pc) { return pc.MainSprite.sprite.name; }
	protected static BoxCollider2D Coll(Component c) { return c.GetComponent<BoxCollider2D>(); }
	protected static T Add<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }
	protected static Transform Child(Component parent, string name, float x = 0f, float y = 0f) { return Station.Child(parent.transform, name, new Vector3(x, y, 0f)); }

	// A pickable prop in the room, held at the finger; a Button is tapped, not moved.
	protected PickController Prop(string name, float x, float y, params TagName[] targets)
	{
		PickController pc = S.Item(name, At(x, y), targets);
		pc.transform.SetParent(Room, true);
		pc.pickupOffset = 0f;
		return pc;
	}
	protected PickController Button(string name, float x, float y) { PickController pc = Prop(name, x, y); pc.disableMove = true; return pc; }

	protected static void Hover(PickController pc, params TagName[] tags)
	{
		foreach (TagName tag in tags)
			pc.targetContainers.Add(new PickController.TargetContainer { tagName = tag, onlyDetectHover = true });
	}

	protected Container Box(string name, float x, float y, TagName tag, float size = 1f) { return Station.Slot(name, Room, At(x, y) - Room.position, tag, size); }

	protected static SpriteRenderer Spr(Component parent, string name, bool on = true)
	{
		SpriteRenderer sr = Add<SpriteRenderer>(Child(parent, name));
		sr.sprite = Art(name);
		sr.enabled = on;
		return sr;
	}

	protected static List<Sprite> Arts(string name, int count)
	{
		List<Sprite> list = new List<Sprite>();
		for (int i = 0; i < count; i++) list.Add(Art(name + " " + i));
		return list;
	}

	protected static ParticleSystem Ps(Component parent, string name)
	{
		ParticleSystem ps = Add<ParticleSystem>(Child(parent, name));
		ps.playOnAwake = false;
		Add<ParticleSystemRenderer>(ps);
		return ps;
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
		g.broken_liquid = Spr(g.broken.transform, "Broken liquid");
		g.broken.SetActive(false);
		g.water_broken = Art("Water spill");
		g.pouringContainer = Child(pc, "Pouring").gameObject;
		Station.Slot("GlassTop", g.pouringContainer.transform, new Vector3(0f, 0.4f, 0f), TagName.GlassWithDrinks, 0.5f);
		g.pouringContainer.SetActive(false);
		g.positions.Add(Child(pc, "Ice 1", -0.1f));
		g.positions.Add(Child(pc, "Ice 2", 0.1f));
		g.sound1 = Fx("Glass break");
		FoodElement fe = Add<FoodElement>(pc);
		fe.countDown = true;
		fe.foodSprite = Spr(g.notBroken.transform, "Water 0").gameObject;
		return g;
	}

	protected static FoodElement Fe(Component c) { return c.GetComponent<FoodElement>(); }
	protected static string FoodLook(Component c) { return Fe(c).foodSprite.GetComponent<SpriteRenderer>().sprite.name; }

	// An effect clip in the SoundManager's list.
	protected AudioClip Fx(string name)
	{
		AudioClip clip = Station.Clip(name, 0.5f);
		List<AudioClip> all = new List<AudioClip>(S.Sound.audioEffs);
		all.Add(clip);
		S.Sound.audioEffs = all.ToArray();
		return clip;
	}

	// Starts of a clip on any source; whether it is heard now (playing, not muted).
	protected static int Plays(string clip)
	{
		int n = 0;
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
			foreach (string c in a.PlayedClips) if (c == clip) n++;
		return n;
	}
	protected static bool Played(string clip) { return Plays(clip) > 0; }
	protected static bool Heard(string clip)
	{
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
			if (a.clip != null && a.clip.name == clip && a.isPlaying && !a.mute) return true;
		return false;
	}

	// A prefab asset: under an inactive holder, it runs only once instantiated.
	protected static GameObject Asset(string name)
	{
		GameObject holder = new GameObject("Assets");
		holder.SetActive(false);
		return Child(holder.transform, name).gameObject;
	}

	protected void Tap(Component c) { S.Tap(P(c)); }
	protected void Drag(Component c, Vector3 to, int frames = 10) { S.Drag(P(c), to, frames); }

	// Takes a prop to a point and holds it; MoveTo moves the finger, Let lets go.
	protected void Grab(Component c, Vector3 to)
	{
		Vector2 a = S.ScreenPoint(P(c));
		EngineHost.Press(a);
		EngineHost.Step(1);
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.Move(Vector2.Lerp(a, S.ScreenPoint(to), i / 10f));
			EngineHost.Step(1);
		}
	}
	protected void MoveTo(Vector3 to) { EngineHost.Move(S.ScreenPoint(to)); EngineHost.Step(1); }
	protected static void Run(float seconds) { EngineHost.Run(seconds); }
	protected static void Let() { EngineHost.Release(); EngineHost.Step(1); }
	protected void Sweep(Component c, Vector3 via, Vector3 end) { Grab(c, via); MoveTo(end); Let(); }

	protected static void Clean() { Assert.Empty(EngineHost.Exceptions); }
}
