/*
 * A behaviour whose Start is empty, so attaching it adds no effect.
 */
using UnityEngine;

namespace Zalmera {
	public class SoftDrinksShatter : MonoBehaviour {

		void Start () {
		}
	}
}
