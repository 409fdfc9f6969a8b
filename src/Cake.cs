/*
 * Handles a cake being eaten and placed. Dragging it over a character mouth can turn on that
 * character's cake smut. Being accepted onto a plate gives it a tilted resting pose, and a mouse
 * press straightens it again.
 */
using UnityEngine;

namespace Zalmera{
	public class Cake : MonoBehaviour {
		PickController pc;
		int lastState;
		void Start () {
			pc = GetComponent<PickController> ();
			pc.OnMouseDragCollHit += HandleDragCollHit;
			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnMouseDown += HandleMouseDown;
			lastState = GetComponent<FoodElement> ().currentState;
		}

		void HandleDragCollHit(Container cont){
			// lastState is seeded in Start, so the smut appears only after the food state has
			// changed, and never once the final state is reached.
			if (cont.tagName == TagName.CharMouth && GetComponent<FoodElement> ().currentState < GetComponent<FoodElement> ().foodStates.Count-1 && lastState != GetComponent<FoodElement> ().currentState) {
				lastState = GetComponent<FoodElement> ().currentState;
				cont.transform.parent.GetComponentInChildren<CakeSmut> ().IsOn = true;
			}
		}

		void HandleWasAccepted(Container cont){
			if (cont.tagName == TagName.Plate) {
				transform.localEulerAngles = new Vector3 (0, 0, -15);
				transform.localPosition = new Vector3 (-.02f, .36f, 0);
			}
		}


		void HandleMouseDown(){
			transform.localEulerAngles = Vector3.zero;
		}
	}
}
