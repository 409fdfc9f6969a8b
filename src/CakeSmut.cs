/*
 * Toggles a smear sprite: setting IsOn enables or disables the child renderer.
 */
using UnityEngine;

namespace Zalmera{
	public class CakeSmut : MonoBehaviour {
		bool isOn;

		public bool IsOn {
			get {
				return isOn;
			}
			set {
				isOn = value;
				GetComponentInChildren<SpriteRenderer> ().enabled = value;
			}
		}


	}
}
