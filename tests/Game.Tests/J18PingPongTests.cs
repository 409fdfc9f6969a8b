// J18: ping-pong (seats, rackets in hands, folding table halves, the rally ball).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public class J18PingPongTests : Kit
{
	/// <summary>
	/// Every test in this class builds the table through BuildTable, which fills play, rightHalf,
	/// the rackets and the players; Ball reads play, so nothing here works before BuildTable has
	/// run.
	/// </summary>
	const Scene.Type Gym = Scene.Type.Gym;
	PingPongPlay play;
	PingPongTableToggle rightHalf;
	PickController green, red;
	CharController p1, p2;

	// The nearest the object comes to the point over the frames.
	static float Closest(System.Func<Transform> obj, Vector3 point, int frames)
	{
		// If obj never yields a transform, the result stays at float.MaxValue, so any "< 0.05f"
		// check against it fails instead of passing by accident.
		float best = float.MaxValue;
		for (int i = 0; i < frames; i++)
		{
			// The step comes before the sample, so the first position measured is one frame after
			// the call, and the full frame count is always advanced, even when the point was
			// reached early.
			Step(1);
			// obj is called again every frame because the ball can be spawned or destroyed between
			// frames; frames where it returns null are skipped.
			Transform t = obj();
			// Converting to Vector2 drops z, so only the x/y distance counts toward the closest
			// approach.
			if (t != null) best = Mathf.Min(best, Vector2.Distance(t.position, point));
		}
		return best;
	}

	/// <summary>
	/// Unity names instantiated copies with a "(Clone)" suffix, and Find without a path searches
	/// only direct children, so this returns the spawned ball under the table, or null when there
	/// is none.
	/// </summary>
	Transform Ball() { return play.transform.Find("Ball(Clone)"); }

	GameObject Mark(string name, float x, float y) { return Child(play, name, x, y).gameObject; }

	PingPongTableToggle Half(string name, float x)
	{
		// Each half lies 1.5 units either side of the table's x of 20, at height 4.5. It takes its
		// net from the first SpriteRenderer found under play, so the net sprite has to exist
		// first.
		PingPongTableToggle half = Tappable<PingPongTableToggle>(name, At(x, 4.5f), 3f, 0.5f);
		half.AnimatinName1 = "Fold";
		half.AnimatinName2 = "Unfold";
		half.ppplay = play;
		half.net = play.GetComponentInChildren<SpriteRenderer>();
		return half;
	}

	PickController Racket(string name, int id, float x)
	{
		// The racket accepts both hand tags; the rally test puts green in a right hand and red in
		// a left hand.
		PickController pc = s.Item(name, At(x, 3.5f), TagName.CharHandL, TagName.CharHandR);
		Child(pc, "Handle");
		// The rally test aims the ball at red.transform.GetChild(1), so the order in which
		// children are added here decides which point that is.
		Child(pc, "Contact", 0f, 0.3f);
		PingPongRacket r = Add<PingPongRacket>(pc);
		r.ppGame = play;
		r.id = id;
		return pc;
	}

	void BuildTable()
	{
		Build(Gym, Scene.Type.Hallway);
		play = Add<PingPongPlay>(Child(Room, "Table", 20f));
		Sprite(play, "Net").transform.localPosition = new Vector3(0f, 5f, 0f);
		play.leftCont = Station.Slot("LeftSeat", play.transform, new Vector3(-5f, 5.5f, 0f), TagName.StandingArea, 1.5f);
		play.rightCont = Station.Slot("RightSeat", play.transform, new Vector3(5f, 5.5f, 0f), TagName.StandingArea, 1.5f);
		Add<PingPongContainer>(play.leftCont).side = Side.Left;
		Add<PingPongContainer>(play.rightCont).side = Side.Right;
		(play.leftSpr = Mark("LeftFree", -5f, 4f)).SetActive(false);
		(play.rightSpr = Mark("RightFree", 5f, 4f)).SetActive(false);
		play.Point1 = Mark("Point1", -2f, 5f);
		play.Point3 = Mark("Point3", 2f, 5f);
		play.PointLeft = Mark("PointLeft", -1f, 7f);
		play.PointRight = Mark("PointRight", 1f, 7f);
		play.middleGreenRacket = Mark("Green", 0f, 0f);
		play.middleRedRacket = Mark("Red", 0f, 0f);
		play.middleLeft = Child(play, "MiddleLeft");
		play.middleRight = Child(play, "MiddleRight");
		play.ppBallPrefab = Child(Room, "Ball", 0f, -50f).gameObject;
		play.sound = Sound("Ping");
		Sound("hit pingpong ball");
		PingPongTableToggle leftHalf = play.leftSide = Half("LeftHalf", 18.5f);
		rightHalf = play.rightSide = Half("RightHalf", 21.5f);
		// The halves point at each other both ways, even though the tests tap only rightHalf.
		leftHalf.otherSide = rightHalf;
		rightHalf.otherSide = leftHalf;
		green = Racket("GreenRacket", 1, 13.5f);
		red = Racket("RedRacket", 2, 26.5f);
		p1 = Person("Player1", At(12f, 5.5f));
		p2 = Person("Player2", At(28f, 5.5f));
		// Five frames let the newly added components start before any test acts.
		Step(5);
	}

	[Fact]
	public void RallyAgainstTheFoldedHalfThenBetweenTwoPlayersUntilOneLeaves()
	{
		BuildTable();
		Drop(p1, P(play.leftCont));
		Drop(green, P(p1.RightHand.container));
		// Checks the green racket's exact local offset inside p1's right-hand container.
		Assert.Equal(new Vector3(-0.09f, 0.03f, 0f), green.transform.localPosition);
		// With only the left seat taken, folding the right half sets up a rally against the raised
		// half. The ball must pass Point3 within 60 frames and PointLeft within 30 more, and the
		// hit sound must play.
		Tap(rightHalf);
		Assert.True(State(rightHalf) == "Fold" && !rightHalf.closed && rightHalf.net.enabled);
		Assert.True(Closest(Ball, play.Point3.transform.position, 60) < 0.05f);
		Assert.True(Closest(Ball, play.PointLeft.transform.position, 30) < 0.05f);
		Assert.True(Played("hit pingpong ball", play) > 0);

		Drop(p2, P(play.rightCont));
		Drop(red, P(p2.LeftHand.container));
		// A racket in a left hand is mirrored, so its x scale is -1.
		Assert.Equal(-1f, red.transform.localScale.x);
		// With both seats taken, a second tap unfolds the half, and the ball then travels to
		// Point1 and on to red's child.
		Tap(rightHalf);
		Assert.Equal("Unfold", State(rightHalf));
		Assert.True(Closest(Ball, play.Point1.transform.position, 60) < 0.05f);
		Assert.True(Closest(Ball, red.transform.GetChild(1).position, 30) < 0.05f);
		// Dragging p1 back to its start point frees the left seat, and one second later no ball
		// remains under the table.
		s.Drag(P(p1), At(12f, 5.5f));
		Run(1f);
		Assert.Null(Ball());
	}

	[Fact]
	public void FreeSeatsLightUpWhileACharacterIsDraggedAndTheRallyPausesOutOfView()
	{
		BuildTable();
		// The two doors link the gym and the hallway both ways, so the view can leave the gym and
		// come back.
		Door(Gym, 27f, Scene.Type.Hallway);
		Door(Scene.Type.Hallway, 20f, Gym);
		Drop(p1, P(play.leftCont));
		// While p2 is held, only the free right seat shows its marker; the left seat, taken by p1,
		// keeps its marker off. Releasing p2 away from the seat turns the marker off again.
		Hold(p2, At(28f, 6f), 2);
		Assert.True(!play.leftSpr.activeSelf && play.rightSpr.activeSelf);
		Release();
		Assert.False(play.rightSpr.activeSelf);

		Drop(p2, P(play.rightCont));
		Drop(green, P(p1.RightHand.container));
		Drop(red, P(p2.RightHand.container));
		Run(1f);
		Assert.NotNull(Ball());
		// Leaving the gym through the door at x 27 removes the ball within half a second, and
		// coming back through the hallway door at x 20 brings a ball back.
		s.Tap(At(27f, 11f));
		Run(0.5f);
		Assert.Null(Ball());
		s.Tap(s.At(Scene.Type.Hallway, 20f, 11f));
		Run(0.5f);
		Assert.NotNull(Ball());
	}

	[Fact]
	public void PlayingBallFollowsThePathWhileBothSidesAreTaken()
	{
		Build(Gym);
		Transform table = Child(Room, "Table", 20f, 5f);
		PingPongPlaying pp = Add<PingPongPlaying>(table);
		pp.leftCont = Slot("Left", 15f, 5.5f, TagName.StandingArea, 1.5f);
		pp.rightCont = Slot("Right", 25f, 5.5f, TagName.StandingArea, 1.5f);
		// The ball reaches table.TransformPoint of these points, so the path is in the table's
		// local space.
		pp.path = new List<Vector2> { new Vector2(-3f, 0f), new Vector2(3f, 0f) };
		pp.ballToSpawn = new GameObject("Ball");
		p1 = Person("Player1", At(12f, 5.5f));
		p2 = Person("Player2", At(28f, 5.5f));
		Step(5);
		Drop(p1, P(pp.leftCont));
		// A single seated player is not enough to spawn a ball.
		Assert.Null(table.Find("Ball(Clone)"));
		Drop(p2, P(pp.rightCont));
		Transform ball = table.Find("Ball(Clone)");
		Run(0.4f);
		Assert.Equal(180f, ball.localEulerAngles.z, 2);
		// The ball reaches the right path point within 40 frames and then the left one within 50
		// more.
		Assert.True(Closest(() => ball, table.TransformPoint(3f, 0f, 0f), 40) < 0.05f);
		Assert.True(Closest(() => ball, table.TransformPoint(-3f, 0f, 0f), 50) < 0.05f);
		s.Drag(P(p2), At(28f, 5.5f));
		// A destroyed Unity object converts to false, so this checks the ball is gone as soon as
		// p2 has been dragged off the seat.
		Assert.False(ball);
	}
}
