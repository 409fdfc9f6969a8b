/*
 * Models a coffee pot that is filled at the coffee maker and poured into glasses or mugs.
 * StartFilling, called by the maker, raises the pot's level one step per second up to 3, then
 * stops the maker's particles and re-enables the collider. Dragged over a glass below state 3, the
 * pot tilts its first child and pours one level every half second. Over an empty mug it pours one
 * level after a second and then resets. A drag off, mouse up or removal from a container stops the
 * pouring coroutines.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


namespace Zalmera{
	public class CoffeeGlass : MonoBehaviour {

		[Tooltip("The ParticleSystem when you pour the coffee")]
		public ParticleSystem ps;
		[Tooltip("The state of coffee")]
		public int liquidState;
		[Tooltip("The sprite that will be changed each interval")]
		public SpriteRenderer liquidSprite;
		[Tooltip("The sprites that will be replacing the sprite from the liquidSprite")]
		public List<Sprite> liquidStates;
		[Tooltip("The sprites that will be replacing the sprite from the glass")]
		public List<Sprite> liquidSprites;
		/// <summary>
		/// Used only through its ps, to stop the maker's stream once the pot is full.
		/// </summary>
		public CoffeeMaker particleSystem;
		public Sprite broken_liquid;
		public AudioClip sound1;
		AudioController ac1;
		PickController pc;
		int lastContainerID;
		FoodElement glass; 

		void Start(){
			pc = GetComponent<PickController> ();
			pc.OnWasRemoved += HandleWasRemoved;
			pc.OnMouseDragCollHit += HandeDragColHit;
			pc.OnMouseDragNoCollHit += Reset;
			pc.OnMouseUp += Reset;
			pc.OnWasAccepted += HandleWasAccepted;
			if(sound1){
				ac1 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, sound1?sound1.name:"no sound", 1, true,transform,true);
			}
		}

		void Reset(){
			// The root flip applied for a mirrored mug is undone only while the pot has no parent.
			if (transform.parent == null) {
				transform.localScale = Vector3.one;
			}
			StopAllCoroutines ();
			lastContainerID = 0;
			if (ac1 != null) ac1.Stop();
			ps.Pause ();
			ps.Clear ();
			// Pour poses are applied to the first child, so they are reset there rather than on
			// the root.
			transform.GetChild (0).transform.localPosition = Vector3.zero;
			transform.GetChild (0).transform.rotation = Quaternion.Euler (0, 0, 0);
			transform.GetChild (0).transform.localScale = Vector3.one;
		}

		/// <summary>
		/// Handes the drag col hit , start pouring when hitting the topglass
		/// </summary>
		/// <param name="cont">Container.</param>
		void HandeDragColHit(Container cont){

			// An empty pot ignores every drag hit.
			if (liquidState > 0) {
				if (cont.tagName == TagName.GlassWithDrinks) {
					if (cont.GetComponentInParent<FoodElement> ().currentState < 3) {
						transform.GetChild (0).transform.position = new Vector3(cont.transform.position.x -.2f, cont.transform.position.y, cont.transform.position.z);
						// Pouring starts once per container; later hits only keep the child
						// snapped to the glass.
						if (lastContainerID != cont.GetHashCode ()) {
							transform.GetChild (0).transform.rotation = Quaternion.Euler (0, 0, -50);
							transform.GetChild (0).transform.localScale = new Vector3 (-1, 1, 1);
							lastContainerID = cont.GetHashCode ();
							glass = cont.GetComponentInParent<FoodElement> ();
							glass.foodStates = liquidSprites;
							if (ac1 != null) ac1.Play();
							ps.Play ();
							StartCoroutine (Filling ());
						}
					}
				}else if (cont.tagName == TagName.CoffeeMug) {
					// A mug takes coffee only while its state is 0; a filled mug makes the pot
					// reset after half a second.
					if (cont.GetComponentInParent<FoodElement> ().currentState < 1) {
						transform.GetChild (0).transform.position = new Vector3(cont.transform.position.x , cont.transform.position.y, cont.transform.position.z);
						if (lastContainerID != cont.GetHashCode ()) {
							transform.GetChild (0).transform.rotation = Quaternion.Euler (0, 0, 50);
							// A mug not at unit scale counts as mirrored: the whole pot flips and
							// pours from the mug's left, otherwise from its right.
							if (cont.GetComponentInParent<FoodElement>().transform.localScale != Vector3.one) {
								transform.localScale = new Vector3 (-1, 1, 1);
								transform.GetChild (0).transform.position = new Vector3 (cont.transform.position.x - .2f, cont.transform.position.y, cont.transform.position.z);
							} else {
								transform.GetChild (0).transform.localScale = new Vector3 (1, 1, 1);
								transform.GetChild (0).transform.position = new Vector3 (cont.transform.position.x + .2f, cont.transform.position.y, cont.transform.position.z);
							}
							// Copies the mug's sorting order onto the stream so the two draw in
							// the same slot on the S_PICK layer.
							ps.GetComponent<Renderer> ().sortingOrder = cont.GetComponent<OverriderSortOrder>().sortingOrder;
							ps.GetComponent<Renderer> ().sortingLayerName = "S_PICK";
							if (ac1 != null) ac1.Play();
							ps.Play ();
							lastContainerID = cont.GetHashCode ();
							glass = cont.GetComponentInParent<FoodElement> ();
							StartCoroutine (FillCoffeeMug());
						}
					} else {
						Invoke ("Reset", .5f);
					}
				}
			}
		}

		IEnumerator Filling(){
			if (liquidState == 0) {
				Reset ();
				yield break;
			}
			// One step every 0.5 s, so a pot at level 3 brings a glass from 0 to 3 in three steps,
			// about 1.5 s, and ends at 0.
			yield return new WaitForSeconds (.5f);
			int currentState = glass.currentState;
			if (currentState < 3) {
				glass.SetStageto (currentState+1);
				SetStageto (liquidState - 1);
				glass.GetComponentInParent<Glass>().broken_liquid.sprite = broken_liquid;
			} else {
				// The glass is full, so it shows the last coffee sprite and stops sound and
				// particles; the loop still reschedules until Reset.
				glass.foodSprite.GetComponent<SpriteRenderer> ().sprite = liquidSprites[liquidSprites.Count-1];
				if (ac1 != null) ac1.Stop();
				ps.Pause ();
				ps.Clear ();
			}
			if (lastContainerID != 0) {
				StartCoroutine (Filling ());
			}
		}

		/// <summary>
		/// Stops the pouring when removed from a container
		/// </summary>
		/// <param name="cont">Container.</param>
		void HandleWasRemoved(Container cont){
			StopAllCoroutines ();
		}

		void HandleWasAccepted(Container cont){
			if (cont.tagName == TagName.CharHandL) {
				// In the left hand the pot is mirrored and offset right; the right hand only
				// offsets it left.
				transform.localPosition = new Vector3 (.57f, -.2f, transform.localPosition.z);
				transform.localScale = new Vector3 (-1, 1, 1);
			}
			if (cont.tagName == TagName.CharHandR) {
				transform.localPosition = new Vector3 (-.57f, -.2f, transform.localPosition.z);
			}
		}

		public void StartFilling(){
			StartCoroutine (FillingCoffee ());
		}

		IEnumerator FillingCoffee(){
			// Counts from the current level up to 3, one step per second; from level 1, for
			// example, that is two steps and about 2 s.
			for (int i = liquidState; i < 3; i++) {
				yield return new WaitForSeconds (1);
				SetStageto (liquidState + 1 );
			}
			// The pot becomes pickable again only at level 3, because the coffee maker disabled
			// its collider when brewing started.
			if(liquidState == 3){
				particleSystem.ps.Pause ();
				particleSystem.ps.Clear ();
				GetComponent<BoxCollider2D> ().enabled = true;
			}
		}

		/// <summary>
		/// One mug pour moves a single level, the pot down one and the mug up one, and then Reset
		/// ends the pour.
		/// </summary>
		IEnumerator FillCoffeeMug(){
			yield return new WaitForSeconds (1);
			SetStageto (liquidState - 1);
			glass.SetStageto (glass.currentState + 1);
			glass.GetComponent<CoffeeCup> ().broken_liquid.sprite = broken_liquid;
			Reset ();
		}
		void SetStageto(int stageNr){
			liquidState = stageNr;
			// liquidStates needs a sprite for every level, 0 through 3.
			liquidSprite.sprite = liquidStates [liquidState];
		}
	}
}
