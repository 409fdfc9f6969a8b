/*
 * Records a clip from the default microphone on click, then plays it back after the recording
 * window; a second click during recording ends the microphone and stops playback.
 */
using UnityEngine;

namespace Zalmera{
	public class Mic : MonoBehaviour
	{
		public AudioSource RecordedVoice;
		private PickController pc;
		private bool isOn;
		
		private void Start ()
		{
			pc = GetComponent<PickController>();
			pc.OnMouseDown += HandleOnMouseDown;
		}

		private void HandleOnMouseDown ()
		{
			if (!isOn)
			{
				isOn = true;
				RecordedVoice.clip = Microphone.Start(null, false, 3, 44100);
				// Waiting 3.1 s, just past the three-second clip length, lets recording finish
				// before playback.
				Invoke("PlayMic",3.1f);
			}
			else
			{
				CancelInvoke("PlayMic");
				Off();
				RecordedVoice.Stop();
			}
		}
		private void PlayMic()
		{
			Off();
			RecordedVoice.Play();
		}
		private void Off()
		{
			isOn = false;
			Microphone.End(null);
		}
	}
}
