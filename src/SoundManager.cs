/*
 * Keeps three pools of AudioController objects, for music, voices and effects, and serves clips by
 * name from three inspector-filled arrays. Init and Play look up the clip, take an idle reusable
 * controller from the matching pool or create a new one, then parent it and copy the settings onto
 * it. Play also starts the controller unless a fade is asked for. Mute is stored here and pushed
 * to every pooled controller, and to each new one as it is set up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class SoundManager : MonoBehaviour {

		/// <summary>
		/// Each Awake overwrites this, so the most recent SoundManager to wake is the one callers
		/// reach.
		/// </summary>
		public static SoundManager Instance;
		public enum SoundType
		{
			Music,
			Effect,
			Voice
		}

		public AudioClip[] audioVoices;
		public AudioClip[] audioEffs;
		public AudioClip[] audioMusic;
		AudioController target;

		private List<AudioController> backgrounds = new List<AudioController>();
		private List<AudioController> voices = new List<AudioController>();
		private List<AudioController> effects = new List<AudioController>();

		bool _isMute;

		public bool Mute
		{
			get
			{
				return _isMute;
			}

			set
			{
				_isMute = value;

				if(value)
				{
					StopAll();
				}
				else
				{
					PlayAll();
				}
			}
		}

		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// A controller is reused only if it still exists, is not playing and has Reuse set; its
		/// loop flag is cleared before it is returned. Otherwise a new GameObject is created and
		/// its controller is added to the pool. Nothing here removes entries, so pools only grow.
		/// </summary>
		AudioController GetSoundObj(List<AudioController> list)
		{
			
			foreach(AudioController v in list)
			{
				
				
				if (v!=null && v.IsPlaying == false && v.Reuse == true)
				{
					v.Loop = false;
					return v;
				}
			}
			
			var go = new GameObject();
			list.Add(go.AddComponent<AudioController>());
			return go.GetComponent<AudioController>();
			
		}
		public AudioController Init(SoundType clipType,string clipName, float volume=1,bool loop=false, Transform parentObj = null, bool makeIt3D=false)
		{
			// Empty and single-space names are logged and return null, so callers must check for
			// null.
			if(clipName == string.Empty || clipName == " "){
		
				print("No sound name!");
				return null;
			}

			if(parentObj==null){
				parentObj = transform;
			}
		
			AudioClip ac = new AudioClip();

			switch(clipType)
			{
			case SoundType.Voice:
				// Every clip is compared, so with duplicate names the last match in the array
				// wins.
				foreach(AudioClip clip in audioVoices)
				{
					if(clip.name==clipName){
						ac = clip;
					}
				}
				target = GetSoundObj(voices);
				target.name = "v_" + clipName;
				break;
			case SoundType.Music:
				foreach(AudioClip clip in audioMusic)
				{
					if(clip.name==clipName){
						ac = clip;
					}
				}
				target = GetSoundObj(backgrounds);
				target.name = "bg_" + clipName;
				break;
				
			case SoundType.Effect:
				foreach(AudioClip clip in audioEffs)
				{
					if(clip.name==clipName){
						ac = clip;
					}
				}

				target = GetSoundObj(effects);
				target.name= "eff_" + clipName;
				break;
			}
			target.transform.SetParent(parentObj);
			target.transform.localPosition = Vector3.zero;
			target.Mute = _isMute;
			target.Volume = volume;
			target.SoundClip = ac;
			target.Loop = loop;
			// With Reuse off, GetSoundObj never hands this controller out again. Init does not
			// start playback; the caller does.
			target.Reuse = false;
			target.MakeIt3D = makeIt3D;
			return target;
		}

        public AudioController Play(SoundType clipType, string clipName, float volume = 1, bool fade = false, bool loop = false, bool reuse = true, float delay = 0, Transform parentObj = null, bool makeIt3D = false)
        {
            if (clipName == string.Empty || clipName == " ")
            {

                print("No sound name!");
                return null;
            }

            if (parentObj == null)
            {
                parentObj = transform;
            }

            AudioClip ac = new AudioClip();

            switch (clipType)
            {
                case SoundType.Voice:
                    foreach (AudioClip clip in audioVoices)
                    {
                        if (clip.name == clipName)
                        {
                            ac = clip;
                        }
                    }
                    target = GetSoundObj(voices);
                    target.name = "v_" + clipName;
                    break;
                case SoundType.Music:
                    foreach (AudioClip clip in audioMusic)
                    {
                        if (clip.name == clipName)
                        {
                            ac = clip;
                        }
                    }
                    target = GetSoundObj(backgrounds);
                    target.name = "bg_" + clipName;
                    break;

                case SoundType.Effect:
                    foreach (AudioClip clip in audioEffs)
                    {
                        if (clip.name == clipName)
                        {
                            ac = clip;
                        }
                    }

                    target = GetSoundObj(effects);
                    target.name = "eff_" + clipName;
					break;
				// Reached only for a value outside the three enum members. target then still holds
				// the controller from the previous call.
				default:
					print ("No sound with that name");
					break;
			}

            target.transform.SetParent(parentObj);
            target.transform.localPosition = Vector3.zero;
            target.SoundClip = ac;
            target.Loop = loop;
            target.Reuse = reuse;
            target.Mute = _isMute;
            target.Delay = delay;
            target.MakeIt3D = makeIt3D;

            // With fade set, the controller is returned silent and not started. FadeTo on it sets
            // its own start volume and starts playback.
            if (!fade)
            {
                target.Volume = volume;
                target.Play();
            }
            else
            {
                target.Volume = 0;
            }
                                        
            return target;
        }

		//switch sound of already created audiocontroller.
		public void Replace(AudioController ac,SoundType clipType, string clipName)
		{
			if(clipName == string.Empty || clipName == " "){
			
				print("No sound name!");
				return;
			}
			
	
			// Only the clip is swapped on the given controller. If no name matches, the clip is
			// left unchanged.
			switch(clipType)
			{
			case SoundType.Voice:
				foreach(AudioClip clip in audioVoices)
				{
					if(clip.name==clipName){
						ac.SoundClip = clip;
					}
				}
				break;
			case SoundType.Music:
				foreach(AudioClip clip in audioMusic)
				{
					if(clip.name==clipName){
						ac.SoundClip = clip;
					}
				}
				break;
				
			case SoundType.Effect:
				foreach(AudioClip clip in audioEffs)
				{
					if(clip.name==clipName){
						ac.SoundClip = clip;
					}
				}

				break;
			default:
				print ("No sound with that name");
				break;
			}
		}

		/// <summary>
		/// These loops only mute the pooled controllers and leave playback running, so PlayAll can
		/// unmute them where they are.
		/// </summary>
		public void StopAll()
		{
			foreach(AudioController ac in backgrounds)
			{
				ac.Mute = true;
			}
			foreach(AudioController ac in voices)
			{
				ac.Mute = true;
			}
			foreach(AudioController ac in effects)
			{
				ac.Mute = true;
			}
		}

		public void PlayAll()
		{
			foreach(AudioController ac in backgrounds)
			{
				ac.Mute = false;
			}
			foreach(AudioController ac in voices)
			{
				ac.Mute = false;
			}
			foreach(AudioController ac in effects)
			{
				ac.Mute = false;
			}
		}


		      
    }

   
}
