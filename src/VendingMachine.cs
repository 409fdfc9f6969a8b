/*
 * Dispenses a new item when clicked while the output container is empty. It plays a sound, spawns
 * the prefab at the machine at 0.6 scale, parents it to the container, and slides it to the
 * container over half a second. Only then does it make the item pickable and play an animation.
 * goodsMask sits at z 0 during the slide and moves back to -0.03 afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zalmera;

namespace Zalmera
{
	public class VendingMachine : MonoBehaviour
	{
		public PickController prefabToSpawn;
		public Container cont;
		public Animator Anim;
		public string AnimatinName1;
        public Transform goodsMask;

        public AudioClip sound1;

        private int objectIndexToGenerated;
		private GameObject spawnedObj;
        private AudioController ac;

        

        private PickController pc;

		// Use this for initialization
		void Start()
        {
            pc = GetComponent<PickController>();
			pc.OnMouseDown += HandleMouseDown;
            if (sound1)
            {
                ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false,
                transform, true);
            }

		}

		void HandleMouseDown()
		{
			if (cont.IsEmpty)
			{
				GeneratePrefab();
			}
		}

		void GeneratePrefab()
		{
            if (ac != null) ac.Play();
            goodsMask.localPosition = new Vector3(goodsMask.localPosition.x, goodsMask.localPosition.y, 0);
            spawnedObj =
					Instantiate(prefabToSpawn.gameObject);

			spawnedObj.transform.position = transform.position;
			spawnedObj.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            // Copies this object's OverriderSortOrder value onto the new item under the "S_PICK"
            // layer; that component must be present here.
            spawnedObj.GetComponent<PickController>().SetSortingOrderTo(transform.GetComponent<OverriderSortOrder>().sortingOrder, "S_PICK");
            spawnedObj.transform.SetParent(cont.transform);
			// The collider stays off during the slide so the item cannot be picked mid-move.
			spawnedObj.GetComponent<BoxCollider2D>().enabled = false;
			StartCoroutine(MoveGoodToCont());
		}

		IEnumerator MoveGoodToCont()
		{
            // The slide's t is 1 - (endTime - now) * 2, which runs from 0 to 1 over the 0.5 s
            // span. For example, 0.25 s in gives 1 - 0.25 * 2 = 0.5.
            var endTime = Time.time + 0.5f;

            var startPos = new Vector3(spawnedObj.transform.position.x, spawnedObj.transform.position.y, 0);
            var endPos = new Vector3(spawnedObj.transform.position.x, cont.transform.position.y, 0);
            
            while (Time.time <= endTime)
            {
                spawnedObj.transform.position = Vector3.Slerp(startPos,
                    endPos, 1f - (endTime - Time.time) * 2f);
                yield return null;
            }

			// The loop's last frame can end short of endTime, so the final snap sets the exact
			// container position, including x and z.
			spawnedObj.transform.position = cont.transform.position;

			// Matched by the instantiated object's name, so only a clone of a prefab named
			// ColaDrink is turned -90 degrees and given unit scale.
			if(spawnedObj.name == "ColaDrink(Clone)")
			{
				spawnedObj.transform.localEulerAngles = new Vector3 (0f, 0f, -90f);
				spawnedObj.transform.localScale = new Vector3 (1f, 1f, 1f);
			}

			spawnedObj.GetComponent<BoxCollider2D>().enabled = true;

            goodsMask.localPosition = new Vector3(goodsMask.localPosition.x, goodsMask.localPosition.y, -0.03f);

            Anim.Play(AnimatinName1);
		}
	}
}
