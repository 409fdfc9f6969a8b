/*
 * Exposes the game object's own active flag as a read-write property.
 */
using UnityEngine;

namespace Zalmera{
	public class Blanket : MonoBehaviour {
		public bool Active {
			get { return gameObject.activeSelf; }
			set{ gameObject.SetActive (value); }
		}
	}
}
