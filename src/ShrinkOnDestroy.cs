/*
 * Scales the object uniformly to shrinkTo on all three axes when a TrashCan container accepts it;
 * other containers leave its scale unchanged.
 */
using UnityEngine;

namespace Zalmera { 
	public class ShrinkOnDestroy : MonoBehaviour {
		public float shrinkTo;

		PickController pc;

		void Start () {
			pc = GetComponent<PickController>();
			pc.OnWasAccepted += HandleWasAccepted;
		}

		void HandleWasAccepted(Container con) {
			if(con.tagName == TagName.TrashCan){
				transform.localScale = new Vector3(shrinkTo, shrinkTo, shrinkTo);
			}
		}
	}
}
