/*
 * Toggles an animated clock on each click. Turning it on starts three self-rescheduling Invoke
 * loops that step the second, minute and hour hands back 2 degrees every 0.1, 3 and 6 seconds, and
 * the second loop also blinks the lights. Turning it off stops the looping sound, cancels every
 * pending Invoke and hides the lights.
 */
using UnityEngine;

namespace Zalmera{
	public class ClockFiretruck : MonoBehaviour {

		public Transform secondHand;
		public Transform minuteHand;
		public Transform hourHand;
		public Transform lights;
		public AudioClip loop;

		PickController pc;
		bool isOn;
		AudioController ac;
		void Start () {
			pc = GetComponent<PickController> ();
			pc.OnMouseDown += HandleMouseDown;
			if(loop!=null)
				ac = SoundManager.Instance.Init (SoundManager.SoundType.Effect, loop?loop.name:"no sound", 1, true,transform,true);
			else
				ac = null;
		}

		void HandleMouseDown(){
			if (!isOn) {
				isOn = !isOn;
				SecondAnimation ();
				MinuteAnimation ();
				HourAnimation ();
				if (ac != null) ac.Play ();
			} else {
				if (ac != null) ac.Stop ();
				isOn = !isOn;
				CancelInvoke ();
				lights.gameObject.SetActive (false);
			}
		}

		void SecondAnimation(){
			// Subtracting 2 degrees on z turns the hand clockwise; at 2 degrees per 0.1 s, that is
			// one full turn every 18 s.
			secondHand.localEulerAngles = new Vector3 (0, 0, secondHand.localEulerAngles.z - 2);
			lights.gameObject.SetActive (!lights.gameObject.activeSelf);
			Invoke ("SecondAnimation", .1f);
		}

		void MinuteAnimation(){
			minuteHand.localEulerAngles = new Vector3 (0, 0, minuteHand.localEulerAngles.z - 2);
			Invoke ("MinuteAnimation", 3f);
		}

		void HourAnimation(){
			hourHand.localEulerAngles = new Vector3 (0, 0, hourHand.localEulerAngles.z - 2);
			Invoke ("HourAnimation", 6f);
		}
	}
}
