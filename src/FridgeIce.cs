/*
 * Runs an ice dispenser. A click plays the Spawn animation, but only when iceWater holds a Glass
 * whose first position is empty. SpawnIce then puts a copy of prefabToSpawn in each empty glass
 * position and restores the Default animation, the glass's movement and the door collider.
 */
using UnityEngine;

namespace Zalmera
{
	public class FridgeIce : MonoBehaviour
	{

		public GameObject prefabToSpawn;

		PickController pc;

		GameObject spawnedObj;

		Animator createIce;


		public Container iceWater;

		public BoxCollider2D frideDoor;


		public AudioClip sound1, sound2;
		AudioController ac1, ac2;

		void Start ()
		{
			pc = GetComponent<PickController> ();

			createIce = GetComponent<Animator> ();

			pc.OnMouseDown += HandleMouseDown;

			if (sound1 && sound2) {
				ac1 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, (sound1) ? sound1.name : "no sound", 1.0f, false, transform, true);
				ac2 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, (sound2) ? sound2.name : "no sound", 1.0f, false, transform, true);
			}
		}

		void HandleMouseDown ()
		{
			if (!iceWater.IsEmpty && iceWater.GetComponentInChildren<Glass> ().positions [0].childCount == 0) {
				// While ice is being made, the glass can't be dragged and the door collider is
				// off. SpawnIce turns both back on.
				iceWater.GetComponentInChildren<PickController> ().disableMove = true;

				frideDoor.enabled = false;
				createIce.Play ("Spawn");
			}
		}

		public void SpawnIce ()
		{
			foreach (var position in iceWater.GetComponentInChildren<Glass> ().positions) {
				if (position.childCount == 0) {

					// There is no break here, so each empty position gets its own copy. Each copy
					// is drawn at the sorting order of iceWater's OverriderSortOrder.
					spawnedObj = Instantiate (prefabToSpawn);
					spawnedObj.GetComponentInChildren<SpriteRenderer> ().sortingOrder = iceWater.GetComponent<OverriderSortOrder> ().sortingOrder;

					spawnedObj.transform.SetParent (position);
					spawnedObj.transform.localPosition = Vector3.zero;
					spawnedObj.transform.localScale = Vector3.one;
				}
			}

			createIce.Play ("Default");
			iceWater.GetComponentInChildren<PickController> ().disableMove = false;
			frideDoor.enabled = true;
		}



		/// <summary>
		/// playAc1 and playAc2 call Play directly, so both clips must be set for Start to have
		/// created ac1 and ac2.
		/// </summary>
		public void playAc1 ()
		{
			ac1.Play ();
		}

		public void playAc2 ()
		{
			ac2.Play ();
		}

	}
}
