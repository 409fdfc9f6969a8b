/*
 * Toggles the microwave door on each tap. Opening turns the power indicator off, calls
 * MicrowavePower.StopMicrowaveSound and plays the first animation. Closing resets the door sprite
 * to doorIntensity[3] and plays the second animation.
 */
using UnityEngine;

namespace Zalmera { 
	public class MicrowaveDoor : MonoBehaviour {
		public MicrowavePower power;
		public bool isOpen;
		public Animator Anim;
		public string AnimatinName1;
		public string AnimatinName2;
		public AudioClip sound1;
		public AudioClip sound2;

		private PickController pc;
		private AudioController ac1, ac2;

		void Start(){
			pc = GetComponent<PickController> ();
			// If no Animator is assigned, one on the same object is used.
			if (Anim == null) {
				Anim = GetComponent<Animator> ();
			}
			pc.OnMouseDown += HandleMouseDown;
			if(sound1 && sound2){
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform);
				ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1f, false, transform);
			}
		}

		/// <summary>
		/// Public because MicrowavePower calls it to toggle the door when cooking stops.
		/// </summary>
		public void HandleMouseDown(){
			if(!isOpen){
				isOpen = true;
				power.indicatorOn.enabled = false;
				power.StopMicrowaveSound();
				Anim.Play (AnimatinName1);
				ac1.Play();
			} else {
				isOpen = false;
				// Index 3 is the same sprite MicrowavePower sets on every stop path.
				power.microwaveDoor.sprite = power.doorIntensity[3];
				Anim.Play (AnimatinName2);
				ac2.Play ();
			}
		}
	}
}
