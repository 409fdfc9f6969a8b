/*
 * At start, activates every object in tvObjs, or deactivates all of them when
 * General.IsLowEndDevice returns true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera {
	public class TV : MonoBehaviour {
		public List<GameObject> tvObjs;

		void Start () {
			foreach(GameObject go in tvObjs){
				go.SetActive(!General.IsLowEndDevice());
			}
		}
	}
}
