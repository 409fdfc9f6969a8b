/*
 * Pours juice from a dragged bottle into a glass and fills the bottle's own liquid sprite upward
 * as it pours. When the bottle is over a glass below state 3 and its level is below 4, it snaps
 * just left of the glass, tilts and starts sound and particles. A coroutine then raises both the
 * bottle's level and the glass state once per second. A drag off or mouse up resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera{
	public class BottleJuice : MonoBehaviour {
		public ParticleSystem ps;
		public List<Sprite> liquid;
		[Tooltip("Type the state that you want it to start with 0 means its empty ")]
		public int currentState;
		public SpriteRenderer liquidSprite;
		public List<Sprite> liquidStates;
		public Sprite broken_liquid;

		PickController pc;
		int lastContainerID;
		int liquidState; 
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
			lastContainerID = 0;
			if (ac1 != null) ac1.Stop();
			ps.Pause ();
			ps.Clear ();
			transform.rotation = Quaternion.Euler (0, 0, 0);
		}

		void HandeDragColHit(Container cont){
			if (cont.tagName == TagName.GlassWithDrinks) {
				// Level 4 is the cap: at that level, or with a full glass, the bottle resets after
				// a short delay.
				if (cont.GetComponentInParent<FoodElement> ().currentState < 3 && liquidState < 4) {
					transform.position = new Vector3(cont.transform.position.x -.2f, cont.transform.position.y, cont.transform.position.z);
					if (lastContainerID != cont.GetHashCode ()) {
						transform.rotation = Quaternion.Euler (0, 0, 240);
						lastContainerID = cont.GetHashCode ();
						glass = cont.GetComponentInParent<FoodElement> ();
						glass.foodStates = liquid;
						if (ac1 != null) ac1.Play();
						ps.Play ();
						StartCoroutine (Filling ());
					}
				} else {
					Invoke ("Reset", .01f);
				} 
			}

		}

		IEnumerator Filling(){
			// Stops once the level reaches 4, for example after four pours from level 0.
			if (liquidState >= 4) {
				Reset ();
				yield break;
			}
			yield return new WaitForSeconds (1);
			int currentState = glass.currentState;
			if (currentState < 3) {
				SetStageto (liquidState + 1);
				glass.SetStageto (currentState + 1);
				glass.GetComponentInParent<Glass> ().broken_liquid.sprite = broken_liquid;
			} else {
				glass.foodSprite.GetComponent<SpriteRenderer> ().sprite = liquid[liquid.Count-1];
				// With the glass full, the particles stop, but the coroutine keeps rescheduling
				// until Reset.
				ps.Stop ();
			}
			if (lastContainerID != 0) {
				StartCoroutine (Filling ());
			}
		}
		void SetStageto(int stageNr){
			liquidState = stageNr;
			// liquidStates must hold a sprite for every level reached, 0 through 4, or this index
			// throws.
			liquidSprite.sprite = liquidStates [liquidState];
		}
	}
}
