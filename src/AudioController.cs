/*
 * Wraps one AudioSource that Awake adds to this GameObject; clip, mute, volume and loop pass
 * straight through to it, while Reuse, Delay and MakeIt3D are flags that SoundManager sets. Play
 * and FadeTo first set the source up as fully 3D with linear rolloff or as flat 2D, depending on
 * MakeIt3D. Play then starts at once or after Delay seconds. FadeTo ramps the volume over frames
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
	public class AudioController : MonoBehaviour {

		private float from;
		private bool _reuse;
		private float _delay;
		private bool _makeIt3D;
		
		public AudioSource Audio;

       
        public AudioClip SoundClip
		{
			get
			{
				return Audio.clip;
			}

			set
			{
				Audio.clip = value;
			}
		}

		public bool Mute {
			get
			{
				return Audio.mute;
			}

			set
			{
				Audio.mute = value;
			}
		}

		public float Volume
		{
			get
			{
				return Audio.volume;
			}

			set
			{
				Audio.volume = value;
			}
		}

		public bool Loop {
			get
			{
				return Audio.loop;
			}

			set
			{
				Audio.loop = value;
			}
		}

		public bool IsPlaying {
			get
			{
				return Audio.isPlaying;
			}
		}

		public bool Reuse {
			get
			{
				return _reuse;
			}

			set
			{
				_reuse = value;
			}
		}

		public float Delay {
			get
			{
				return _delay;
			}

			set
			{
				_delay = value;
			}
		}

		public bool MakeIt3D {
			get
			{
				return _makeIt3D;
			}

			set
			{
				_makeIt3D = value;
			}
		}

		void Awake()
		{
			AudioSource newSource;
			// AddComponent runs Awake at once, so Audio is ready as soon as SoundManager adds this
			// component. playOnAwake is off, so nothing sounds until Play or FadeTo.
			newSource = this.gameObject.AddComponent<AudioSource> ();
			newSource.playOnAwake = false;

			Audio = GetComponent<AudioSource> ();
		}

		public void Play()
		{
			//set UI for 3d sound
			Audio.dopplerLevel = 0;
			
			if(_makeIt3D)
			{
				Audio.spatialBlend = 1;
				Audio.rolloffMode = AudioRolloffMode.Linear;
				Audio.maxDistance = 30;
				// Only z is taken from the main camera, so 3D distance depends on x and y alone.
				// This needs a camera tagged MainCamera.
				transform.position = new Vector3(transform.position.x,transform.position.y,Camera.main.transform.position.z);
			}
			else
			{
				Audio.spatialBlend = 0;
				Audio.rolloffMode = AudioRolloffMode.Logarithmic;
				Audio.maxDistance = 1;
			}
			if(_delay > 0)
			{
				StartCoroutine(YPlay());
			}
			else 
			{
				Audio.Play();
			}
		}

		public void Stop()
		{
			Audio.Stop();
		}

		public void FadeTo (float from, float to)
		{
			//set UI for 3d sound
			if(_makeIt3D)
			{
				Audio.spatialBlend = 1;
				Audio.rolloffMode = AudioRolloffMode.Linear;
				Audio.maxDistance = 30;
				Audio.dopplerLevel = 0;
			}
			else
			{
				Audio.spatialBlend = 0;
				Audio.rolloffMode = AudioRolloffMode.Logarithmic;
				Audio.maxDistance = 1;
				Audio.dopplerLevel = 1;
			}
			StartCoroutine(YFade(from, to));
		}

		IEnumerator YFade(float from, float to)
		{
			var counter = 0.0f;
			Audio.volume = from;

			if(!Audio.isPlaying)
			{
				Audio.Play();
			}
			// counter grows by 0.05 each frame, so the ramp lasts about 20 frames whatever the
			// frame rate. For example, 0 to 1 gives 0.05, 0.10 and so on. Lerp clamps t, so the
			// last step lands on to.
			while (counter < 1)
			{
				counter += .05f;

				Audio.volume = Mathf.Lerp(from, to, counter);
				yield return null;
			}
			yield return null;
		}

		IEnumerator YPlay()
		{
			
			yield return new WaitForSeconds(_delay);
			Audio.Play();
			// Clearing the delay makes the next Play start at once unless Delay is set again.
			_delay = 0;
		}

	}  	

}
