/*
 * Places the sandwich at local (0, 0.5, 0) whenever a Plate container accepts it, and also at
 * start when it already sits under a Plate container.
 */
using UnityEngine;

namespace Zalmera {
	public class SandwichGoOnPlate : MonoBehaviour {

		PickController pc;

		void Start() {
			pc = GetComponent<PickController>();
			pc.OnWasAccepted += HandleWasAccepted;
			// Assumes the object has a parent and checks for a Container on it.
			if(transform.parent.GetComponent<Container>() != null){
				HandleWasAccepted(transform.parent.GetComponent<Container>());
			}
		}

		void HandleWasAccepted(Container con) {
			if (con.tagName == TagName.Plate) {
				transform.localPosition = new Vector3(0, 0.5f, 0);
			}
		}
	}
}
