/*
 * Alternates a child SpriteRenderer between Sprite1 and Sprite2 every 0.1 s while flickering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class FlickerSpeakers : MonoBehaviour
    {
        SpriteRenderer ren;
        public Sprite Sprite1;
        public Sprite Sprite2;

        IEnumerator BeginFlicker()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.1f);

                if (ren.sprite == Sprite1)
                {
                    ren.sprite = Sprite2;
                }
                else
                {
                    ren.sprite = Sprite1;
                }
            }
        }

        public void StartFlickering()
        {
            // The renderer is looked up on every start, and StopFlickering uses whatever was found
            // here.
            ren = transform.GetComponentInChildren<SpriteRenderer>();

            StartCoroutine(BeginFlicker());
        }

        public void StopFlickering()
        {
            // This stops every coroutine on this component. Setting Sprite1 afterwards means a
            // stopped speaker always rests on that sprite.
            StopAllCoroutines();

            ren.sprite = Sprite1;
        }
    }
}
