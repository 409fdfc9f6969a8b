/*
 * Hands out copies of objectToSpawn, nrOfSpawns times at most. Each tap spawns one at spawnPoint (or
 * here): the tap on the pickable item it belongs to (the PickController above it, e.g. an opened
 * chips bag, once this spawner is active) or, with none above it, Unity's OnMouseDown on its own
 * collider. OnObjSpawn reports each new object after nrOfSpawns has been lowered (ChipsOpener shows
 * the empty bag at 0; ContainerSlipToPosition seats the object).
 */
using UnityEngine;

namespace Zalmera
{
	public class ObjectSpawner : MonoBehaviour
	{
		public GameObject objectToSpawn;
		public Transform spawnPoint;
		public int nrOfSpawns = 3;

		public System.Action<GameObject> OnObjSpawn;

		PickController owner;

		void OnEnable ()
		{
			owner = GetComponentInParent<PickController> ();
			if (owner != null)
				owner.OnMouseDown += Spawn;
		}

		void OnDisable ()
		{
			if (owner != null)
				owner.OnMouseDown -= Spawn;
		}

		void OnMouseDown ()
		{
			if (owner == null)
				Spawn ();
		}

		public void Spawn ()
		{
			if (nrOfSpawns <= 0 || objectToSpawn == null)
				return;

			Vector3 position = spawnPoint != null ? spawnPoint.position : transform.position;
			GameObject go = Instantiate (objectToSpawn, position, Quaternion.identity);
			if (!go.activeSelf)
				go.SetActive (true);
			nrOfSpawns--;
			TriggerObjSpawn (go);
		}

		void TriggerObjSpawn (GameObject go)
		{
			if (OnObjSpawn != null)
				OnObjSpawn (go);
		}
	}
}
