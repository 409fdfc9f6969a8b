/*
 * Pours a drink from a dragged bottle into a glass. While the bottle is dragged over a glass below
 * state 3, it snaps to the glass and tilts, and sound and particles start. A coroutine then raises
 * the glass one state and lowers the bottle one level each second. Dragging off a container or
 * releasing the mouse resets the pose, sound and particles. When the bottle's level reaches zero,
 * it switches to the empty sprite and hides two child objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera{
	public class Bottle : MonoBehaviour {
		public ParticleSystem ps;
		public List<Sprite> liquid;
		public Sprite broken_liquid;
		public Sprite emptyDrink;

		PickController pc;
		int lastContainerID;
		/// <summary>
		/// Starts at 6, and each pour moves the glass up one state, so a full bottle can take two
		/// glasses from 0 to 3.
		/// </summary>
		int liquidState = 6; 
		FoodElement glass; 
		public AudioClip sound1;
		AudioController ac1;
		void Start () {
			pc = GetComponent<PickController> ();
			pc.OnMouseDragCollHit += HandeDragColHit;
			pc.OnMouseDragNoCollHit += Reset;
			pc.OnMouseUp += Reset;
			if(sound1){
				ac1 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, sound1?sound1.name:"no sound", 1, true,transform,true);
			}
		}

		void Reset(){
			StopAllCoroutines ();
			transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = true;
			lastContainerID = 0;
			if (ac1 != null) ac1.Stop();
			ps.Pause ();
			ps.Clear ();
			transform.rotation = Quaternion.Euler (0, 0, 0);
		}

		void HandeDragColHit(Container cont){
			if (liquidState > 0 ) {
				if (cont.tagName == TagName.GlassWithDrinks) {
					if (cont.GetComponentInParent<FoodElement> ().currentState < 3) {
						transform.position = cont.transform.position;
						// Only the first hit on a given container starts pouring; later drag hits
						// just keep the bottle snapped there, and Reset clears the id to 0.
						if (lastContainerID != cont.GetHashCode ()) {
							transform.rotation = Quaternion.Euler (0, 0, 270);
							lastContainerID = cont.GetHashCode ();
							glass = cont.GetComponentInParent<FoodElement> ();
							glass.foodStates = liquid;
							if (ac1 != null) ac1.Play();
							ps.Play ();
							StartCoroutine (Filling ());
						}
					} else {
						// A glass at state 3 or above is full, so the bottle resets after a short
						// Invoke delay instead of pouring.
						Invoke ("Reset", .01f);
					} 
				}
			}
		}

		IEnumerator Filling(){
			if (liquidState == 0) {
				Reset ();
				yield break;
			}
			yield return new WaitForSeconds (1);
			int currentState = glass.currentState;
			if (currentState < 3) {
				glass.SetStageto (currentState + 1);
				SetStageto (liquidState - 1);
				glass.GetComponentInParent<Glass> ().broken_liquid.sprite = broken_liquid;
				transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = false;
			} else {
				// The glass is already full, so it shows the last sprite of the poured list; the
				// loop keeps running while lastContainerID is set.
				glass.foodSprite.GetComponent<SpriteRenderer> ().sprite = liquid[liquid.Count-1];
			}
			// Reschedules itself every second until Reset, from a drag off, mouse up or empty
			// bottle, stops all coroutines and clears the id.
			if (lastContainerID != 0) {
				StartCoroutine (Filling ());
			}
		}

		void SetStageto(int stageNr){
			liquidState = stageNr;
			if (liquidState == 0) {
				transform.GetChild (0).transform.localScale = Vector3.one;
				transform.GetChild (0).transform.localPosition = new Vector3 (0, -0.065f, 0);
				transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = emptyDrink;
				transform.GetChild (1).gameObject.SetActive(false);
				transform.GetChild (2).gameObject.SetActive(false);
			}
		}
	}
}
