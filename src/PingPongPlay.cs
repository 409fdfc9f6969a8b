/*
 * Runs the rally for the table. Two Containers (the left and right seats) report characters
 * arriving and leaving, PingPongRacket reports rackets entering or leaving hands through
 * AddBRacket and RemoveBRacket, and PingPongTableToggle flips each half's closed flag. Every such
 * change ends in a delayed or direct CheckIfCanPlay. That call first tears down any running rally,
 * then, if the seats, rackets and table halves allow, spawns one ball and starts BounceB. BounceB
 * flies one arc and restarts itself with the next endpoints until StopPlaying destroys the ball
 * and stops all coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{

	public class PingPongPlay : MonoBehaviour
	{

		/// <summary>
		/// The single live ball; CheckIfCanPlay always destroys the previous one through
		/// StopPlaying before creating a new one.
		/// </summary>
		private GameObject ppBall;
		public Container leftCont;
		public Container rightCont;
		public GameObject ppBallPrefab;
		/// <summary>
		/// Highlight objects shown on free seats while a character is being dragged.
		/// </summary>
		public GameObject leftSpr;
		public GameObject rightSpr;

		/// <summary>
		/// Bounce targets the arcs aim for between rackets; PointLeft and PointRight are only used
		/// when the opposite half is folded up.
		/// </summary>
		public GameObject Point1;
		public GameObject Point3;
		public GameObject PointLeft;
		public GameObject PointRight;

		public PingPongTableToggle leftSide;
		public PingPongTableToggle rightSide;

		/// <summary>
		/// Markers moved onto the contact point (child index 1) of racket id 1 (green) and of any
		/// other id (red); BounceB compares the ball's endpoints against their live positions.
		/// </summary>
		public GameObject middleGreenRacket;
		public GameObject middleRedRacket;

		/// <summary>
		/// Markers on the contact point of the racket held at the left or right seat, used for solo
		/// play against a folded half.
		/// </summary>
		public Transform middleLeft;
		public Transform middleRight;

		public AudioClip sound;

		private Vector3 tempPos;

		/// <summary>
		/// Together these count rackets in hands: neither set means none, ppOneRacket alone means
		/// one, both set means two.
		/// </summary>
		[SerializeField]
		private bool ppOneRacket;
		[SerializeField]
		private bool ppBothRacket;

		private Transform ppRacket1;
		private Transform ppRacket2;

		private Vector3 player1Pos;
		private Vector3 player2Pos;

		private AudioController ac;


		private CharController char1;
		private CharController char2;
		private bool char1OnCamera;
		private bool char2OnCamera;

		private bool hasLeft;
		private bool hasRight;

		/// <summary>
		/// Whether the left or right seated character holds a racket; set in AddBRacket and cleared
		/// in RemoveBRacket.
		/// </summary>
		[SerializeField]
		private bool racketLeft;
		[SerializeField]
		private bool racketRight;

		private float speed = 1f;

		void Start()
		{
			leftCont.OnReceivedObject += LeftRecived;
			rightCont.OnReceivedObject += RightRecived;
			leftCont.OnRemovedObject += LeftRemoved;
			rightCont.OnRemovedObject += RightRemoved;
			EventsManager.Instance.OnCharacterDragState += delegate(bool dragging) { if (dragging) CharDrag(); else CharMouseUp(); };

			// The effect controller is created once and replayed with a random pitch at the start
			// of every arc; without a clip ac stays null and BounceB skips it.
			if (sound)
			{
				ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound ? sound.name : "no sound", 1f, false, transform, true);
			}
		}

		/// <summary>
		/// Highlights only the seats that are still free.
		/// </summary>
		public void CharDrag()
		{
			if (!hasLeft)
			{
				leftSpr.SetActive(true);
			}
			if (!hasRight)
			{
				rightSpr.SetActive(true);
			}
		}

		public void CharMouseUp()
		{
			leftSpr.SetActive(false);
			rightSpr.SetActive(false);
		}

		void LeftRecived(PickController pc)
		{
			// Every racket under the left container moves its colour marker, so the markers follow
			// whoever just sat down; the first racket found also places middleLeft.
			PingPongRacket[] racksLeft = leftCont.GetComponentsInChildren<PingPongRacket>();
			for (int i = 0; i < racksLeft.Length; i++)
			{
				if (racksLeft[i].id == 1)
				{
					middleGreenRacket.transform.position = racksLeft[i].transform.GetChild(1).position;
				}
				else
				{
					middleRedRacket.transform.position = racksLeft[i].transform.GetChild(1).position;
				}
			}

			if (leftCont.GetComponentInChildren<PingPongRacket>())
			{
				middleLeft.position = leftCont.GetComponentInChildren<PingPongRacket>().transform.GetChild(1).position;
			}
			leftSpr.SetActive(false);
			rightSpr.SetActive(false);
			// Recorded so HandleChar1OnCamera can tell whether the same character still sits in
			// the same place.
			player1Pos = pc.transform.position;

			hasLeft = true;
			char1 = pc.transform.GetComponent<CharController>();
			// Clicking the seated character clears hasLeft and stops play; LeftRemoved
			// unsubscribes this again.
			char1.GetComponent<PickController>().OnMouseDown += Char1Clicked;
			char1.visibilityObject.GetComponent<Visibiliti>().OnVisibility += HandleChar1OnCamera;

			char1OnCamera = true;

			// Runs 0.3 s later through Invoke by method name; any StopPlaying before then cancels
			// it.
			Invoke("CheckIfCanPlay", 0.3f);
		}

		/// <summary>
		/// Mirror of LeftRecived for the right seat, filling char2, player2Pos and middleRight.
		/// </summary>
		void RightRecived(PickController pc)
		{
			PingPongRacket[] racksRight = rightCont.GetComponentsInChildren<PingPongRacket>();
			for (int i = 0; i < racksRight.Length; i++)
			{
				if (racksRight[i].id == 1)
				{
					middleGreenRacket.transform.position = racksRight[i].transform.GetChild(1).position;
				}
				else
				{
					middleRedRacket.transform.position = racksRight[i].transform.GetChild(1).position;
				}
			}
			if (rightCont.GetComponentInChildren<PingPongRacket>())
			{
				middleRight.position = rightCont.GetComponentInChildren<PingPongRacket>().transform.GetChild(1).position;
			}
			leftSpr.SetActive(false);
			rightSpr.SetActive(false);
			player2Pos = pc.transform.position;

			hasRight = true;
			char2 = pc.transform.GetComponent<CharController>();
			char2.GetComponent<PickController>().OnMouseDown += Char2Clicked;
			char2.visibilityObject.GetComponent<Visibiliti>().OnVisibility += HandleChar2OnCamera;

			char2OnCamera = true;

			Invoke("CheckIfCanPlay", 0.3f);
		}

		void Char1Clicked()
		{
			hasLeft = false;
			StopPlaying();
		}

		void Char2Clicked()
		{
			hasRight = false;
			StopPlaying();
		}

		/// <summary>
		/// On return to view, hasLeft comes back only if the container's first child still sits
		/// exactly at player1Pos; leaving the view stops play at once.
		/// </summary>
		void HandleChar1OnCamera(bool onCamera)
		{
			if (onCamera)
			{
				char1OnCamera = true;
				if (leftCont.transform.childCount > 0 && leftCont.transform.GetChild(0).transform.position == player1Pos)
				{
					hasLeft = true;
				}
				Invoke("CheckIfCanPlay", 0.3f);
			}
			else
			{
				char1OnCamera = false;
				StopPlaying();
			}
		}

		void HandleChar2OnCamera(bool onCamera)
		{
			if (onCamera)
			{
				char2OnCamera = true;
				if (rightCont.transform.childCount > 0 && rightCont.transform.GetChild(0).transform.position == player2Pos)
				{
					hasRight = true;
				}
				Invoke("CheckIfCanPlay", 0.3f);
			}
			else
			{
				char2OnCamera = false;
				StopPlaying();
			}
		}

		/// <summary>
		/// Play stops only if the left half is closed; with it folded up, the right player may be
		/// rallying alone and keeps going.
		/// </summary>
		void LeftRemoved(PickController pc)
		{
			leftSpr.SetActive(true);
			char1OnCamera = false;
			hasLeft = false;
			if (leftSide.closed)
			{
				StopPlaying();
			}
			char1.GetComponent<PickController>().OnMouseDown -= Char1Clicked;
			char1.visibilityObject.GetComponent<Visibiliti>().OnVisibility -= HandleChar1OnCamera;
		}

		void RightRemoved(PickController pc)
		{
			rightSpr.SetActive(true);
			char2OnCamera = false;
			hasRight = false;
			if (rightSide.closed)
			{
				StopPlaying();
			}
			char2.GetComponent<PickController>().OnMouseDown -= Char2Clicked;
			char2.visibilityObject.GetComponent<Visibiliti>().OnVisibility -= HandleChar2OnCamera;
		}

		/// <summary>
		/// Calling StopPlaying first means repeated calls never stack balls or coroutines. Play
		/// needs at least one racket in a hand and at least one closed half, otherwise nothing is
		/// left running.
		/// </summary>
		public void CheckIfCanPlay()
		{
			StopPlaying();

			if (ppRacket1 == null && ppRacket2 == null)
			{
				return;
			}

			if (!leftSide.closed && !rightSide.closed)
			{
				return;
			}

			// The characters holding each racket; either stays null when its racket is not in a
			// hand.
			CharController character1 = null;
			CharController character2 = null;

			if (ppRacket1 != null)
			{
				character1 = ppRacket1.GetComponentInParent<CharController>();
			}
			if (ppRacket2 != null)
			{
				character2 = ppRacket2.GetComponentInParent<CharController>();
			}

			// The ball is created before the cases are tested, so if none of the three applies it
			// stays at its spawn point without moving.
			ppBall = Instantiate(ppBallPrefab, middleGreenRacket.transform.position, Quaternion.identity);
			ppBall.transform.SetParent(transform);

			// Two-player rally: both halves closed, both seats filled and two rackets in hands.
			// The green racket serves; green held at the left seat aims first at Point1, at the
			// right seat at Point3, and if one character holds both rackets the ball flies
			// straight from green to red.
			if (leftSide.closed && rightSide.closed && hasLeft && hasRight && ppBothRacket)
			{
				if (character1.transform.parent.GetComponent<Container>() == leftCont && character2 != character1)
				{
					StartCoroutine(BounceB(middleGreenRacket.transform.position, Point1.transform.position, 1f));
				}
				else if (character1.transform.parent.GetComponent<Container>() == rightCont && character2 != character1)
				{
					StartCoroutine(BounceB(middleGreenRacket.transform.position, Point3.transform.position, 1f));
				}
				else
				{
					StartCoroutine(BounceB(middleGreenRacket.transform.position, middleRedRacket.transform.position, 1f));
				}
			}
			else if (!rightSide.closed && leftSide.closed && hasLeft && racketLeft)
			{
				StartCoroutine(BounceB(middleLeft.position, Point3.transform.position, 1f));
			}
			else if (!leftSide.closed && rightSide.closed && hasRight && racketRight)
			{
				StartCoroutine(BounceB(middleRight.position, Point1.transform.position, 1f));
			}
		}

		public void StopPlaying()
		{
			// Also drops any CheckIfCanPlay still pending from Invoke on this component.
			CancelInvoke();
			if (ppBall != null)
			{
				Destroy(ppBall);
			}

			StopAllCoroutines();
		}

		/// <summary>
		/// Called when a racket is accepted into a character's hand. Id 1 drives the green marker
		/// and any other id the red one; racketLeft or racketRight is set by finding which seat's
		/// first racket carries this id. Play is rescheduled only when that side's half is closed.
		/// </summary>
		public void AddBRacket(Transform racket, int id)
		{
			if (id == 1)
			{
				ppRacket1 = racket;

				middleGreenRacket.transform.position = racket.GetChild(1).position;

				if (leftCont.GetComponentInChildren<PingPongRacket>() && leftCont.GetComponentInChildren<PingPongRacket>().id == 1)
				{
					middleLeft.position = racket.GetChild(1).position;
					racketLeft = true;
				}
				else if (rightCont.GetComponentInChildren<PingPongRacket>() && rightCont.GetComponentInChildren<PingPongRacket>().id == 1)
				{
					middleRight.position = racket.GetChild(1).position;
					racketRight = true;
				}
			}
			else
			{
				ppRacket2 = racket;

				middleRedRacket.transform.position = racket.GetChild(1).position;

				if (leftCont.GetComponentInChildren<PingPongRacket>() && leftCont.GetComponentInChildren<PingPongRacket>().id == 2)
				{
					middleLeft.position = racket.GetChild(1).position;
					racketLeft = true;
				}
				else if (rightCont.GetComponentInChildren<PingPongRacket>() && rightCont.GetComponentInChildren<PingPongRacket>().id == 2)
				{
					middleRight.position = racket.GetChild(1).position;
					racketRight = true;
				}
			}

			// Steps the racket count up: the first call sets ppOneRacket, the second sets
			// ppBothRacket, later calls change nothing.
			if (!ppOneRacket)
			{
				ppOneRacket = true;
			}
			else
			{
				ppBothRacket = true;
			}

			if ((racketLeft && leftSide.closed) || (racketRight && rightSide.closed))
			{
				Invoke("CheckIfCanPlay", 0.3f);
			}
		}

		/// <summary>
		/// A racket not found as the first racket under the left container is taken to be on the
		/// right. The count steps down in reverse order of AddBRacket, and the check runs
		/// immediately rather than after a delay.
		/// </summary>
		public void RemoveBRacket(int id)
		{
			bool isLeft = false;

			if (leftCont.GetComponentInChildren<PingPongRacket>() && leftCont.GetComponentInChildren<PingPongRacket>().id == id)
			{
				isLeft = true;
			}

			if (isLeft)
			{
				racketLeft = false;
			}
			else
			{
				racketRight = false;
			}

			if (id == 1)
			{
				ppRacket1 = null;
			}
			else
			{
				ppRacket2 = null;
			}

			if (ppBothRacket)
			{
				ppBothRacket = false;
			}
			else if (ppOneRacket)
			{
				ppOneRacket = false;
			}

			if ((isLeft && leftSide.closed) || (!isLeft && rightSide.closed))
			{
				CheckIfCanPlay();
			}
		}

		/// <summary>
		/// One leg of flight: the ball follows a quadratic Bezier arc from pointA to pointB through
		/// a control point 3 units above their midpoint. timer grows by deltaTime·speed·2, so a leg
		/// takes 0.5/speed seconds, e.g. 0.5 s at speed 1 and about 0.33 s at 1.5.
		/// </summary>
		IEnumerator BounceB(Vector3 pointA, Vector3 pointB, float speed)
		{
			bool isCalled = false;

			// tempPos holds the leg's start, so the facing below compares against where the ball
			// began: moving right gives 90°, otherwise -90°.
			tempPos = ppBall.transform.position;

			float timer = 0f;

			Vector3 middlePoint = Vector3.Lerp(pointA, pointB, 0.5f) + new Vector3(0f, 3f, 0f);

			if (ac)
			{
				ac.Audio.pitch = Random.Range(0.9f, 1.1f);
				ac.Play();
			}

			while (timer < 1f)
			{
				ppBall.transform.position = Bezier(pointA, middlePoint, pointB, timer);
				// Bezier works on Vector2 and drops z, so z is pinned to -0.1 after every step.
				ppBall.transform.position = new Vector3(ppBall.transform.position.x, ppBall.transform.position.y, -0.1f);
				timer = Mathf.Clamp(timer + Time.deltaTime * speed * 2f, 0f, 1f);
				if (ppBall.transform.position.x - tempPos.x > 0f)
				{
					ppBall.transform.eulerAngles = new Vector3(0f, 0f, 90f);
				}
				else
				{
					ppBall.transform.eulerAngles = new Vector3(0f, 0f, -90f);
				}
				yield return null;
			}

			// The next leg is chosen by matching the finished endpoints against live marker
			// positions with Unity's approximate Vector3 equality. There are two four-leg cycles:
			// green→Point1→red→Point3→green and green→Point3→red→Point1→green. isCalled allows
			// only one step per leg, and if nothing matches the same endpoints are flown again.
			if (leftSide.closed && rightSide.closed)
			{
				if (!isCalled && pointA == middleGreenRacket.transform.position && pointB == Point1.transform.position)
				{
					pointA = pointB;
					pointB = middleRedRacket.transform.position;
					isCalled = true;
				}
				if (!isCalled && pointA == Point1.transform.position && pointB == middleRedRacket.transform.position)
				{
					pointA = pointB;
					pointB = Point3.transform.position;
					isCalled = true;
				}
				if (!isCalled && pointA == middleRedRacket.transform.position && pointB == Point3.transform.position)
				{
					pointA = pointB;
					pointB = middleGreenRacket.transform.position;
					isCalled = true;
				}
				if (!isCalled && pointA == Point3.transform.position && pointB == middleGreenRacket.transform.position)
				{
					pointA = pointB;
					pointB = Point1.transform.position;
					isCalled = true;
				}

				// A direct green–red leg, used when one character holds both rackets, just
				// reverses direction.
				if (pointA == middleGreenRacket.transform.position && pointB == middleRedRacket.transform.position ||
				   pointA == middleRedRacket.transform.position && pointB == middleGreenRacket.transform.position)
				{
					var temp = pointA;
					pointA = pointB;
					pointB = temp;
				}

				if (!isCalled && pointA == middleGreenRacket.transform.position && pointB == Point3.transform.position)
				{
					pointA = pointB;
					pointB = middleRedRacket.transform.position;
					isCalled = true;
				}
				if (!isCalled && pointA == Point3.transform.position && pointB == middleRedRacket.transform.position)
				{
					pointA = pointB;
					pointB = Point1.transform.position;
					isCalled = true;
				}
				if (!isCalled && pointA == middleRedRacket.transform.position && pointB == Point1.transform.position)
				{
					pointA = pointB;
					pointB = middleGreenRacket.transform.position;
					isCalled = true;
				}
				if (!isCalled && pointA == Point1.transform.position && pointB == middleGreenRacket.transform.position)
				{
					pointA = pointB;
					pointB = Point3.transform.position;
					isCalled = true;
				}
			}
			// Solo cycle with the right half folded: racket→Point3→PointLeft→racket; the leg off
			// the folded half runs at speed 1.5.
			if (!rightSide.closed)
			{
				if (!isCalled && pointA == middleLeft.position && pointB == Point3.transform.position)
				{
					pointA = pointB;
					pointB = PointLeft.transform.position;
					speed = 1.5f;
					isCalled = true;
				}
				if (!isCalled && pointA == Point3.transform.position && pointB == PointLeft.transform.position)
				{
					pointA = pointB;
					pointB = middleLeft.position;
					speed = 1f;
					isCalled = true;
				}
				if (!isCalled && pointA == PointLeft.transform.position && pointB == middleLeft.position)
				{
					pointA = pointB;
					pointB = Point3.transform.position;
					speed = 1f;
					isCalled = true;
				}
			}
			// Mirror cycle for the right player with the left half folded.
			if (!leftSide.closed)
			{

				if (!isCalled && pointA == middleRight.position && pointB == Point1.transform.position)
				{
					pointA = pointB;
					pointB = PointRight.transform.position;
					speed = 1.5f;
					isCalled = true;
				}
				if (!isCalled && pointA == Point1.transform.position && pointB == PointRight.transform.position)
				{
					pointA = pointB;
					pointB = middleRight.position;
					speed = 1f;
					isCalled = true;
				}
				if (!isCalled && pointA == PointRight.transform.position && pointB == middleRight.position)
				{
					pointA = pointB;
					pointB = Point1.transform.position;
					speed = 1f;
					isCalled = true;
				}
			}
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "hit pingpong ball", 1f, false, false, true, 0f, transform, true);
			// Each new coroutine starts before this one ends, so the rally is a chain of one-leg
			// coroutines that only StopAllCoroutines ends.
			StartCoroutine(BounceB(pointA, pointB, speed));
		}


		/// <summary>
		/// Quadratic Bezier: at t = 0.5 it gives 0.25·Start + 0.5·Control + 0.25·End.
		/// </summary>
		Vector2 Bezier(Vector2 Start, Vector2 Control, Vector2 End, float t)
		{
			return (1 - t) * (1 - t) * Start + 2 * t * (1 - t) * Control + t * t * End;
		}
	}
}
