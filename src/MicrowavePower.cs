/*
 * Switches the microwave on and off on tap. Turning on needs the indicator off and the door
 * closed. It then shows the door sprite for the intensity counter, unmutes a looping hum and
 * starts a timed run. Every stop path restores doorIntensity[3], mutes the hum, re-enables the
 * door collider and toggles the door through MicrowaveDoor.HandleMouseDown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera {
	public class MicrowavePower : MonoBehaviour {
		public SpriteRenderer indicatorOn;
		public MicrowaveDoor door;
        public Container microwaveSocket;
        [Tooltip("The sprite that will be changed conform intesity")]
        public SpriteRenderer microwaveDoor;
		public List<Sprite> doorIntensity;
		public MicrowaveIntensityCounter mic;
		public BoxCollider2D dummyBoxCollider;
		public AudioClip sound1, soundWhenOn;

		PickController pc;
		private AudioController ac1, ac2;

		void Start(){
			pc = GetComponent<PickController> ();
			pc.OnMouseDown += HandleMouseDown;
			if(sound1 && soundWhenOn){
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform);
				// The looping clip starts at once but muted, so switching on and off only flips
				// Mute.
				ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, soundWhenOn ? soundWhenOn.name : "no sound", 1f, true, transform);
				ac2.Play ();
				ac2.Mute = true;
			}
		}

		void HandleMouseDown(){
			if(!indicatorOn.enabled && !door.isOpen){
				// The counter runs 0 to 2, so doorIntensity needs at least four entries, with
				// index 3 used when off.
				microwaveDoor.sprite = doorIntensity[mic.counter];
				indicatorOn.enabled = true;
				if (ac2 != null) ac2.Mute = false;
				HandleMicrowaveStartCook();
			} else {
				// Cancelling pending Invoke calls keeps a timer started earlier from stopping the
				// oven a second time.
				CancelInvoke();
				microwaveDoor.sprite = doorIntensity[3];
				indicatorOn.enabled = false;
				if (ac2 != null) ac2.Mute = true;
				HandleStopMicrowaveCook();
			}
		}

		public void HandleMicrowaveStartCook(){
			// A disabled FoodElement in the socket starts the Bbq animation and a 4.5 s cook. Any
			// other non-empty content only runs for 3 s.
			if(microwaveSocket.GetComponentInChildren<FoodElement>() && !microwaveSocket.GetComponentInChildren<FoodElement>().enabled && indicatorOn.enabled && !door.isOpen){
				// The door's own collider is swapped for the dummy collider while cooking; the
				// stop methods swap them back.
				door.GetComponent<BoxCollider2D>().enabled = false;
				dummyBoxCollider.enabled = true;
				microwaveSocket.GetComponentInChildren<Bbq>().StartAnimation();
				Invoke("HandleStopMicrowaveCook", 4.5f);
			} else if(!microwaveSocket.IsEmpty && indicatorOn.enabled && !door.isOpen){
				Invoke("StopMicrowave", 3.0f);
			}
		}

		public void HandleStopMicrowaveCook(){
			if (ac1 != null) ac1.Play ();
			door.GetComponent<BoxCollider2D>().enabled = true;
			dummyBoxCollider.enabled = false;
			microwaveDoor.sprite = doorIntensity[3];
			indicatorOn.enabled = false;
			if (ac2 != null) ac2.Mute = true;
			// Cooking starts only with the door closed, so this toggle opens it when a timed run
			// ends.
			door.HandleMouseDown();
			if(microwaveSocket.GetComponentInChildren<Bbq>()){
				microwaveSocket.GetComponentInChildren<Bbq>().StopCooking();
			}
		}

		void StopMicrowave(){
			if (ac1 != null) ac1.Play ();
			door.GetComponent<BoxCollider2D>().enabled = true;
			dummyBoxCollider.enabled = false;
			microwaveDoor.sprite = doorIntensity[3];
			indicatorOn.enabled = false;
			if (ac2 != null) ac2.Mute = true;
			door.HandleMouseDown();
		}

		public void StopMicrowaveSound(){
			CancelInvoke();
			if (ac1 != null) ac1.Play ();
			if (ac2 != null) ac2.Mute = true;
		}
	}
}
