/*
 * Sprays a mirror cleaner. Dragging over a BathroomMirror container plays the particles and sound,
 * then swings the lever from 0 to -50 degrees over half a second and back over another half.
 * firstCall blocks new sprays until the return swing ends, so hovering nonstop sprays about once
 * per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class SprayForMirror : MonoBehaviour
    {
        public Transform sprayLever;
        public ParticleSystem ps;
        public AudioClip sound;
        private PickController pc;
        private float angle;
        private AudioController ac;
        private bool firstCall = true;

        // Use this for initialization
        private void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDragCollHit += HandleDragCollHit;

            if (sound)
            {
                // The audio controller exists only when a clip is assigned; otherwise the spray is
                // silent.
                ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, 
                    sound ? sound.name : "no sound", 
                    1f,
                    false, transform, true
                    );
            }        
        }

        private void HandleDragCollHit(Container cont)
        {
            if (cont.tagName == TagName.BathroomMirror && firstCall)
            {
                firstCall = false;
                ps.Play();
                StartCoroutine(LeverAnimationSpray());
            }
        }

        private IEnumerator LeverAnimationSpray()
        {
            float minAngle = 0f;
            float maxAngle = -50f;
            float endTime = Time.time + 0.5f;
            if (ac != null)
            {
                ac.Play();
            }
            while (Time.time <= endTime)
            {
                // The factor 2 maps the 0.5 s window onto 0..1. With 0.1 s left t is 0.8, which
                // gives -40 degrees. LerpAngle clamps t, so a frame past endTime stays at the end
                // angle.
                angle = Mathf.LerpAngle(minAngle, maxAngle, 1f - (endTime - Time.time) * 2f);
                // Sets the world rotation, not the local one.
                sprayLever.eulerAngles = new Vector3(0, 0, angle);
                yield return null;
            }

            StartCoroutine(LeverAnimationBack());
        }

        private IEnumerator LeverAnimationBack()
        {
            float minAngle = -50f;
            float maxAngle = 0f;
            float endTime = Time.time + 0.5f;

            while (Time.time <= endTime)
            {
                angle = Mathf.LerpAngle(minAngle, maxAngle, 1f - (endTime - Time.time) * 2f);
                sprayLever.eulerAngles = new Vector3(0, 0, angle);
                yield return null;
            }

            // The lever is back, so the next mirror hit may spray again.
            firstCall = true;
        }
    }
}
