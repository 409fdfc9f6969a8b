/*
 * Controls a bubble particle emitter placed under a character. While the character is dragged or
 * released, the emitter's renderer copies the sorting order and layer of a sibling sprite. After
 * selfDestroyTimer seconds, or at once through ClearOnWater, emission stops and the object is
 * destroyed once one particle start-lifetime has passed. If a ShowerTap under the parent
 * CapsuleCollider is already on at Start, the bubbles are cleared immediately.
 */
using UnityEngine;
using System.Collections;

namespace Zalmera
{
	public class BubbleEmiting : MonoBehaviour
	{
		public float selfDestroyTimer;

		SpriteRenderer sr;

		PickController charPc;

		ParticleSystemRenderer psr;

		bool emissionIsStopped;

		void Start ()
		{
			charPc = GetComponentInParent<CharController>().transform.GetComponent<PickController>();
			charPc.OnMouseDrag += HandleMouseDrag;
			charPc.OnMouseUp += HandleMouseDrag;

			sr = transform.parent.GetComponentInChildren<SpriteRenderer>();
			psr = GetComponent<ParticleSystemRenderer>();
			// Sorting is copied once here so the bubbles draw with the sprite before any drag
			// happens.
			psr.sortingOrder = sr.sortingOrder;
			if (GetComponentInParent<CapsuleCollider>() != null)
			{
				foreach (ShowerTap st in GetComponentInParent<CapsuleCollider> ().GetComponentsInChildren<ShowerTap> ())
				{
					if (st.isOn)
					{
						ClearOnWater ();
						return;
					}
				}
			}
		}

		void OnEnable()
		{
			StartCoroutine (ShutDownEmitorsAfterXsec ());
			// The self-destruct timer restarts on every enable. If the particle system was already
			// stopped when the object was disabled, the shutdown runs again so the object still
			// gets destroyed.
			if (emissionIsStopped)
			{
				StartCoroutine (ShutDownEmitors ());
			}
		}
		void OnDisable()
		{
			if (GetComponent<ParticleSystem>().isStopped)
			{
				emissionIsStopped = true;
			}
		}
		void OnDestroy()
		{
			// Unsubscribes from the character so its drag and release events no longer reach this
			// destroyed object.
			charPc.OnMouseDrag -= HandleMouseDrag;
			charPc.OnMouseUp -= HandleMouseDrag;
		}

		IEnumerator ShutDownEmitorsAfterXsec()
		{
			yield return new WaitForSeconds (selfDestroyTimer);
			StartCoroutine (ShutDownEmitors ());
		}

		IEnumerator ShutDownEmitors()
		{
			GetComponent<ParticleSystem> ().Stop ();
			yield return new WaitForSeconds (GetComponent<ParticleSystem>().startLifetime);
			Destroy (this.gameObject);
		}

		public void ClearOnWater ()
		{
			// StopAllCoroutines cancels the pending timer first. The start lifetime is then forced
			// to 3 s, so the object is destroyed 3 s after water clears it.
			StopAllCoroutines ();

			GetComponent<ParticleSystem>().startLifetime = 3f;
			StartCoroutine(ShutDownEmitors ());
		}

		void HandleMouseDrag ()
		{
			psr.sortingOrder = sr.sortingOrder;
			psr.sortingLayerID = sr.sortingLayerID;
		}

	}

}
