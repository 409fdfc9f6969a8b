/*
 * Switches the bandage to its on-neck sprite when placed in a neck slot and restores the sprite
 * saved in Start on press, removal or discard, playing an optional one-shot sound on placement.
 */
using UnityEngine;

namespace Zalmera {
	public class NeckBandage : MonoBehaviour {

		PickController pc;
		public Sprite onNeck;
		Sprite mainSprite;
		public AudioClip sound1;
		AudioController ac1;
		// Use this for initialization
		void Start () {
			pc = GetComponent<PickController>();
			mainSprite = pc.MainSprite.sprite;
			pc.OnMouseDown +=HandleMouseDown;
			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnWasRemoved += HandleWasRemoved;
			// Discard reuses the removal handler, so both paths reset sprite and scale.
			pc.OnWasDiscarded += HandleWasRemoved;

			if(sound1){
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1? sound1.name: "no sound",1f, false , transform, true);
			}
		}
		void HandleMouseDown(){
			pc.MainSprite.sprite = mainSprite;
			transform.localScale = Vector3.one;
		}
		void HandleWasAccepted(Container con){
			if(con.tagName == TagName.CharNeck){
				if (ac1 != null) ac1.Play();
				pc.MainSprite.sprite= onNeck;
				transform.localPosition = new Vector3(0,-0.16f,0);
			}
		}

		void HandleWasRemoved(Container con){
			pc.MainSprite.sprite = mainSprite;
			transform.localScale = Vector3.one;
		}
	}
}
