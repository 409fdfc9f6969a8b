/*
 * Handles a drinkable glass. It fills stage by stage at a sink tap or from the fridge, breaks when
 * dropped from high enough, and fades out before destroying itself. The fill level lives in
 * FoodElement.currentState, which Filling raises by one each second up to 3, using the liquid
 * sprites. Reset runs on mouse up and when a drag hits no collider. It clears lastContainerID,
 * which ends the fill loop, and records the height that HandleGroundHit measures the fall from.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Zalmera
{
	public class Glass : MonoBehaviour
	{

		public List<Sprite> liquid;

		public List<Transform> positions;
		/// <summary>
		/// Hash code of the container now filling the glass, or 0 when none, and Filling keeps
		/// rescheduling itself while it is nonzero.
		/// </summary>
		int lastContainerID;

		PickController pc;
		TapMotion water;

		public GameObject pouringContainer;

		public GameObject notBroken, broken;
		public SpriteRenderer broken_liquid;
		public Sprite water_broken;

		float height;

		public AudioClip sound1;
		AudioController ac1;

		void Start ()
		{
			pc = GetComponent<PickController> ();

			pc.OnMouseDown += HandleMouseDown;
			pc.OnMouseUp += Reset;
			pc.OnMouseDragCollHit += HandleDragColHit;
			pc.OnMouseDragNoCollHit += HandleDragNoColHit;
			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnMouseDragNoCollHit += Reset;
			pc.OnHitGround += HandleGroundHit;
			pc.GetComponent<FoodElement> ().OnConsumed += HandleConsumed;

			if (sound1) {
				ac1 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, (sound1) ? sound1.name : "no sound", 1.0f, false, transform, true);
			}

		}

		void HandleConsumed ()
		{
			if (pc.GetComponent<FoodElement> ().currentState == 0) {
				broken_liquid.sprite = null;
			}
		}

		void HandleMouseDown ()
		{
			if (!pouringContainer.activeSelf) {
				pouringContainer.SetActive (true);
			}
		}

		void HandleWasAccepted (Container con)
		{
			if (con.tagName == TagName.Cabinet || con.tagName == TagName.Locker)
				pouringContainer.SetActive (false);
		}

		void Reset ()
		{
			height = transform.position.y;

			StopAllCoroutines ();
			lastContainerID = 0;
		}

		void HandleDragColHit (Container cont)
		{
			if (cont.tagName == TagName.SinkGlass) {

				if (ScreenManager.Instance.SelectedScene == Scene.Type.RestRoom) {
					water = cont.GetComponentInParent<TapMotion> ();
				}

				if (ScreenManager.Instance.SelectedScene == Scene.Type.Bathroom) {
					// In the bathroom, the first tap with tapOn enabled under the sink's
					// grandparent is the one used.
					TapMotion[] taps = cont.transform.parent.parent.GetComponentsInChildren<TapMotion> ();

					foreach (var tap in taps) {
						if (tap.tapOn.enabled) {
							water = tap;
							break;
						}
					}
				}

				if (water != null && water.tapOn.enabled && pc.GetComponent<FoodElement> ().currentState != 3) {

					transform.position = cont.transform.position - new Vector3 (0.4119f, 0.430278f, 0f);

					if (ScreenManager.Instance.SelectedScene == Scene.Type.RestRoom) {
						pc.SetSortingOrderTo (4, "S_PICK");
					} else {
						pc.SetSortingOrderTo (5, "S_PICK");
					}

					// Filling starts only when the container changes, so repeated drag hits over
					// the same sink don't stack coroutines.
					if (lastContainerID != cont.GetHashCode ()) {

						
						lastContainerID = cont.GetHashCode ();
						StartCoroutine (Filling ());

					}
				} else {
					// With the tap off or the glass full, the glass just keeps its drag sorting
					// order.
					pc.SetSortingOrderTo (1, "S_DRAG");
				}
			} 
		}

		void HandleDragNoColHit ()
		{
			pc.SetSortingOrderTo (1, "S_DRAG");			
		}


		void HandleGroundHit (Collision2D col)
		{
			// The glass breaks only after a fall of more than 3 units since the last Reset, and
			// hits on the NonGroundColliders layer never break it. For example, released at y 5
			// and landing at y 1.5 is a fall of 3.5, so it breaks.
			if (height - transform.position.y > 3f && col.gameObject.layer != LayerMask.NameToLayer ("NonGroundColliders")) {
				notBroken.SetActive (false);
				if (ac1 != null) ac1.Play ();
				broken.SetActive (true);
				pc.disableMove = true;

				pc.GetComponent<BoxCollider2D> ().enabled = false;


				StartCoroutine (FadeOut ());
			}
		}

		public void HandlePourWaterFromFridge ()
		{
			// This links the fill loop to the fridge container, so taking the glass out and firing
			// Reset ends it.
			lastContainerID = GetComponentInParent<Container> ().GetHashCode ();
			pc.GetComponent<FoodElement> ().foodStates = liquid;
			StartCoroutine (Filling ());

		}


		public IEnumerator Filling ()
		{
			yield return new WaitForSeconds (1.0f);

			int currentState = pc.GetComponent<FoodElement> ().currentState;

			if (currentState < 3) {

				pc.GetComponent<FoodElement> ().foodStates = liquid;
				pc.GetComponent<FoodElement> ().SetStageto (currentState + 1);
				broken_liquid.sprite = water_broken;
			} else {
				StopAllCoroutines ();
			}
			// The coroutine restarts while lastContainerID is nonzero. Even with the glass full at
			// state 3, it checks again once a second until Reset clears the id.
			if (lastContainerID != 0)
				StartCoroutine (Filling ());
		}

		IEnumerator FadeOut ()
		{
			yield return new WaitForSeconds (2);	

			// After a two-second wait, alpha falls in a straight line from 1 to 0 over two
			// seconds, and then the glass destroys itself.
			float endtime = Time.time + 2;

			while (Time.time <= endtime) {
				foreach (var sr in broken.GetComponentsInChildren<SpriteRenderer>()) {
					sr.color = new Vector4 (1.0f, 1.0f, 1.0f, (endtime - Time.time) / 2.0f);
				}

				yield return null;
			}
			pc.SelfDestroy ();
		}
	}
}
