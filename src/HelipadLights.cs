/*
 * Toggles helipad lights on click. Successive switch-ons alternate between two blink modes: a
 * coroutine that flips each child sprite in turn with 0.1 s gaps, and an Invoke loop that flips
 * all sprites at once every 0.5 s. Switching off stops both modes and turns every light sprite
 * off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class HelipadLights : MonoBehaviour
    {
        public Transform helipadLights;

        private PickController pc;

        private bool invokeBlink;
        private bool isOff = true;

        // Use this for initialization
        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;
        }

        void HandleMouseDown()
        {
            if (isOff)
            {
                isOff = !isOff;
                // invokeBlink records which mode was used last, so each switch-on picks the other:
                // coroutine, then Invoke, then coroutine again.
                if (!invokeBlink)
                {
                    StartCoroutine("Blinking");
                    invokeBlink = true;
                }
                else
                {
                    // The method is looked up by its string name, so renaming Blinkings breaks
                    // this without a compile error.
                    Invoke("Blinkings", 0.2f);
                    invokeBlink = false;
                }
            }
            else
            {
                isOff = !isOff;
                StopAllCoroutines();
                CancelInvoke();
                Reset();
            }

        }

        IEnumerator Blinking()
        {
            yield return new WaitForSeconds(0.1f);

            foreach (SpriteRenderer sr in helipadLights.GetComponentsInChildren<SpriteRenderer>())
            {
                sr.enabled = !sr.enabled;
                yield return new WaitForSeconds(0.1f);
            }

            // Restarting by name keeps every link of the chain stoppable by StopAllCoroutines.
            StartCoroutine("Blinking");
        }

        void Blinkings()
        {
            foreach (SpriteRenderer sr in helipadLights.GetComponentsInChildren<SpriteRenderer>())
            {
                sr.enabled = !sr.enabled;
            }
            Invoke("Blinkings", 0.5f);
        }

        void Reset()
        {
            foreach (SpriteRenderer sr in helipadLights.GetComponentsInChildren<SpriteRenderer>())
            {
                sr.enabled = false;
            }
        }
    }
}
