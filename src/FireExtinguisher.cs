/*
 * Sprays while the extinguisher is dragged over a container tagged FireExtinguisher. It snaps to
 * that container, tilts, plays particles and a looped sound, and shrinks the fire found beside the
 * container until the fire is put out. Dragging over anything else, dragging over nothing, or
 * releasing stops the spray, the sound and every coroutine. The extinguisher is mirrored when held
 * in the left hand and unmirrored on removal or discard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zalmera;

namespace Zalmera
{
	public class FireExtinguisher : MonoBehaviour
	{
		public ParticleSystem sprayEffect;
        public AudioClip sound1;

        private PickController pc;
        private bool sprayActive;
        private AudioController ac1;

		// Use this for initialization
		void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseUp += Reset;
            pc.OnMouseDragNoCollHit += Reset;
            pc.OnMouseDragCollHit += HandleMouseDragCollHit;
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnWasRemoved += HandleWasRemoved;
            pc.OnWasDiscarded += HandleWasRemoved;

            if (sound1)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, true,
                    transform, true);
            }
        }

		void Reset()
        {
			// Undoes the sprite's z of -1 set when spraying started.
			GetComponentInChildren<SpriteRenderer>().transform.localPosition = new Vector3 (0f, 0f, -0.001f);
            StopAllCoroutines();
            if (ac1 != null) ac1.Stop();
            sprayEffect.Stop();
            sprayActive = false;
			transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}

		public void HandleMouseDragCollHit(Container cont)
		{
			if (cont.tagName == TagName.FireExtinguisher)
			{
				transform.position = cont.transform.position;
				transform.localEulerAngles = new Vector3(0f, 0f, -320f);

				// sprayActive keeps each drag frame over the target from starting another sound
				// and another ScaleFire chain.
				if (sprayEffect != null && !sprayActive)
				{
					GetComponentInChildren<SpriteRenderer>().transform.localPosition = new Vector3 (0f, 0f, -1f);
					sprayActive = true;
					if (ac1 != null) ac1.Play();
					sprayEffect.Play();

					StartCoroutine(ScaleFire(cont));
				}
			}
			else
			{
                StopAllCoroutines();
				sprayEffect.Stop();
                if (ac1 != null) ac1.Stop();
                sprayActive = false;
				transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			}
		}

		void HandleWasAccepted(Container con)
        {
			if (con.tagName == TagName.CharHandL)
			{
				transform.localScale = new Vector3(-1f, 1f, 1f);
			}
		}

		void HandleWasRemoved(Container con)
        {
			transform.localScale = new Vector3(1f, 1f, 1f);
		}

		/// <summary>
		/// Every 0.1 s, this lowers the first ParticleScaler under the container's parent by 0.03.
		/// Once the value is at or below zero, it resets the value to 1.5 and deactivates the
		/// parent. Starting from 1.5, that takes about 50 steps, roughly five seconds. Without a
		/// ParticleScaler, the chain just keeps waiting.
		/// </summary>
		IEnumerator ScaleFire(Container con)
		{
			if (con.transform.parent.GetComponentInChildren<ParticleScaler>())
			{
				if (con.transform.parent.GetComponentInChildren<ParticleScaler>().particleScale > 0f)
					con.transform.parent.GetComponentInChildren<ParticleScaler>().particleScale -= 0.03f;
				else
				{
					con.transform.parent.GetComponentInChildren<ParticleScaler>().particleScale = 1.5f;
					con.transform.parent.gameObject.SetActive(false);
                    yield break;
				}
			}
            
			yield return new WaitForSeconds(0.1f);

			// The coroutine restarts itself rather than looping; StopAllCoroutines is what ends
			// the chain.
			StartCoroutine(ScaleFire(con));
		}
	}
}
