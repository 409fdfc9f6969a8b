/*
 * Fades a bell sound in and out on request and plays a second clip when it stops. Start begins the
 * first clip silently by muting it, so StartSound only has to unmute it and raise the volume from
 * zero. StopSound plays the second clip and lowers the first clip back to silence. Both public
 * calls stop any running fade first, so the two fades never change audioVolume at the same time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Zalmera
{
    public class AlarmBellSound : MonoBehaviour
    {
        public AudioClip sound1;
        public AudioClip sound2;

        AudioController ac1;
        AudioController ac2;

        float audioVolume;        

        void Start()
        {
            // Both clips must be set before either controller is created; ac1 is made with the
            // fourth Init argument true, ac2 with false.
            if (sound1 && sound2)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1.0f, true, transform, true);
                ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1.0f, false, transform, true);
                ac1.Play();
                ac1.Mute = true;
            }            
        }

        public void StartSound()
        {
            StopAllCoroutines();
            StartCoroutine(startAssend());
        }

        public void StopSound()
        {
            StopAllCoroutines();
            StartCoroutine(startFadeOut());
        }

        /// <summary>
        /// Raises the volume by 0.1 every 0.1 s, reaching full in about ten steps, or roughly one
        /// second.
        /// </summary>
        IEnumerator startAssend()
        {
            audioVolume = 0.0f;
            ac1.Audio.volume = audioVolume;
            ac1.Mute = false;

            while (audioVolume < 1.0f)
            {
                audioVolume += 0.1f;
                ac1.Audio.volume = audioVolume;
                yield return new WaitForSeconds(0.1f);
            }
        }

        IEnumerator startFadeOut()
        {
            audioVolume = 1.0f;
            ac1.Audio.volume = audioVolume;
            ac2.Play();

            // Stops once the volume is at or below 0.1, about nine steps from 1.0, and then mutes
            // the clip instead of lowering it to zero.
            while (audioVolume > 0.1f)
            {
                audioVolume -= 0.1f;
                ac1.Audio.volume = audioVolume;
                yield return new WaitForSeconds(0.1f);
            }

            ac1.Mute = true;
        }
    }
}
