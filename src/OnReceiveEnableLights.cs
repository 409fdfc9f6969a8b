/*
 * Blinks a list of flasher sprites while the container holds an object. Receiving an object starts
 * a self-repeating coroutine that turns the flashers on and off every 0.5 s. Removing the object,
 * or clicking a received character, stops every coroutine and hides the flashers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class OnReceiveEnableLights : MonoBehaviour
    {
        public List<SpriteRenderer> flashers;

        Container con;
        PickController currentChar;

        void Start()
        {
            con = GetComponent<Container>();
            con.OnReceivedObject += HandleReceivedObject;
            con.OnRemovedObject += HandleRemovedObject;
        }

        void HandleReceivedObject(PickController pc)
        {
            // Only an object with a CharController gets a click listener; other objects blink
            // until they are removed.
            if (pc.GetComponent<CharController>())
            {
                currentChar = pc;
                currentChar.OnMouseDown += CharHandleMouseDown;
            }

            StartCoroutine(ToggleLights(true));
        }

        void HandleRemovedObject(PickController pc)
        {
            StopAllCoroutines();
            if (currentChar != null)
            {
                currentChar.OnMouseDown -= CharHandleMouseDown;
            }
            currentChar = null;

            foreach (SpriteRenderer sr in flashers)
            {
                sr.enabled = false;
            }
        }

        /// <summary>
        /// Each call waits 0.5 s, sets the flashers, then starts the next call with the opposite
        /// value, so it only ends through StopAllCoroutines.
        /// </summary>
        IEnumerator ToggleLights(bool enable)
        {
            yield return new WaitForSeconds(0.5f);

            foreach (SpriteRenderer sr in flashers)
            {
                sr.enabled = enable;
            }

            enable = !enable;
            StartCoroutine(ToggleLights(enable));
        }

        void CharHandleMouseDown()
        {
            StopAllCoroutines();

            foreach (SpriteRenderer sr in flashers)
            {
                sr.enabled = false;
            }

            // Unsubscribes after the first click, so only that click on this character stops the
            // lights.
            currentChar.OnMouseDown -= CharHandleMouseDown;
            currentChar = null;
        }
    }

}
