/*
 * Fades all child sprites to transparent and then removes the object. The fade starts either on
 * Start, on a discard, or half a second after release while the object is not inside a Container.
 * Pressing the object stops the fade and restores its colour. DefaultColor, read from the first
 * child sprite, is the colour that all child sprites are reset to and faded from.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class FadeObject : MonoBehaviour
    {
        public bool fadeOnStart;

        public float fadeDelayTime = 2.0f;
        public float fadeTime = 2.0f;

        PickController pc;

        Color DefaultColor;

        void Start()
        {            
            DefaultColor = GetComponentInChildren<SpriteRenderer>().color;

            pc = GetComponent<PickController>();

            //if there is a pc, subscribe events
            if(pc != null)
            {
                pc.OnMouseUp += HandleMouseUp;
                pc.OnMouseDown += HandleMouseDown;
                pc.OnWasDiscarded += HandleOnWasDiscarded;
            }            

            if (fadeOnStart)
            {
                StartCoroutine(Fade());
            }
        }      

        void HandleMouseUp()
        {
            // The 0.5 s delay lets the drop finish, so the Container check sees where the object
            // ended up.
            Invoke("DelayedMouseUp", 0.5f);
        }

        void DelayedMouseUp()
        {
            if (GetComponentInParent<Container>() == null)
            {
                // The colour is read again before each fade, so a colour change made since Start
                // is kept.
                DefaultColor = GetComponentInChildren<SpriteRenderer>().color;
                StartCoroutine(Fade());
            }
        }

        void HandleMouseDown()
        {
            StopAllCoroutines();

            SpriteRenderer[] _sr = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in _sr)
            {
                sr.color = DefaultColor;
            }
        }

        void HandleOnWasDiscarded(Container cont)
        {
            DefaultColor = GetComponentInChildren<SpriteRenderer>().color;
            StartCoroutine(Fade());
        }

        IEnumerator Fade()
        {
            yield return new WaitForSeconds(fadeDelayTime);

            // No fade happens while the object sits under a CharController.
            if (GetComponentInParent<CharController>() == null)
            {
                float DestroyTime = Time.time + fadeTime;
                float alpha = DefaultColor.a;

                while (Time.time < DestroyTime)
                {
                    SpriteRenderer[] _sr = GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in _sr)
                    {
                        // Alpha is the share of fadeTime left, falling from 1 to 0 whatever the
                        // starting alpha; with fadeTime 2, one second in gives alpha 0.5.
                        alpha = ((DestroyTime - Time.time) / fadeTime);
                        sr.color = new Vector4(DefaultColor.r,DefaultColor.g,DefaultColor.b,alpha);
                    }

                    yield return null;
                }

                // With a PickController, removal goes through its SelfDestroy instead of a plain
                // Destroy.
                if(pc != null)
                {
                    pc.SelfDestroy();
                }
                else
                {
                    Destroy(gameObject);
                }

                
            }
        }
    }

}
