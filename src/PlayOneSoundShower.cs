/*
 * Starts one looping shower sound at Start but keeps it muted. StartShowerSound and
 * StopShowerSound then only flip the mute and record the state in soundPlaying.
 */
using UnityEngine;

namespace Zalmera
{
	public class PlayOneSoundShower : MonoBehaviour
	{
		public AudioClip loop;

		public bool soundPlaying;

		AudioController ac;

		void Start ()
		{
			if(loop != null)
			{
				ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, loop ? loop.name : "no sound", 1f, true, transform, true);
				ac.Play();
				ac.Mute = true;
			}
			else
			{
				ac = null;
			}
		}

		public void StartShowerSound()
		{
			soundPlaying = true;
			// ac is only created when loop is assigned, so both methods assume a clip was set.
			ac.Mute = false;
		}

		public void StopShowerSound()
		{
			soundPlaying = false;
			ac.Mute = true;
		}
	}
}
