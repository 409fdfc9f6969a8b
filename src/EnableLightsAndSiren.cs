/*
 * Steps through three states on each click: blinking lights, then adding a siren, then fading the
 * siren and turning the lights off. clickCount holds the state, 0, 1 or 2, and returns to 0 after
 * the third click. The lights blink through a chain of coroutines on this component, so
 * StopAllCoroutines is what ends the blinking. The siren plays muted from Start and is only
 * unmuted, which means it is already running when it is heard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class EnableLightsAndSiren : MonoBehaviour
    {
        PickController pc;
        public AudioClip sound1;
        public int clickCount = 0;
        private AudioController ac1;
        private float audioVolume;

        private void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;

            if (sound1)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1.0f, true, transform, true);
            }

            ac1.Play();
            ac1.Mute = true;
        }

        void HandleMouseDown()
        {
            // Sets full volume before each step, so unmuting starts loud even if a fade left the
            // volume lower.
            ac1.Audio.volume = 1.0f;

            if (clickCount == 0)
            {
                clickCount++;
                StartCoroutine(ToggleLights(true));
            }
            else if (clickCount == 1)
            {
                ac1.Mute = false;
                clickCount++;
            }
            else if (clickCount== 2)
            {
                // Stops the blink chain along with any earlier fade before the new fade starts.
                StopAllCoroutines();
                StartCoroutine(fadeSound());
                clickCount = 0;

                foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
                {
                    sr.enabled = false;
                }
            }
        }

        /// <summary>
        /// Each call waits 0.5 s, sets every child sprite on or off, and then starts the next call
        /// with the opposite value, so the blinking goes on until the coroutines are stopped.
        /// </summary>
        IEnumerator ToggleLights(bool enable)
        {
            yield return new WaitForSeconds(0.5f);

            foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
            {
                sr.enabled = enable;
            }

            enable = !enable;
            StartCoroutine(ToggleLights(enable));
        }

        /// <summary>
        /// Starting at 1 makes the HandleMouseDown call take the siren branch right away, so the
        /// lights blink and the siren sounds at once.
        /// </summary>
        public void GoOnMissionWithAlarm()
        {
            clickCount = 1;
            StartCoroutine(ToggleLights(true));
            HandleMouseDown();
        }

        /// <summary>
        /// Starting at 2 makes HandleMouseDown stop everything, including the blink just started,
        /// fade the siren and hide the sprites.
        /// </summary>
        public void GoHomeWithoutSirens()
        {
            clickCount = 2;
            StartCoroutine(ToggleLights(true));
            HandleMouseDown();
        }

        IEnumerator fadeSound()
        {
            audioVolume = 1.0f;
            ac1.Audio.volume = audioVolume;

            while (audioVolume > 0.1f)
            {
                audioVolume -= 0.1f;

                // Pitch follows the volume only while the volume is above 0.8, which is just the
                // first step or so, giving a short drop in pitch at the start.
                if(audioVolume > 0.8f)
                {
                    ac1.Audio.pitch = audioVolume;
                }

                ac1.Audio.volume = audioVolume;
                yield return new WaitForSeconds(0.05f);
            }

            // Pitch and volume are put back after muting so that the next unmute plays normally.
            ac1.Mute = true;
            ac1.Audio.pitch = 1.0f;
            ac1.Audio.volume = 1.0f;
        }
    }

}
