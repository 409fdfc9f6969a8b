/*
 * Turns a shower tap on or off. Each toggle flips isOn, rotates the handle over one second to 180
 * or 0 degrees and plays or stops the water. The shared sound starts or stops only when the other
 * tap and the jets are off. The handle collider is disabled for the whole animation, which blocks
 * clicks that would start a second coroutine mid-turn.
 */
using UnityEngine;
using System.Collections;

namespace Zalmera{
	public class ShowerTap : MonoBehaviour {

		public bool isOn;
		public ParticleSystem waterParticle;
		public Transform rotateThis;
		public ShowerTap otherTap;
		public PlayOneSoundShower sound;
		public ShowerMassageTap massageTap;
		private PickController pc;

		void Start(){
			pc = GetComponent<PickController> ();
			pc.OnMouseUp += HandleOnMouseUp;
		}

		public void HandleOnMouseUp(){
			isOn = !isOn;
			StartCoroutine (ChangeState(isOn));
		}

		public void CallChangeState(bool active){
			// isOn flips regardless of active, so the animation direction follows the argument,
			// not the new isOn.
			isOn = !isOn;
			StartCoroutine (ChangeState(active));
		}

		private IEnumerator ChangeState(bool active){
			pc.GetComponent<BoxCollider2D> ().enabled = false;
			if (active) {
				if (!otherTap.isOn && !massageTap.isOn && !sound.soundPlaying) {
					sound.StartShowerSound ();
				}
				Vector3 start = new Vector3(0f, 0f, rotateThis.localEulerAngles.z);
				Vector3 endPos = new Vector3(0f, 0f, (180f));
				float endTime = Time.time + 1f;
				waterParticle.Play();
				while (endTime > Time.time) {
					// t is one minus the time left: with 0.25 s left t is 0.75, three quarters of
					// the turn.
					rotateThis.localEulerAngles = Vector3.Lerp( start , endPos , 1f - (endTime - Time.time) );
					yield return null;
				}
				// Sets the exact end angle, because the last loop frame stops short of it.
				rotateThis.localEulerAngles = endPos;
				// Clears bubbles found under the tap's grandparent once the water is fully on.
				if(transform.parent.parent.GetComponentInChildren<BubbleEmiting>()!=null)
					transform.parent.parent.GetComponentInChildren<BubbleEmiting> ().ClearOnWater ();
			} else {
				Vector3 start = new Vector3(0f, 0f, rotateThis.localEulerAngles.z);
				Vector3 endPos = new Vector3(0f, 0f, (0f));
				float endTime = Time.time + 1f;
				waterParticle.Stop();
				if (!otherTap.isOn && !massageTap.isOn && sound.soundPlaying) {
					sound.StopShowerSound ();
				}
				while (endTime > Time.time) {
					rotateThis.localEulerAngles = Vector3.Lerp( start , endPos , 1f - (endTime - Time.time) );
					yield return null;
				}
				rotateThis.localEulerAngles = endPos;
			}
			pc.GetComponent<BoxCollider2D> ().enabled = true;
		}
	}
}
