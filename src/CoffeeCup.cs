/*
 * Controls a coffee cup that can be carried, poured into and broken. A mouse press resets its
 * scale and shows the pouring particle container, and placing it in a cabinet or locker hides that
 * container. Mouse up records the height. A later ground hit more than 3 units lower, on a layer
 * other than NonGroundColliders, swaps in the broken version and disables movement and the
 * collider, then fades the cup out and destroys it.
 */
using UnityEngine;
using System.Collections;

namespace Zalmera{
	public class CoffeeCup : MonoBehaviour {
		/// <summary>
		/// The container with the ParticleSystems
		/// </summary>
		public GameObject pouringContainer;
		public GameObject notBroken;
		public GameObject broken;
		public SpriteRenderer broken_liquid;

		PickController pc;
		FoodElement fe;
		float height;
		public AudioClip sound1;
		AudioController ac1;
		void Start () {
			pc = GetComponent<PickController> ();
			fe = GetComponent<FoodElement> ();
			pc.OnMouseDown += HandleMouseDown;
			pc.OnMouseUp += HandleMouseUp;
			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnHitGround += HandleGroundHit;
			fe.OnConsumed += HandleConsumed;
			if(sound1){
				ac1 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, sound1?sound1.name:"no sound", 1, false,transform,true);
			}
		}
		void HandleConsumed(){
			// Once consumption brings the cup to state 0, the spilled-liquid sprite used when it
			// breaks is cleared.
			if (pc.GetComponent<FoodElement> ().currentState == 0)
				broken_liquid.sprite = null;
		}
		/// <summary>
		/// Enables the PouringSystem container
		/// </summary>
		void HandleMouseDown(){
			transform.localScale = Vector3.one;
			if (!pouringContainer.activeSelf) {
				pouringContainer.SetActive (true);
			}
		}

		void HandleMouseUp(){
			height = transform.position.y;
		}
		void HandleWasAccepted(Container con){
			if (con.tagName == TagName.Cabinet || con.tagName == TagName.Locker) {
				pouringContainer.SetActive (false);
			}
			if (con.tagName == TagName.CharHandR) {
				// In the right hand the cup is mirrored on x and shifted left; the left hand only
				// shifts it right.
				transform.localScale = new Vector3 (-1, 1, 1);
				transform.localPosition = new Vector3 (-.4f, 0, transform.localPosition.z);
			}
			else if (con.tagName == TagName.CharHandL) {
				transform.localPosition = new Vector3 (.4f, 0, transform.localPosition.z);
			}
		}

		void HandleGroundHit(Collision2D col){
			// The height comes from the last mouse up, so for example a release at y 5 and a hit
			// at y 1.5 counts as a fall of 3.5 and breaks the cup.
			if (height - transform.position.y > 3 && col.gameObject.layer != LayerMask.NameToLayer("NonGroundColliders")) {
				notBroken.SetActive (false);
				if (ac1 != null) ac1.Play ();
				broken.SetActive (true);
				pc.disableMove = true;
				pc.GetComponent<BoxCollider2D> ().enabled = false;
				StartCoroutine (FadeOut ());
			}
		}
		IEnumerator FadeOut(){
			yield return new WaitForSeconds (2);
			// The fade lasts 2 s after a 2 s wait; alpha is the remaining time over 2, so 1 s left
			// gives 0.5.
			float endtime = Time.time+2;
			while (Time.time <= endtime) {
				foreach (SpriteRenderer sr in broken.GetComponentsInChildren<SpriteRenderer> ()) {
					sr.color = new Vector4 (1, 1, 1, (endtime - Time.time) / 2);
				}
				yield return null;
			}
			pc.SelfDestroy ();
		}
	}
}
