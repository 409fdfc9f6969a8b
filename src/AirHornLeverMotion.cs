/*
 * Turns a lever toward the dragged pointer, blinking a sprite and playing a horn while it moves,
 * then fades the horn out after release. PickController's drag, down and up events drive it. A new
 * press cancels a pending fade, and alreadyCalled keeps the sound from restarting until a fade
 * completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Zalmera
{
    public class AirHornLeverMotion : MonoBehaviour
    {

        public Transform leverHandler;
        public SpriteRenderer airHornBlink;
        public AudioClip sound1;

        float lastRotation;
        PickController pc;
        float counter;
        AudioController ac1;
        bool alreadyCalled = false;
        float audioVolume;

        // Use this for initialization
        void Start()
        {

            pc = GetComponent<PickController>();
            pc.OnMouseDrag += OnMouseDrag;
            pc.OnMouseUp += OnMouseUp;
            pc.OnMouseDown += OnMouseDown;

            if (sound1)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, (sound1) ? sound1.name : "no sound", 1, true, transform, true);
            }
        }

        void OnMouseDrag()
        {

            // Atan2 gives the pointer's angle around the lever's pivot in radians. It is converted
            // to degrees, and the handler's world rotation is reset so it stays upright.
            float angle = Mathf.Atan2(InputManager.Instance.GetMousePosition.y - transform.position.y, InputManager.Instance.GetMousePosition.x - transform.position.x);
            float cur = ((180 / Mathf.PI) * angle);
            transform.rotation = Quaternion.Euler(0, 0, cur);
            leverHandler.rotation = Quaternion.Euler(0, 0, 0);
            // The summed absolute change in degrees toggles the blink each time it passes 100:
            // moves of 60 then 70 give 130, which toggles and resets to 0. Crossing the ±180 seam
            // alone adds about 358.
            counter += Mathf.Abs(cur - lastRotation);
            lastRotation = cur;
            if (counter > 100)
            {
                counter = 0;
                turnBlinking();
            }
            if (!alreadyCalled)
            {
                alreadyCalled = true;
                if (ac1 != null) ac1.Play();
            }
        }

        void OnMouseUp()
        {
            airHornBlink.enabled = false;
            StartCoroutine(muteSound());
        }

        void OnMouseDown()
        {
            // Cancels a fade started by an earlier release, so grabbing the lever again keeps the
            // sound running at full volume.
            StopAllCoroutines();
            if (ac1 != null) ac1.Audio.volume = 1f;
        }

        void turnBlinking()
        {
            airHornBlink.enabled = !airHornBlink.enabled;
        }

        IEnumerator muteSound()
        {
            
            yield return new WaitForSeconds(1.5f);
            audioVolume = 1.0f;
            if (ac1 != null) ac1.Audio.volume = audioVolume;
            // After 1.5 s the volume drops from 1.0 by 0.1 every 0.1 s until it is near 0.1, about
            // nine steps. The sound then stops, the volume is reset and the next drag may play it
            // again.
            while (audioVolume > 0.1f)
            {
                audioVolume -= 0.1f;
                if (ac1 != null) ac1.Audio.volume = audioVolume;

                    yield return new WaitForSeconds(0.1f);
                
            }
            if (ac1 != null) ac1.Stop();
            if (ac1 != null) ac1.Audio.volume = 1f;
            alreadyCalled = false;
            yield break;

        }
    }

}
