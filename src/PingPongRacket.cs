/*
 * Positions a racket according to which container accepts it and reports hand changes to
 * PingPongPlay. Child index 1 is the racket's contact point. PingPongPlay reads its position for
 * its markers, and the racket restores its local position whenever it leaves a hand or its
 * character is picked up. Ground and mouse events tilt the racket and straighten it again.
 */
using UnityEngine;

namespace Zalmera
{
	public class PingPongRacket : MonoBehaviour
	{
		public PingPongPlay ppGame;
		public int id;

		private PickController pc;

		private Vector3 originalPos;

		private GameObject point;

		float inHandXOffset = 0.09f;
		float inHandYOffset = 0.03f;

		void Start()
		{
			pc = GetComponent<PickController>();
			pc.OnWasAccepted += HandleOnWasAccepted;
			pc.OnWasRemoved += HandleOnWasRemoved;
			pc.OnWasDiscarded += HandleWasDiscarded;
			pc.OnGround += HandleOnGround;
			pc.OnHitGround += HandleOnGroundHit;
			pc.OnMouseDown += HandleMouseDown;

			// Needs at least two children; originalPos is kept so the contact point can be reset
			// later.
			point = transform.GetChild(1).gameObject;

			originalPos = point.transform.localPosition;
		}

		/// <summary>
		/// Hands place the racket at a fixed offset and mirror it for the left hand with a negative
		/// x scale, then register it with the game. Storage spots adjust 0.01 s later through
		/// Invoke by method name, so renaming positionn or the others silently stops the
		/// adjustment.
		/// </summary>
		void HandleOnWasAccepted(Container cont)
		{
			if (cont.tagName == TagName.CharHandL)
			{
				transform.localPosition = new Vector3(inHandXOffset, inHandYOffset, 0);
				transform.localScale = new Vector3(-1, 1, 1);
				ppGame.AddBRacket(transform, id);
			}
			else if (cont.tagName == TagName.CharHandR)
			{
				transform.localPosition = new Vector3(-inHandXOffset, inHandYOffset, 0);
				transform.localScale = new Vector3(1, 1, 1);
				ppGame.AddBRacket(transform, id);
			}
			else if (cont.tagName == TagName.Locker && ScreenManager.Instance.SelectedScene == Scene.Type.RestRoom)
			{
				Invoke("positionn", 0.01f);
			}
			else if (cont.tagName == TagName.Locker && ScreenManager.Instance.SelectedScene == Scene.Type.Bathroom)
			{
				Invoke("positionBath", 0.01f);
			}
			else if (cont.tagName == TagName.Cabinet)
			{
				Invoke("positionCab", 0.01f);
			}
			else if (cont.tagName == TagName.ShelfItem && ScreenManager.Instance.SelectedScene == Scene.Type.Gym)
			{
				Invoke("positionShelf", 0.01f);
			}

			if (cont.GetComponentInParent<CharController>() != null)
			{
				// The character's PickController is taken from two levels above the hand
				// container.
				cont.transform.parent.parent.GetComponent<PickController>().OnMouseDown += OnPickUpCharac;
			}
		}

		void OnPickUpCharac()
		{
			point.transform.SetParent(transform);
			point.transform.localPosition = originalPos;
		}

		/// <summary>
		/// Only removals from a character's hand are reported, so moving a racket between lockers
		/// or shelves leaves the racket count alone.
		/// </summary>
		void HandleOnWasRemoved(Container cont)
		{
			point.transform.SetParent(transform);
			point.transform.localPosition = originalPos;
			transform.localScale = new Vector3(1, 1, 1);
			if (cont.GetComponentInParent<CharController>() != null)
			{
				ppGame.RemoveBRacket(id);
				cont.transform.parent.parent.GetComponent<PickController>().OnMouseDown -= OnPickUpCharac;
			}
		}

		void HandleWasDiscarded(Container cont)
		{
			if (cont.GetComponentInParent<CharController>() != null)
			{
				ppGame.RemoveBRacket(id);
				transform.localScale = new Vector3(1, 1, 1);
				cont.transform.parent.parent.GetComponent<PickController>().OnMouseDown -= OnPickUpCharac;
			}
		}

		/// <summary>
		/// Lying on a parent with a PolygonCollider2D tilts the racket 7° and lowers it 0.09; a
		/// mouse down straightens it again.
		/// </summary>
		void HandleOnGround(Collider2D coll)
		{
			if (transform.parent != null && transform.parent.GetComponent<PolygonCollider2D>() != null)
			{
				transform.rotation = Quaternion.Euler(0, 0, 7);

				transform.localPosition -= new Vector3(0, 0.09f, 0);
			}

		}

		void HandleOnGroundHit(Collision2D coll)
		{
			transform.rotation = Quaternion.Euler(0, 0, 7);

			transform.localPosition -= new Vector3(0, 0.09f, 0);
		}

		void HandleMouseDown()
		{
			transform.rotation = Quaternion.Euler(0, 0, 0);
		}

		void positionn()
		{
			transform.localPosition = new Vector3(0.65f, transform.localPosition.y, transform.localPosition.z);
		}

		void positionBath()
		{
			transform.localPosition = new Vector3(0.49f, 0.3f, transform.localPosition.z);
		}

		void positionCab()
		{
			transform.localPosition = new Vector3(0.36f, 0.3f, transform.localPosition.z);
		}

		/// <summary>
		/// On a shelf, x below -2.75 becomes -2.71. Otherwise, on a container whose name contains
		/// "Top", x below -1.24 is raised to -1.24, so -2.0 becomes -1.24.
		/// </summary>
		void positionShelf()
		{
			if (transform.localPosition.x < -2.75f)
			{
				transform.localPosition = new Vector3(-2.71f, transform.localPosition.y, transform.localPosition.z);
			}
			else if(GetComponentInParent<Container>().name.Contains("Top"))
			{
				if (transform.localPosition.x < -1.24f)
				{
					transform.localPosition = new Vector3(-1.24f, transform.localPosition.y, transform.localPosition.z);
				}
			}
		}
	}
}
