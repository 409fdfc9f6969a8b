/*
 * Hides what a picked character holds in its left hand and locks that hand, then restores both on
 * the character's next tap. ReceiveThisCharacter stores the character, hides the held item,
 * disables an active SwitchHandler, and subscribes to the character's tap and visibility events.
 * CharHandleMouseDown undoes all of this, unsubscribes and clears the reference, so the
 * subscription lasts for exactly one tap. While a character is tracked, HandleVisibility hides the
 * held item when the visibility object reports visible and shows it when it reports not visible.
 */
using UnityEngine;

namespace Zalmera
{
		public class CharTracker : MonoBehaviour
		{
				// Use this for getting character and do neccessary activation and deactivation of items

				public ContainerSlipToPosition containerSlip;

				PickController character;

				public void ReceiveThisCharacter (PickController pc)
				{
						character = pc;

						// Only the first child of the hand container is hidden or shown, and an
						// empty container is skipped so GetChild(0) is never called on it.
						if (character.GetComponent<CharController> ().LeftHand.container.transform.childCount != 0) {
								character.GetComponent<CharController> ().LeftHand.container.transform.GetChild (0).gameObject.SetActive (false);
						}
						character.GetComponent<CharController> ().LeftHand.container.DoNotAcceptAnything = true;				
						// A switch that is on gets its own tap handler called and its collider
						// disabled, so it can't be tapped again until the character is released,
						// when the collider is turned back on.
						if (character.GetComponentInChildren<SwitchHandler> () && character.GetComponentInChildren<SwitchHandler> ().isOn) {
								character.GetComponentInChildren<SwitchHandler> ().HandleMouseDown ();
								character.GetComponentInChildren<SwitchHandler> ().GetComponent<BoxCollider2D> ().enabled = false;
						}
	
						character.OnMouseDown += CharHandleMouseDown;

						character.GetComponent<CharController> ().visibilityObject.GetComponent<Visibiliti> ().OnVisibility += HandleVisibility;
				}
	
				void CharHandleMouseDown ()
				{
						if (character != null) {

								containerSlip.CheckNumberOfChars ();

								if (character.GetComponent<CharController> ().LeftHand.container.transform.childCount != 0) {
										character.GetComponent<CharController> ().LeftHand.container.transform.GetChild (0).gameObject.SetActive (true);
								}

								// The hand stays locked while the character wears a Bandage or a
								// ProtectiveSuit.
								if (character.GetComponentInChildren<Bandage> () == null && character.GetComponentInChildren<ProtectiveSuit> () == null) {
										character.GetComponent<CharController> ().LeftHand.container.DoNotAcceptAnything = false;
								}
								if (character.GetComponentInChildren<SwitchHandler> ()) {
										character.GetComponentInChildren<SwitchHandler> ().GetComponent<BoxCollider2D> ().enabled = true;
								}	
								character.GetComponent<PickController> ().OnMouseDown -= CharHandleMouseDown;

								character.GetComponent<CharController> ().visibilityObject.GetComponent<Visibiliti> ().OnVisibility -= HandleVisibility;

								character = null;
						}
				}

				void HandleVisibility (bool visible)
				{
						if (visible) {
								if (character.GetComponent<CharController> ().LeftHand.container.transform.childCount != 0) {
										character.GetComponent<CharController> ().LeftHand.container.transform.GetChild (0).gameObject.SetActive (false);
								}
						} else {
								if (character.GetComponent<CharController> ().LeftHand.container.transform.childCount != 0) {
										character.GetComponent<CharController> ().LeftHand.container.transform.GetChild (0).gameObject.SetActive (true);
								}
						}
				}
		}
}
