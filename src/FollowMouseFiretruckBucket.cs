/*
 * Slides the truck sideways while it is dragged, so its bucket chases the pointer. When the bucket
 * holds something and comes near a spawned pet, the pet is made movable.
 */
using UnityEngine;

namespace Zalmera
{
		public class FollowMouseFiretruckBucket : MonoBehaviour
		{

				public Transform bucket;

				public LetGoToMission pets;

				PickController pc;

				void Start ()
				{
						pc = GetComponent<PickController> ();
						pc.OnMouseDrag += HandleDrag;
				}

				void HandleDrag ()
				{
						if (!bucket.GetComponent<Container> ().IsEmpty && pets.spwnedObj != null) {
								// Only the x distance is compared against 1.5 world units, and
								// height is ignored.
								if (Mathf.Abs (bucket.position.x - pets.spwnedObj.transform.position.x) < 1.5f) {									
										pets.spwnedObj.GetComponent<PickController> ().disableMove = false;
								}
						}

						// Each drag event moves the truck one 0.3 step when the pointer is more
						// than 0.5 units from the bucket, except in the garage scene. For example,
						// bucket x 2 and pointer x 3 gives a move to the right. The range check
						// happens before the step, so local x can go past 13.75 or 0.22 by less
						// than 0.3.
						if (Mathf.Abs (bucket.position.x - InputManager.Instance.GetMousePosition.x) > .5f && ScreenManager.Instance.SelectedScene != Scene.Type.Garage) {
								if (bucket.position.x < InputManager.Instance.GetMousePosition.x) {
										if (transform.localPosition.x < 13.75f) {
												transform.localPosition += new Vector3 (.3f, 0, 0);
										}
								} else if (bucket.position.x > InputManager.Instance.GetMousePosition.x) {
										if (transform.localPosition.x > .22f) {
												transform.localPosition -= new Vector3 (.3f, 0, 0);
										}								
								}
						}
				}
		}
}
