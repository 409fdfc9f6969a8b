/*
 * Puts a character to sleep when it is placed in the attached Container, and wakes it on removal.
 * On arrival it turns on the blanket for a bed and flips the bubble emitter. It also closes the
 * eyes unless the alarm is on, sets the x position by age group, and strips and locks the
 * accessory slots. Removal reverses most of this. currentCharacter and its visibility subscription
 * last only from one arrival to the next removal.
 */
using UnityEngine;

namespace Zalmera
{
	public class HandleSleepingCharacter : MonoBehaviour
	{
		public Blanket blanket;
		public bool isBed = true;

		/// <summary>
		/// These are local x positions for adults (DAD, MOM), teens and kids, and y is copied from
		/// this object's own local y.
		/// </summary>
		public float adultPosition;
		public float teenPosition;
		public float kidPosition;

		Container con;
		Transform character;

		CharController currentCharacter;

		void Start ()
		{
			con = GetComponent<Container> ();

			con.OnReceivedObject += HandleRecievedObject;
			con.OnRemovedObject += HandleRemovedObject;
		}

		void HandleRecievedObject (PickController pc)
		{
			if (isBed) {
				ActivateBlanket ();
			}
			if (pc.GetComponentInChildren<BubbleEmiting> ()) {
				// A y scale of -1.1 flips the bubble emitter upside down while lying, and
				// HandleRemovedObject sets it back to 1.1. x and z are kept in both cases.
				pc.GetComponentInChildren<BubbleEmiting> ().transform.localScale = new Vector3 (pc.GetComponentInChildren<BubbleEmiting> ().transform.localScale.x, -1.1f, pc.GetComponentInChildren<BubbleEmiting> ().transform.localScale.z);			
			}
			// With the alarm on, the eyes are left alone. Otherwise blinking is switched to the
			// sleeping stance and disabled, and the closed-eyes sprite is set so the eyes stay
			// shut.
			if (!AlarmButton.Instance.isOn) {
				pc.GetComponentInChildren<EyeBlinking> ().HandleOnStateChange (CharController.StanceTypes.SLEEPING);
	
				pc.GetComponentInChildren<EyeBlinking> ().Disable ();

				pc.GetComponentInChildren<EyeBlinking> ().GetComponent<SpriteRenderer> ().sprite = pc.GetComponentInChildren<EyeBlinking> ().ClosedEyes;
		
			}

			// The character is read as the container's first child. Its Visibiliti event stays
			// subscribed until the character is removed.
			currentCharacter = con.transform.GetChild (0).GetComponent<CharController> ();
			currentCharacter.visibilityObject.GetComponent<Visibiliti> ().OnVisibility += HandleVisibility;

			// Any other character type keeps its current local position.
			if (currentCharacter.CharType == CharController.CharacterType.DAD || currentCharacter.CharType == CharController.CharacterType.MOM) {
			
				currentCharacter.transform.localPosition = new Vector3 (adultPosition, transform.localPosition.y, 0);
			
			} else if (currentCharacter.CharType == CharController.CharacterType.TEENBOY || currentCharacter.CharType == CharController.CharacterType.TEENGIRL) {
			
				currentCharacter.transform.localPosition = new Vector3 (teenPosition, transform.localPosition.y, 0);

			} else if (currentCharacter.CharType == CharController.CharacterType.BOY || currentCharacter.CharType == CharController.CharacterType.GIRL) {
			
				currentCharacter.transform.localPosition = new Vector3 (kidPosition, transform.localPosition.y, 0);
			}

			HideClothes (pc);
		
		}

		void HandleRemovedObject (PickController pc)
		{
			if (isBed) {
				DisableBlanket ();
			}
			if (pc.GetComponentInChildren<BubbleEmiting> ()) {
				pc.GetComponentInChildren<BubbleEmiting> ().transform.localScale = new Vector3 (pc.GetComponentInChildren<BubbleEmiting> ().transform.localScale.x, 1.1f, pc.GetComponentInChildren<BubbleEmiting> ().transform.localScale.z);			
			}
			// Blinking is turned back on even when the alarm kept it from being disabled on
			// arrival.
			pc.GetComponentInChildren<EyeBlinking> ().Enable ();
			ShowClothes (pc);

			// This unsubscribe pairs with the subscribe on arrival. A character removed and placed
			// again is then handled only once per visibility change.
			if (currentCharacter != null) {
				currentCharacter.visibilityObject.GetComponent<Visibiliti> ().OnVisibility -= HandleVisibility;
				currentCharacter = null;
			}
		}

		public void ActivateBlanket ()
		{
			if (!blanket.Active) {
				blanket.Active = true;
			}
		}

		public void DisableBlanket ()
		{
			blanket.Active = false;
		}

		/// <summary>
		/// Each time the sleeping character becomes visible, blinking is disabled again. Becoming
		/// hidden does nothing.
		/// </summary>
		private void HandleVisibility (bool visible)
		{
			if (visible) {
				currentCharacter.GetComponentInChildren<EyeBlinking> ().Disable ();
			}
		}


		/// <summary>
		/// The outfit is hidden only when the character carries no Bandage. Worn items are first
		/// turned to lie at -90 degrees, with the oxygen tank set back to 0. They are then
		/// discarded from their slots, and at the end every slot is locked, so nothing can be put
		/// on while asleep.
		/// </summary>
		void HideClothes (PickController pc)
		{
			//set Clothes
			if (pc.GetComponentInChildren<Bandage> () == null) {
				pc.GetComponent<CharController> ().Outfit.container.gameObject.SetActive (false);
			}
			//Hat rotates to back

			if (pc.GetComponent<CharController> ().Hat.container.GetComponentInChildren<PickController> () != null) {
				pc.GetComponent<CharController> ().Hat.container.GetComponentInChildren<PickController> ().transform.localEulerAngles = new Vector3 (0, 0, -90);
			}


			//LH rotates to back
			if (pc.GetComponent<CharController> ().LeftHand.container.GetComponentInChildren<PickController> () != null && pc.GetComponent<CharController> ().LeftHand.container.GetComponentInChildren<HandleCast> () == null) {
				pc.GetComponent<CharController> ().LeftHand.container.GetComponentInChildren<PickController> ().transform.localScale = Vector3.one;
				pc.GetComponent<CharController> ().LeftHand.container.GetComponentInChildren<PickController> ().transform.localEulerAngles = new Vector3 (0, 0, -90);
			}

			//RH rotates to back
			if (pc.GetComponent<CharController> ().RightHand.container.GetComponentInChildren<PickController> () != null && pc.GetComponent<CharController> ().RightHand.container.GetComponentInChildren<HandleCast> () == null) {
				pc.GetComponent<CharController> ().RightHand.container.GetComponentInChildren<PickController> ().transform.localScale = Vector3.one;

				pc.GetComponent<CharController> ().RightHand.container.GetComponentInChildren<PickController> ().transform.localEulerAngles = new Vector3 (0, 0, -90);
			}

			//Glasess rotates to back
			if (pc.GetComponent<CharController> ().Glasess.container.GetComponentInChildren<PickController> () != null) {
				pc.GetComponent<CharController> ().Glasess.container.GetComponentInChildren<PickController> ().transform.localEulerAngles = new Vector3 (0, 0, -90);
			}

			//Neck rotates to back
			if (pc.GetComponent<CharController> ().Neck.container.GetComponentInChildren<PickController> () != null && pc.GetComponent<CharController> ().Neck.container.GetComponentInChildren<NeckBandage> () == null) {
				pc.GetComponent<CharController> ().Neck.container.GetComponentInChildren<PickController> ().transform.localEulerAngles = new Vector3 (0, 0, -90);

				pc.GetComponent<CharController> ().Neck.container.GetComponentInChildren<PickController> ().transform.localScale = Vector3.one;

			}

			//X-Ray Mask rotates to back
			if (pc.GetComponent<CharController> ().GetComponentInChildren<MaskOnChar> ().GetComponent<Container> ().GetComponentInChildren<PickController> () != null) {
				pc.GetComponent<CharController> ().GetComponentInChildren<MaskOnChar> ().GetComponent<Container> ().GetComponentInChildren<PickController> ().transform.localEulerAngles = new Vector3 (0, 0, -90);
			}

			//Oxygen Tank resets its rotation
			if (pc.GetComponent<CharController> ().GetComponentInChildren<OxygenCilinderSocket> ().GetComponent<Container> ().GetComponentInChildren<PickController> () != null) {
				pc.GetComponent<CharController> ().GetComponentInChildren<OxygenCilinderSocket> ().GetComponent<Container> ().GetComponentInChildren<PickController> ().transform.localEulerAngles = new Vector3 (0, 0, 0);
			}


			// Items are discarded only after the rotation step, so they leave their slots already
			// turned. The hand and neck slots use the same cast and bandage checks as above.
			pc.GetComponent<CharController> ().Hat.container.Discard (pc.GetComponent<CharController> ().Hat.container.GetComponentInChildren<PickController> ());

			if (pc.GetComponent<CharController> ().LeftHand.container.GetComponentInChildren<HandleCast> () == null) {
				pc.GetComponent<CharController> ().LeftHand.container.Discard (pc.GetComponent<CharController> ().LeftHand.container.GetComponentInChildren<PickController> ());			
			}

			if (pc.GetComponent<CharController> ().RightHand.container.GetComponentInChildren<HandleCast> () == null) {
				pc.GetComponent<CharController> ().RightHand.container.Discard (pc.GetComponent<CharController> ().RightHand.container.GetComponentInChildren<PickController> ());	
			}

			pc.GetComponent<CharController> ().Glasess.container.Discard (pc.GetComponent<CharController> ().Glasess.container.GetComponentInChildren<PickController> ());

			if (pc.GetComponent<CharController> ().Neck.container.GetComponentInChildren<NeckBandage> () == null) {
				pc.GetComponent<CharController> ().Neck.container.Discard (pc.GetComponent<CharController> ().Neck.container.GetComponentInChildren<PickController> ());			
			}

			pc.GetComponent<CharController> ().GetComponentInChildren<MaskOnChar> ().GetComponent<Container> ().Discard (pc.GetComponent<CharController> ().GetComponentInChildren<MaskOnChar> ().GetComponent<Container> ().GetComponentInChildren<PickController> ());

			pc.GetComponent<CharController> ().GetComponentInChildren<OxygenCilinderSocket> ().GetComponent<Container> ().Discard (pc.GetComponent<CharController> ().GetComponentInChildren<OxygenCilinderSocket> ().GetComponent<Container> ().GetComponentInChildren<PickController> ());


			// All seven slots are locked, including hand and neck slots kept because of a cast or
			// neck bandage.
			pc.GetComponent<CharController> ().Hat.container.DoNotAcceptAnything = true;
			pc.GetComponent<CharController> ().LeftHand.container.DoNotAcceptAnything = true;
			pc.GetComponent<CharController> ().RightHand.container.DoNotAcceptAnything = true;
			pc.GetComponent<CharController> ().Glasess.container.DoNotAcceptAnything = true;
			pc.GetComponent<CharController> ().Neck.container.DoNotAcceptAnything = true;

			pc.GetComponent<CharController> ().GetComponentInChildren<MaskOnChar> ().GetComponent<Container> ().DoNotAcceptAnything = true;

			pc.GetComponent<CharController> ().GetComponentInChildren<OxygenCilinderSocket> ().GetComponent<Container> ().DoNotAcceptAnything = true;


		}

		/// <summary>
		/// This is not an exact mirror of HideClothes. The outfit is always shown again, but only
		/// some slots are unlocked.
		/// </summary>
		void ShowClothes (PickController pc)
		{
			//set Clothes
			pc.GetComponent<CharController> ().Outfit.container.gameObject.SetActive (true);


			// With a Bandage, the hat, hands, feet and glasses stay locked. The mask and oxygen
			// slots further down always unlock.
			if (pc.GetComponentInChildren<Bandage> () == null) {
				pc.GetComponent<CharController> ().Hat.container.DoNotAcceptAnything = false;
				pc.GetComponent<CharController> ().LeftHand.container.DoNotAcceptAnything = false;
				pc.GetComponent<CharController> ().RightHand.container.DoNotAcceptAnything = false;
				pc.GetComponent<CharController> ().Feet.container.DoNotAcceptAnything = false;
				pc.GetComponent<CharController> ().Glasess.container.DoNotAcceptAnything = false;
			
			}

			// The neck unlocks only when neither a ProtectiveSuit nor its helmet is worn.
			if (pc.GetComponentInChildren<ProtectiveSuit> () == null && pc.GetComponentInChildren<ProtectiveSuitHelmet> () == null) {
				pc.GetComponent<CharController> ().Neck.container.DoNotAcceptAnything = false;
			} 

			pc.GetComponent<CharController> ().GetComponentInChildren<MaskOnChar> ().GetComponent<Container> ().DoNotAcceptAnything = false;

			pc.GetComponent<CharController> ().GetComponentInChildren<OxygenCilinderSocket> ().GetComponent<Container> ().DoNotAcceptAnything = false;




			// The feet are shown again only when the outfit holds neither a Bandage nor a
			// ProtectiveSuit.
			if (pc.GetComponent<CharController> ().Outfit.container.GetComponentInChildren<Bandage> () == null && pc.GetComponent<CharController> ().Outfit.container.GetComponentInChildren<ProtectiveSuit> () == null) {
				pc.GetComponent<CharController> ().Feet.container.gameObject.SetActive (true);
			}


		}
	}
}
