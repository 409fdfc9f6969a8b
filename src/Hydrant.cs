/*
 * Animates a hydrant's caps open, sprays particles with a looping sound for five seconds, then
 * closes again. A click toggles isOn and starts the matching coroutine. Every toggle first stops
 * any running coroutine, so an opening and a closing never turn the caps at the same time. The
 * sound plays muted from Start and is only unmuted while the water runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class Hydrant : MonoBehaviour
    {

        public Transform mainCap;
        public Transform leftCap;
        public Transform rightCap;

        public List<ParticleSystem> particles;

        PickController pc;
        float angle = 0.0f;

        bool isOn = false;

        public AudioClip sound1;
        private AudioController ac1;

        private void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;

            if (sound1)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1.0f, true, transform, true);
            }

            if (ac1 != null) ac1.Play();
            if (ac1 != null) ac1.Mute = true;
        }

        void HandleMouseDown()
        {
            if (!isOn)
            {
                isOn = !isOn;
                StopAllCoroutines();
                StartCoroutine(OpenCaps());
            }
            else
            {
                isOn = !isOn;
                StopAllCoroutines();
                StartCoroutine(CloseCaps());
            }
        }

        /// <summary>
        /// Turns the caps from where they are to -90 degrees over 0.5 s; the right cap turns the
        /// opposite way.
        /// </summary>
        IEnumerator OpenCaps()
        {
            float endTime = Time.time + 0.5f;
            // Unity reports eulerAngles.z as 0 to 360, so a closed cap gives 0, and LerpAngle
            // takes the short way to -90.
            float minAngle = mainCap.eulerAngles.z;
            float maxAngle = -90.0f;

            while (Time.time <= endTime)
            {
                // The time term runs from 0 at the start to 1 after 0.5 s; a quarter second in
                // gives 1 - 0.25 * 2 = 0.5, so the caps are halfway.
                angle = Mathf.LerpAngle(minAngle, maxAngle, 1.0f - (endTime - Time.time) * 2);

                mainCap.eulerAngles = new Vector3(0, 0, angle);
                leftCap.eulerAngles = new Vector3(0, 0, angle);
                rightCap.eulerAngles = new Vector3(0, 0, -angle);

                yield return null;
            }

            foreach (ParticleSystem ps in particles)
            {
                ps.Play();
            }

            if (ac1 != null) ac1.Mute = false;

            // After five seconds of spraying it closes on its own and marks itself off, so the
            // next click opens it again.
            yield return new WaitForSeconds(5.0f);
            isOn = false;
            StartCoroutine(CloseCaps());
        }

        IEnumerator CloseCaps()
        {
            foreach (ParticleSystem ps in particles)
            {
                // Pause and then Clear removes the particles already in the air at once, instead
                // of letting them fall.
                ps.Pause();
                ps.Clear();
            }

            if (ac1 != null) ac1.Mute = true;

            float endTime = Time.time + 0.5f;
            // Starts from the current angle, so closing during an opening carries on smoothly from
            // that point.
            float minAngle = mainCap.eulerAngles.z;
            float maxAngle = 0f;

            while (Time.time <= endTime)
            {
                angle = Mathf.LerpAngle(minAngle, maxAngle, 1.0f - (endTime - Time.time) * 2);

                mainCap.eulerAngles = new Vector3(0, 0, angle);
                leftCap.eulerAngles = new Vector3(0, 0, angle);
                rightCap.eulerAngles = new Vector3(0, 0, -angle);

                yield return null;
            }
            // The last frame of the loop may stop short of the end, so the caps are set to exactly
            // zero here.
            mainCap.eulerAngles = new Vector3(0, 0, 0);
            leftCap.eulerAngles = new Vector3(0, 0, 0);
            rightCap.eulerAngles = new Vector3(0, 0, 0);
        }

    }

}
