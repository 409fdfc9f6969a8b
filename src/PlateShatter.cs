/*
 * Breaks a plate that lands more than 3 units below the point where it was released. Any item in
 * its container is discarded with physics turned back on. The intact visuals are swapped for
 * broken ones, and movement and the box collider are disabled. The pieces then fade out before
 * SelfDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera {
	public class PlateShatter : MonoBehaviour {
		public Container plateContainer;
		public GameObject notBroken;
		public GameObject broken;
		public AudioClip sound1;

		PickController pc;
		/// <summary>
		/// Holds the Y of the last release and stays 0 until the first release.
		/// </summary>
		float height;
		private AudioController ac1;

		void Start() {
			pc = GetComponent<PickController>();
			pc.OnHitGround += HandleGroundHit;
			pc.OnMouseUp += HandleMouseUp;
			if (sound1) {
				ac1 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform);
			}
		}

		void HandleGroundHit(Collision2D col) {
			// Released at Y 5 and landing at 1.5 gives a 3.5 drop, which breaks it; hits on the
			// NonGroundColliders layer never count.
			if(((height - transform.position.y) > 3) && col.gameObject.layer != LayerMask.NameToLayer("NonGroundColliders")){
				if(!plateContainer.IsEmpty){
					// The held item is made non-kinematic before Discard so physics moves it
					// again.
					plateContainer.GetComponentInChildren<PickController>().GetComponent<Rigidbody2D>().isKinematic = false;
					plateContainer.Discard(plateContainer.GetComponentInChildren<PickController>());
				}
				notBroken.SetActive(false);
				if (ac1 != null) ac1.Play();
				broken.SetActive(true);
				pc.disableMove = true;
				pc.GetComponent<BoxCollider2D>().enabled = false;
				StartCoroutine(FadeOut());
			}
		}

		void HandleMouseUp(){
			height = transform.position.y;
		}

		IEnumerator FadeOut() {
			yield return new WaitForSeconds(2.0f);
			float endtime = Time.time + 2.0f;
			while (Time.time <= endtime) {
				foreach (SpriteRenderer sr in broken.GetComponentsInChildren<SpriteRenderer>()) {
					// After a 2 s wait, alpha falls linearly from 1 to 0 over 2 s; with 1 s left
					// each piece is at 0.5.
					sr.color = new Vector4(1, 1, 1, (endtime - Time.time) / 2.0f);
				}
				yield return null;
			}
			pc.SelfDestroy();
		}
	}
}
