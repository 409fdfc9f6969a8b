/*
 * Makes a windsock flap on click by swapping between two sprites every FlickerTime seconds, each
 * placed at its own local offset. A second click stops the flapping and restores the sprite and
 * position recorded in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class WindsockMotion : MonoBehaviour
    {
        public Sprite Sprite1;
        public Sprite Sprite2;

        public float FlickerTime;

        private PickController pc;
        private bool isOff = true;
        private SpriteRenderer ren;
        private Sprite original;
        private Vector3 originalT;

        // Use this for initialization
        void Start()
        {
            pc = GetComponent<PickController>();
            ren = GetComponentInChildren<SpriteRenderer>();
            original = ren.sprite;
            originalT = ren.transform.localPosition;
            pc.OnMouseDown += HandleMouseDown;
        }

        void HandleMouseDown()
        {
            if (isOff)
            {
                isOff = !isOff;
                StartCoroutine(BeginFlicker());
            }
            else
            {
                isOff = !isOff;
                StopAllCoroutines();
                ren.sprite = original;
                ren.transform.localPosition = originalT;
            }

        }

        IEnumerator BeginFlicker()
        { 
            // Endless loop; only StopAllCoroutines in HandleMouseDown ends it.
            while (true)
            {
                yield return new WaitForSeconds(FlickerTime);

                // Any sprite other than Sprite1, including the original, leads to Sprite1. So the
                // first swap shows Sprite1 unless the original already is Sprite1.
                if (ren.sprite == Sprite1)
                {
                    ren.transform.localPosition = new Vector3(0.481f,2.64f,-0.01f);
                    ren.sprite = Sprite2;
                }
                else
                {
                    ren.transform.localPosition = new Vector3(0.44f, 2.64f, -0.01f);
                    ren.sprite = Sprite1;
                }
            }
        }
    }
}
