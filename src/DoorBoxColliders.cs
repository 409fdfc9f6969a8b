/*
 * Caches its own ToggleAnimation and the neighbour's BoxCollider2D at Start, and
 * BoxColliderChanger tests whether the neighbour is closed while this door is open.
 */
using UnityEngine;

namespace Zalmera
{
	public class DoorBoxColliders : MonoBehaviour
	{

		public ToggleAnimation taNeighbour;

		ToggleAnimation ta;
		BoxCollider2D def;
		BoxCollider2D bc;

		void Start ()
		{
			ta = GetComponent<ToggleAnimation> ();
			def = taNeighbour.GetComponent<BoxCollider2D> ();
		}

		public void BoxColliderChanger ()
		{

			if (taNeighbour.closed && !ta.closed) {
			}
		}
	}
}
