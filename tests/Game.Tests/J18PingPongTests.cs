// J18: ping-pong (seats, rackets in hands, folding table halves, the rally ball).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public class J18PingPongTests : GameTest
{
	const Scene.Type Gym = Scene.Type.Gym;
	Station s;
	PingPongPlay play;
	PingPongTableToggle leftHalf, rightHalf;
	PickController green, red;
	CharController p1, p2;

	Transform Ball() { return play.transform.Find("Ball(Clone)"); }

	PingPongTableToggle Half(string name, float x)
	{
		PickController pc = Kit.Prop(s, name, s.At(Gym, x, 4.5f), 3f, 0.5f);
		pc.gameObject.AddComponent<Animator>();
		PingPongTableToggle half = pc.gameObject.AddComponent<PingPongTableToggle>();
		half.AnimatinName1 = "Fold";
		half.AnimatinName2 = "Unfold";
		half.ppplay = play;
		half.noLoop = Kit.Sound(s, "Table fold");
		return half;
	}

	PickController Racket(string name, int id, float x)
	{
		PickController pc = s.Item(name, s.At(Gym, x, 3.5f), TagName.CharHandL, TagName.CharHandR);
		Station.Child(pc.transform, "Handle", Vector3.zero);
		Station.Child(pc.transform, "Contact", new Vector3(0f, 0.3f, 0f));
		PingPongRacket r = pc.gameObject.AddComponent<PingPongRacket>();
		r.ppGame = play;
		r.id = id;
		return pc;
	}

	GameObject Mark(string name, float x, float y)
	{
		return Station.Child(play.transform, name, new Vector3(x, y, 0f)).gameObject;
	}

	void BuildTable()
	{
		s = Station.Build(Gym, Scene.Type.Hallway);
		play = Station.Child(s.Rooms[Gym], "Table", new Vector3(20f, 0f, 0f)).gameObject.AddComponent<PingPongPlay>();
		play.leftCont = Station.Slot("LeftSeat", play.transform, new Vector3(-5f, 5.5f, 0f), TagName.StandingArea, 1.5f);
		play.rightCont = Station.Slot("RightSeat", play.transform, new Vector3(5f, 5.5f, 0f), TagName.StandingArea, 1.5f);
		play.leftCont.gameObject.AddComponent<PingPongContainer>().side = Side.Left;
		play.rightCont.gameObject.AddComponent<PingPongContainer>().side = Side.Right;
		play.leftSpr = Kit.Sprite(play.transform, "LeftFree", new Vector3(-5f, 4f, 0f)).gameObject;
		play.rightSpr = Kit.Sprite(play.transform, "RightFree", new Vector3(5f, 4f, 0f)).gameObject;
		play.leftSpr.SetActive(false);
		play.rightSpr.SetActive(false);
		play.Point1 = Mark("Point1", -2f, 5f);
		play.Point3 = Mark("Point3", 2f, 5f);
		play.PointLeft = Mark("PointLeft", -1f, 7f);
		play.PointRight = Mark("PointRight", 1f, 7f);
		play.middleGreenRacket = Mark("Green", 0f, 0f);
		play.middleRedRacket = Mark("Red", 0f, 0f);
		play.middleLeft = Mark("MiddleLeft", 0f, 0f).transform;
		play.middleRight = Mark("MiddleRight", 0f, 0f).transform;
		play.ppBallPrefab = new GameObject("Ball");
		play.ppBallPrefab.transform.position = new Vector3(0f, -50f, 0f);
		play.ppBallPrefab.AddComponent<SpriteRenderer>().sprite = Station.Art("Ball", 0.2f, 0.2f);
		play.sound = Kit.Sound(s, "Ping");
		Kit.Sound(s, "hit pingpong ball");
		play.leftSide = leftHalf = Half("LeftHalf", 18.5f);
		play.rightSide = rightHalf = Half("RightHalf", 21.5f);
		leftHalf.otherSide = rightHalf;
		rightHalf.otherSide = leftHalf;
		leftHalf.net = rightHalf.net = Kit.Sprite(play.transform, "Net", new Vector3(0f, 5f, 0f));
		green = Racket("GreenRacket", 1, 13.5f);
		red = Racket("RedRacket", 2, 26.5f);
		p1 = Kit.Person(s, "Player1", s.At(Gym, 12f, 5.5f));
		p2 = Kit.Person(s, "Player2", s.At(Gym, 28f, 5.5f));
		EngineHost.Step(5);
	}

	[Fact]
	public void RallyAgainstTheFoldedHalfThenBetweenTwoPlayersUntilOneLeaves()
	{
		BuildTable();
		Kit.DropOn(s, p1.GetComponent<PickController>(), play.leftCont.transform.position);
		Kit.DropOn(s, green, p1.RightHand.container.transform.position);
		Assert.Same(p1.RightHand.container.transform, green.transform.parent);
		Assert.Equal(new Vector3(-0.09f, 0.03f, 0f), green.transform.localPosition);

		s.Tap(s.At(Gym, 22f, 4.5f));
		Assert.Equal("Fold", rightHalf.GetComponent<Animator>().CurrentState);
		Assert.False(rightHalf.closed);
		Assert.True(rightHalf.net.enabled);
		Assert.True(Kit.Closest(Ball, play.Point3.transform.position, 60) < 0.05f);
		Assert.True(Kit.Closest(Ball, play.PointLeft.transform.position, 30) < 0.05f);
		Assert.Contains("hit pingpong ball", Kit.Audio(play, "hit pingpong ball").PlayedClips);

		Kit.DropOn(s, p2.GetComponent<PickController>(), play.rightCont.transform.position);
		Kit.DropOn(s, red, p2.LeftHand.container.transform.position);
		Assert.Equal(-1f, red.transform.localScale.x);
		s.Tap(s.At(Gym, 22f, 4.5f));
		Assert.Equal("Unfold", rightHalf.GetComponent<Animator>().CurrentState);
		Vector3 redContact = red.transform.GetChild(1).position;
		Assert.True(Kit.Closest(Ball, play.Point1.transform.position, 60) < 0.05f);
		Assert.True(Kit.Closest(Ball, redContact, 30) < 0.05f);

		s.Drag(p1.transform.position, s.At(Gym, 12f, 5.5f));
		EngineHost.Step(1);
		Assert.Null(Ball());
		EngineHost.Run(1f);
		Assert.Null(Ball());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FreeSeatsLightUpWhileACharacterIsDraggedAndTheRallyPausesOutOfView()
	{
		BuildTable();
		PickController toHallway = Kit.Door(s, Gym, 27f, Scene.Type.Hallway);
		Kit.Door(s, Scene.Type.Hallway, 20f, Gym);
		Kit.DropOn(s, p1.GetComponent<PickController>(), play.leftCont.transform.position);
		EngineHost.Press(s.ScreenPoint(p2.transform.position));
		EngineHost.Step(1);
		EngineHost.Move(s.ScreenPoint(s.At(Gym, 28f, 6f)));
		EngineHost.Step(2);
		Assert.False(play.leftSpr.activeSelf);
		Assert.True(play.rightSpr.activeSelf);
		EngineHost.Release();
		EngineHost.Step(1);
		Assert.False(play.rightSpr.activeSelf);

		Kit.DropOn(s, p2.GetComponent<PickController>(), play.rightCont.transform.position);
		Kit.DropOn(s, green, p1.RightHand.container.transform.position);
		Kit.DropOn(s, red, p2.RightHand.container.transform.position);
		EngineHost.Run(1f);
		Assert.NotNull(Ball());

		s.Tap(toHallway.transform.position);
		EngineHost.Run(0.5f);
		Assert.Null(Ball());
		s.Tap(s.At(Scene.Type.Hallway, 20f, 11f));
		EngineHost.Run(0.5f);
		Assert.NotNull(Ball());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PlayingBallFollowsThePathWhileBothSidesAreTaken()
	{
		s = Station.Build(Gym);
		Transform table = Station.Child(s.Rooms[Gym], "Table", new Vector3(20f, 5f, 0f));
		PingPongPlaying pp = table.gameObject.AddComponent<PingPongPlaying>();
		pp.leftCont = Station.Slot("Left", s.Rooms[Gym], new Vector3(15f, 5.5f, 0f), TagName.StandingArea, 1.5f);
		pp.rightCont = Station.Slot("Right", s.Rooms[Gym], new Vector3(25f, 5.5f, 0f), TagName.StandingArea, 1.5f);
		pp.path = new List<Vector2> { new Vector2(-3f, 0f), new Vector2(3f, 0f) };
		pp.amp = 0.5f;
		pp.ballToSpawn = new GameObject("Ball");
		p1 = Kit.Person(s, "Player1", s.At(Gym, 12f, 5.5f));
		p2 = Kit.Person(s, "Player2", s.At(Gym, 28f, 5.5f));
		EngineHost.Step(5);

		Kit.DropOn(s, p1.GetComponent<PickController>(), pp.leftCont.transform.position);
		Assert.Null(table.Find("Ball(Clone)"));
		Kit.DropOn(s, p2.GetComponent<PickController>(), pp.rightCont.transform.position);
		Transform ball = table.Find("Ball(Clone)");
		EngineHost.Run(0.4f);
		Assert.Equal(180f, ball.localEulerAngles.z, 2);
		Assert.True(Kit.Closest(() => ball, table.TransformPoint(3f, 0f, 0f), 40) < 0.05f);
		Assert.True(Kit.Closest(() => ball, table.TransformPoint(-3f, 0f, 0f), 50) < 0.05f);

		s.Drag(p2.transform.position, s.At(Gym, 28f, 5.5f));
		Assert.False(ball);
		Assert.Empty(EngineHost.Exceptions);
	}
}
