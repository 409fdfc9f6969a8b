/*
 * Half a second after start, moves this object's first child into the fridge plate container if
 * that container is empty. It copies the container's sorting order onto the child's sprite and
 * zeroes the local Z of the container's first child.
 */
using UnityEngine;

namespace Zalmera { 
	public class PutSteakOnPlateOnStart : MonoBehaviour {
		public Container plateContainerFridge;

		void Start () {
			Invoke ("setParent", 0.5f);
		}

		void setParent() {
			if (plateContainerFridge.IsEmpty) {
				transform.GetChild (0).GetComponentInChildren<SpriteRenderer> ().sortingOrder = plateContainerFridge.GetComponent<OverriderSortOrder> ().sortingOrder;
				plateContainerFridge.Receive (transform.GetChild (0).GetComponent<PickController> ());
				// Only Z is reset here; X and Y keep the values they had after Receive.
				plateContainerFridge.transform.GetChild (0).transform.localPosition = new Vector3 (plateContainerFridge.transform.GetChild (0).transform.localPosition.x, plateContainerFridge.transform.GetChild (0).transform.localPosition.y, 0);
			}
		}
	}
}
