/*
 * Toggles a tap's on and off sprites and its water particles on each tap. Restroom taps mute or
 * unmute their own looping water sound. Other taps share a shower sound with otherTap: it starts
 * when this tap opens while the other is off, and stops when this tap closes while the other is
 * off.
 */
using UnityEngine;

namespace Zalmera {
	public class TapMotion : MonoBehaviour {
		public SpriteRenderer tapOn;
		public SpriteRenderer tapOff;
		public ParticleSystem ps;
		public TapMotion otherTap;

		public PlayOneSoundShower sound;

		public bool tapInRestroom;
		public AudioClip waterSound;

		private PickController pc;
		private AudioController ac;

		void Start() {
			pc = GetComponent<PickController>();
			pc.OnMouseDown += HandleMouseDown;
			if(waterSound){
				// The looping water sound starts muted at Start, so toggling only flips Mute.
				ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, waterSound ? waterSound.name : "no sound", 1f, true, transform);
				ac.Play ();
				ac.Mute = true;
			}
		}

		public void HandleMouseDown(){
			if(tapOn.enabled){
				tapOn.enabled = false;
				tapOff.enabled = true;
				ps.Stop();
				if(!tapInRestroom){
					// The shower sound stops only when the other tap is off too, so one open tap
					// keeps it playing.
					if(!otherTap.tapOn.enabled && sound.soundPlaying){
						sound.StopShowerSound();
					}
				}else{
					ac.Mute = true;
				}
			}else{
				tapOn.enabled = true;
				tapOff.enabled = false;
				ps.Play();
				if(!tapInRestroom){
					if(!otherTap.tapOn.enabled && !sound.soundPlaying){
						sound.StartShowerSound();
					}
				}else{
					ac.Mute = false;
				}
			}
		}
	}
}
