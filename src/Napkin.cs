/*
 * Changes the napkin's sprite while it is held and puts it back on release. When dragged over a
 * character mouth whose CakeSmut is on, it marks itself used, plays a sound and turns the smut
 * off. A used napkin keeps its used sprite for good.
 */
using UnityEngine;

namespace Zalmera {
	public class Napkin : MonoBehaviour {
		public Sprite inHand;
		public Sprite used;
		public AudioClip sound1;
		
		SpriteRenderer sr;

		PickController pc;
		Sprite unUsed;
		private AudioController ac;

		void Start() {
			pc = GetComponent<PickController>();
			sr = GetComponent<PickController>().MainSprite;
			// The sprite present at start is kept as the resting sprite restored on release.
			unUsed = sr.sprite;
			pc.OnMouseDown += HandleMouseDown;
			pc.OnMouseUp += HandleMouseUp;
			pc.OnMouseDragCollHit += HandleDragCollHit;
			if(sound1){
				ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform);
			}
		}

		void HandleMouseDown() {
			if (sr.sprite != used) {
				sr.sprite = inHand;
			}
		}

		void HandleMouseUp() {
			if (sr.sprite != used) {
				sr.sprite = unUsed;
			}
		}

		void HandleDragCollHit(Container cont) {
			// The used-sprite check lets one napkin clean only once.
			if (cont.tagName == TagName.CharMouth && cont.transform.parent.GetComponentInChildren<CakeSmut>().IsOn && sr.sprite != used) {
				if (ac != null) ac.Play ();
				sr.sprite = used;
				cont.transform.parent.GetComponentInChildren<CakeSmut>().IsOn = false;
				// Bounds are recalculated so they follow the new sprite.
				pc.CalculateSpriteBound();
			}
		}
	}
}
