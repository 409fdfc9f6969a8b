/*
 * When the container receives an item, it waits until the end of that frame and then calls the
 * item's ClothSetup.HangedSetup with this container's sortingOrder.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zalmera
{
	using UnityEngine;

	public class TowelHanged : MonoBehaviour
    {
        private Container con;
		private void Start(){
			con = GetComponent<Container> ();
			con.OnReceivedObject += HandleReceivedObject;
		}

		private void HandleReceivedObject(PickController pc){
			StartCoroutine (hanged (pc));
		}

		private IEnumerator hanged(PickController pc){
			yield return new WaitForEndOfFrame ();
			pc.GetComponent<ClothSetup> ().HangedSetup (GetComponent<OverriderSortOrder> ().sortingOrder);
		}
	}
}
