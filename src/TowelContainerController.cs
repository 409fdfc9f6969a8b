/*
 * Chains towel slots so that only the right slot takes a towel. On receive, a slot disables its
 * own collider and the collider of the back slot's first child, and enables the nextSlots collider
 * only while nextSlots has no children. On removal it re-enables its own and the back child's
 * collider and disables nextSlots again. LockerTowels slots also move the towel's first child to
 * depth spriteZ while holding it, and back to 0 on removal.
 */
namespace Zalmera{
	using UnityEngine;

	public class TowelContainerController : MonoBehaviour {
		public GameObject nextSlots, backSlots;
		public float spriteZ;
		private Container cont;
		private PickController pc;

		void Start () {
			cont = GetComponent<Container> ();
			cont.OnReceivedObject += HandleReceivedObject;
			cont.OnRemovedObject += HandleRemovedObject;
			// Runs the receive logic for a towel already placed in the scene.
			if (!cont.IsEmpty) {
				pc = GetComponentInChildren<PickController> ();
				HandleReceivedObject (pc);
			}
		}

		private void HandleReceivedObject(PickController pc){
			if (cont.tagName == TagName.LockerTowels) {
				pc.transform.GetChild(0).localPosition = new Vector3(pc.transform.GetChild(0).localPosition.x, pc.transform.GetChild(0).localPosition.y, spriteZ);
			}
			GetComponent<BoxCollider2D> ().enabled = false;
			if (backSlots != null && backSlots.transform.childCount != 0) {
				backSlots.transform.GetChild(0).GetComponent<BoxCollider2D> ().enabled = false;
			}
			if (nextSlots != null) {
				if (nextSlots.transform.childCount != 0) {
					nextSlots.GetComponent<BoxCollider2D> ().enabled = false;
				} else {
					nextSlots.GetComponent<BoxCollider2D> ().enabled = true;
				}
			}
		}

		private void HandleRemovedObject(PickController pc){
			if (cont.tagName == TagName.LockerTowels) {
				pc.transform.GetChild(0).localPosition = new Vector3(pc.transform.GetChild(0).localPosition.x, pc.transform.GetChild(0).localPosition.y, 0f);
			}
			GetComponent<BoxCollider2D> ().enabled = true;
			if (backSlots != null && backSlots.transform.childCount != 0) {
				backSlots.transform.GetChild(0).GetComponent<BoxCollider2D> ().enabled = true;
			}
			if (nextSlots != null) {
				nextSlots.GetComponent<BoxCollider2D> ().enabled = false;
			}

		}
	}
}
