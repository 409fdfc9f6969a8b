/*
 * Toggles the side jets on click: swaps the sprite, plays or stops every child particle system,
 * and starts or stops the shared shower sound only when neither tap runs, so the sound lasts while
 * any water source is on. HandleMouseDown is public so ShowerContainerReceived can switch the jets
 * off.
 */
using UnityEngine;

namespace Zalmera{
	public class ShowerMassageTap : MonoBehaviour {
		public Sprite jetsOn;
		public bool isOn;
		public PlayOneSoundShower showerSound;
		public ShowerTap hotShower;
		public ShowerTap coldShower;
		private PickController pc;
		private SpriteRenderer sr;
		private Sprite defaultsp;
		void Start () {
			pc = GetComponent<PickController> ();
			// Captured so the off state can restore it.
			defaultsp = pc.MainSprite.sprite;
			pc.OnMouseDown += HandleMouseDown;
		}

		public void HandleMouseDown(){
			if (!isOn) {
				pc.MainSprite.sprite = jetsOn;
				isOn = !isOn;
				if (!hotShower.isOn && !coldShower.isOn && !showerSound.soundPlaying) {
					showerSound.StartShowerSound ();
				}
				foreach (ParticleSystem ps in pc.GetComponentsInChildren<ParticleSystem>()) {
					ps.Play ();
				}
			} else {
				pc.MainSprite.sprite = defaultsp;
				isOn = !isOn;
				foreach (ParticleSystem ps in pc.GetComponentsInChildren<ParticleSystem>()) {
					ps.Stop ();
				}
				if (!hotShower.isOn && !coldShower.isOn && showerSound.soundPlaying) {
					showerSound.StopShowerSound ();
				}
			}
		}
	}
}
