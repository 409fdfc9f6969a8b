/*
 * Cycles counter through 0, 1, 2 and back to 0 on each release; MicrowavePower reads it as the
 * index of the door sprite.
 */
using UnityEngine;

namespace Zalmera {
	public class MicrowaveIntensityCounter : MonoBehaviour {
		public int counter;

		PickController pc;

		void Start(){
			pc = GetComponent<PickController> ();
			pc.OnMouseUp += HandleMouseUp;
		}

		void HandleMouseUp(){
			print (counter);
			if(counter < 2){
				counter++;
			} else {
				counter = 0;
			}
		}

	}
}
