/*
 * When a Plate container accepts the object, sets its local Y to yPush and keeps X and Z.
 */
using UnityEngine;

namespace Zalmera {
	public class PlateContainerPushUp : MonoBehaviour {
		public float yPush;

		PickController pc;

		void Start() {
			pc = GetComponent<PickController>();
			// Plain assignment replaces any handler already held in OnWasAccepted.
			pc.OnWasAccepted = HandleWasAccepted;
		}
		
		void HandleWasAccepted(Container con){
			if(con.tagName == TagName.Plate){
				transform.localPosition = new Vector3(transform.localPosition.x, yPush, transform.localPosition.z);
			}
		}
	}
}
