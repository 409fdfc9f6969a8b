/*
 * While shampoo is dragged over a character's hat Container, the bottle tilts to 145 degrees and a
 * bubble effect spawns at the hair, at most once per character. The hat slot must accept objects
 * and be empty, and the hair sprite must be enabled. Dragging off the hat or releasing the bottle
 * resets the tilt to zero.
 */
using UnityEngine;

namespace Zalmera
{
	public class Shampoo : MonoBehaviour
	{
		public GameObject prefabParticleEffect;
		PickController pc;

		SpriteRenderer sr;
		GameObject bubbles;
		Transform oldParticleEffect;
		
		public AudioClip sound1;
		AudioController ac;

		void Start ()
		{
			pc = GetComponent<PickController> ();
			pc.OnMouseUp += HandleMouseUp;
			pc.OnMouseDragCollHit += HandleMouseDragColHit;
			pc.OnMouseDragNoCollHit += HandleMouseDragNoCollHit;
			sr = GetComponentInChildren<SpriteRenderer> ();

			if(sound1)
				ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform, true);
		}

		void HandleMouseUp ()
		{
			transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
		}

		void HandleMouseDragColHit (Container con)
		{
			if (con.tagName == TagName.CharHat && con.DoNotAcceptAnything == false 
			    && con.GetComponentInParent<CharController>() != null && con.GetComponentInParent<CharController>().Hat.container.IsEmpty 
			    && con.GetComponentInParent<CharController>().Hair.container.GetComponentInChildren<SpriteRenderer>().enabled == true)
			{
				transform.localEulerAngles = new Vector3 (0f, 0f, 145f);

				// An existing BubbleEmiting anywhere under the character prevents both a second
				// effect and a repeated sound. The tilt still applies.
				if(con.GetComponentInParent<CharController>().GetComponentInChildren<BubbleEmiting>() != null)
					return;

				if (ac != null) ac.Play();

				CharController charCh = con.GetComponentInParent<CharController>();
				bubbles = Instantiate (prefabParticleEffect);
				// The effect is first parented to the hair's first child to take the local offset
				// (0, -0.2, 0) from the hair. It is then reparented to the character root, and
				// SetParent keeps its world position by default.
				bubbles.transform.SetParent (charCh.Hair.container.transform.GetChild(0));
				bubbles.transform.localPosition = new Vector3 (0f, -0.2f, 0f);
				bubbles.transform.SetParent (charCh.transform);
			}
		}

		void HandleMouseDragNoCollHit ()
		{
			transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
		}
	}
}
