/*
 * Places objects received by the attached Container, or made by the listed spawners, into the
 * first free slot in positions. A slot counts as free when it has exactly one child and that child
 * has no children of its own. For a fire truck, a received character is also handed to the slot's
 * CharTracker. The collider then stays off until CheckNumberOfChars finds a free slot again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zalmera
{
	public class ContainerSlipToPosition : MonoBehaviour
	{

		public List<Transform> positions;
		public List<ObjectSpawner> spawners;
		public bool isFireTruck;

		Container cont;
		bool isFreeSpace;


		void Start ()
		{
			cont = GetComponent<Container> ();
			cont.OnReceivedObject += HandleRecivedObject;

			foreach (var spawner in spawners)
				spawner.OnObjSpawn += HandleObjSpawn;
		}

		void HandleRecivedObject (PickController pc)
		{
			
			foreach (var position in positions) {

				// The first free slot wins. Parenting pc there gives the slot a second child, so
				// the same slot fails this test from then on.
				if (position.GetChild (0).childCount == 0 && position.childCount == 1) {
				
					pc.transform.SetParent (position);
					pc.transform.localPosition = Vector3.zero;

					if (isFireTruck) {
						position.GetComponent<CharTracker> ().ReceiveThisCharacter (pc);

						// With the collider off, further drops are blocked. The delayed check
						// turns it back on only while a slot is still free and the parent
						// ToggleAnimation is not closed.
						GetComponent<BoxCollider2D> ().enabled = false;
						Invoke ("CheckNumberOfChars", 0.2f);
					}
					return;
				}
			}

			// When every slot is taken, the object goes back through Container.Discard.
			cont.Discard (pc);
		}

		void HandleObjSpawn (GameObject obj)
		{
			foreach (var position in positions) {
				if (position.GetChild (0).childCount == 0 && position.childCount == 1) {
					obj.transform.parent = position;
					obj.transform.localPosition = Vector3.zero;
					break;
				}
			}
		}

		public void CheckNumberOfChars ()
		{
			isFreeSpace = false;

			foreach (var position in positions) {
			
				if (position.GetChild (0).childCount == 0 && position.childCount == 1) {
				
					isFreeSpace = true;
					break;
				}
			}

			if (isFreeSpace && !GetComponentInParent<ToggleAnimation> ().closed) {
				GetComponent<BoxCollider2D> ().enabled = true;
			}
		}
	}
}
