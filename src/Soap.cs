/*
 * Plays a lathering particle effect and a repeating sound while the soap is dragged over a
 * character. Each drag frame casts a zero-length ray at the soap's position against rayCastFilter
 * and takes the first hit that is, or sits under, a CharController. The active flag starts the
 * effect and sound once per contact and stops them when no character is found. PlaySound
 * reschedules itself every second until CancelInvoke. Being accepted into a hand also starts the
 * effect, drawn one order above the hand for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

namespace Zalmera
{
    public class Soap : MonoBehaviour
    {
        private PickController pc;
        /// <summary>
        /// Character found by the last drag frame, or null.
        /// </summary>
        private Transform character;
        private bool active;
        private ParticleSystemRenderer psr;
        public LayerMask rayCastFilter;
        public ParticleSystem soapEffect;
        private SpriteRenderer sr;
        public AudioClip soundToPlay;

        private void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDrag += HandleMouseDrag;
            pc.OnMouseUp += HandleMouseUp;
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnWasDiscarded += HandleWasDiscarded;
            pc.OnMouseDown += HandleMouseDown;
            sr = GetComponentInChildren<SpriteRenderer>();
            psr = GetComponentInChildren<ParticleSystemRenderer>();
        }

        private void OnEnable()
        {
            // Resumes the effect on re-enable if the last drag frame found a character.
            if (character != null)
            {                
                soapEffect.Play();
                active = true;
            }
        }

        private void HandleMouseDrag()
        {
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.down, 0f, rayCastFilter);
            character = null;
            
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.transform != null)
                {
                    // Checks the hit itself first, then its parents; the first match ends the
                    // search.
                    if (hit.transform.GetComponent<CharController>() != null || hit.transform.GetComponentInParent<CharController>() != null)
                    {
                        if (hit.transform.GetComponent<CharController>() != null)
                        {
                            character = hit.transform.GetComponent<CharController>().transform;                            
                        }
                        else
                        {
                            character = hit.transform.GetComponentInParent<CharController>().transform;
                        }

                        break;
                    }
                }
            }            

            if (character != null && !active)
            {
                // No lather while the character is in a shower whose door is closed.
                if (character.GetComponentInParent<ShowerContainerReceived>() != null && character.GetComponentInParent<ShowerContainerReceived>().bathroomDoor.closed)
                {
                    return;
                }            

                // Copies the soap sprite's sorting layer and order so the particles draw at the
                // same depth.
                psr.sortingOrder = sr.sortingOrder;
                psr.sortingLayerID = sr.sortingLayerID;
                soapEffect.Play();
                // Invoke with zero delay starts the self-repeating PlaySound loop.
                Invoke("PlaySound", 0);
                active = true;
            }
            else if (character == null)
            {
                // CancelInvoke with no arguments cancels every pending Invoke on this component,
                // which ends the sound loop.
                CancelInvoke();
                soapEffect.Stop();
                active = false;
            }
        }

        private void HandleMouseUp()
        {
            // Released while not held by a character, so everything stops.
            if (GetComponentInParent<CharController>() == null)
            {
                CancelInvoke();
                soapEffect.Stop();
                active = false;
            }
        }

        private void HandleMouseDown()
        {
            // Restarts the sound on grab if the previous drag ended over a character.
            if (character != null)
            {
                Invoke("PlaySound", 0);
            }
        }

        private void HandleWasAccepted(Container con)
        {
            // Any accept stops the sound loop; for hand slots the effect still plays.
            CancelInvoke();

            if (con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR)
            {
                soapEffect.GetComponent<ParticleSystemRenderer>().sortingOrder=con.GetComponent<OverriderSortOrder>().sortingOrder+1;
                soapEffect.Play();
                active = true;
                StartCoroutine(setSortOrderBack(con));

            }
        }
       

        private void HandleWasDiscarded(Container con)
        {
            CancelInvoke();
            // Pause then Clear removes the particles at once instead of letting them fade.
            soapEffect.Pause();
            soapEffect.Clear();
            active = false;
        }

        private IEnumerator setSortOrderBack(Container cont)
        {
            yield return new WaitForSeconds(1f);
            soapEffect.GetComponent<ParticleSystemRenderer>().sortingOrder = cont.GetComponent<OverriderSortOrder>().sortingOrder;
        }

        private void PlaySound()
        {
            SoundManager.Instance.Play(
            SoundManager.SoundType.Effect,
            soundToPlay ? soundToPlay.name: "no sound",
            1f
        );
            // Re-queues itself after 1 s and keeps running until CancelInvoke.
            Invoke("PlaySound", 1);
        }
    }
}
