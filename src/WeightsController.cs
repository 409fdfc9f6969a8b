/*
 * Manages one slot in a stack of weight slots. When the slot receives an item, it sets the z depth
 * of the item's back and front sprites. For a bar slot it also swaps which child group is shown
 * and can mirror it. It then turns off its own collider and the first back slot's collider, and
 * turns on the next slot's collider. Removal reverses all of this, so filling and emptying move
 * one slot at a time.
 */
using UnityEngine;

namespace Zalmera
{
	public class WeightsController : MonoBehaviour
	{
		[Tooltip("Always grows in plus")]
		public float backSpriteZ;

		[Tooltip("Always grows in minus")]
		public float frontSpriteZ;

		public bool leftContainerOnBar;

		public GameObject nextSlots;

		public GameObject backSlots;

		Container cont;

		PickController pc;

		void Start ()
		{
			cont = GetComponent<Container> ();

			cont.OnReceivedObject += HandleReceivedObject;
			cont.OnRemovedObject += HandleRemovedObject;

			// An item already in the slot at Start is handled as if just received, so its depths
			// and the colliders start in the filled state.
			if (!cont.IsEmpty)
			{
				pc = GetComponentInChildren<PickController> ();
				HandleReceivedObject (pc);
			}
		}
		void HandleReceivedObject (PickController pc)
		{			
			// Weight items are expected to have child 0 holding a back sprite as child 0 and a
			// front sprite as child 1. Only their z is changed to backSpriteZ and frontSpriteZ.
			if (cont.tagName == TagName.WeightsSmall || cont.tagName == TagName.WeightsMedium || cont.tagName == TagName.WeightsBig)
			{
				pc.transform.GetChild (0).GetChild (0).localPosition = new Vector3 (pc.transform.GetChild (0).GetChild (0).localPosition.x, pc.transform.GetChild (0).GetChild (0).localPosition.y, backSpriteZ);
				pc.transform.GetChild (0).GetChild (1).localPosition = new Vector3 (pc.transform.GetChild (0).GetChild (1).localPosition.x, pc.transform.GetChild (0).GetChild (1).localPosition.y, frontSpriteZ);
			}
			if (cont.tagName == TagName.WeightsBar)
			{
				// On a bar slot, the item's child 0 group is hidden and its child 1 group is
				// shown. That group has the same back and front layout.
				pc.transform.GetChild (0).gameObject.SetActive (false);
				pc.transform.GetChild (1).gameObject.SetActive (true);

				pc.transform.GetChild (1).GetChild (0).localPosition = new Vector3 (pc.transform.GetChild (1).GetChild (0).localPosition.x, pc.transform.GetChild (1).GetChild (0).localPosition.y, backSpriteZ);
				pc.transform.GetChild (1).GetChild (1).localPosition = new Vector3 (pc.transform.GetChild (1).GetChild (1).localPosition.x, pc.transform.GetChild (1).GetChild (1).localPosition.y, frontSpriteZ);
				
				if (leftContainerOnBar)
				{
					// leftContainerOnBar mirrors the bar group on x. HandleRemovedObject resets
					// that scale to 1 whether or not it was mirrored.
					pc.transform.GetChild (1).localScale = new Vector3 (-1f, 1f, 1f);
				}
			}

			// Disabling this collider, the first back slot's collider and enabling nextSlots
			// chains the slots. Only the slot after the newly filled one gets its collider turned
			// on here.
			GetComponent<BoxCollider2D> ().enabled = false;

			if (backSlots != null && backSlots.transform.childCount != 0)
			{
				backSlots.transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = false; 
			}
			if (nextSlots != null)
			{
				nextSlots.GetComponent<BoxCollider2D> ().enabled = true;
			}
		}

		void HandleRemovedObject (PickController pc)
		{
			if (cont.tagName == TagName.WeightsSmall || cont.tagName == TagName.WeightsMedium || cont.tagName == TagName.WeightsBig)
			{
				// Removal writes the fixed z values 0 and -0.02 rather than any values the sprites
				// had before.
				pc.transform.GetChild (0).GetChild (0).localPosition = new Vector3 (pc.transform.GetChild (0).GetChild (0).localPosition.x, pc.transform.GetChild (0).GetChild (0).localPosition.y, 0f);
				pc.transform.GetChild (0).GetChild (1).localPosition = new Vector3 (pc.transform.GetChild (0).GetChild (1).localPosition.x, pc.transform.GetChild (0).GetChild (1).localPosition.y, -0.02f);
			}
			if (cont.tagName == TagName.WeightsBar)
			{
				pc.transform.GetChild (1).localScale = new Vector3 (1f, 1f, 1f);
				pc.transform.GetChild (1).gameObject.SetActive (false);
				pc.transform.GetChild (0).gameObject.SetActive (true);
				pc.transform.GetChild (0).GetChild (0).localPosition = new Vector3 (pc.transform.GetChild (0).GetChild (0).localPosition.x, pc.transform.GetChild (0).GetChild (0).localPosition.y, 0f);
				pc.transform.GetChild (0).GetChild (1).localPosition = new Vector3 (pc.transform.GetChild (0).GetChild (1).localPosition.x, pc.transform.GetChild (0).GetChild (1).localPosition.y, -0.02f);
			}
			// Removal re-enables this slot and the first back slot, and disables the next slot.
			// This mirrors what HandleReceivedObject did.
			GetComponent<BoxCollider2D> ().enabled = true;

			if (backSlots != null && backSlots.transform.childCount != 0)
			{
				backSlots.transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = true; 
			}
			if (nextSlots != null)
			{
				nextSlots.GetComponent<BoxCollider2D> ().enabled = false;
			}
		}
	}
}
