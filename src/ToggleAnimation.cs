/*
 * Toggles an object between closed and open on each click. Each click plays one of two Animator
 * states, stops the other state's sound, starts its own, and starts or stops an optional particle
 * effect. Start resolves the Animator, subscribes to clicks and creates both sounds, looping them
 * when loopTheSound is set.
 */
using UnityEngine;

namespace Zalmera
{
    public class ToggleAnimation : MonoBehaviour
    {
        PickController pc;
        AudioController ac1;
        AudioController ac2;

        public ParticleSystem particleEffect;

        public Animator Anim;
        public string AnimatinName1;
        public string AnimatinName2;
        public bool closed = true;
        public bool loopTheSound;
        public AudioClip sound1;
        public AudioClip sound2;
        public bool isActive;

        void Start()
        {
            pc = GetComponent<PickController>();

            // An Animator assigned in the inspector wins; otherwise one on this object is used.
            if (Anim == null)
            {
                Anim = GetComponent<Animator>();
            }

            pc.OnMouseDown += HandleMouseDown;

            if (loopTheSound)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1, true, transform, true);
                ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1, true, transform, true);
            }
            else
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1, false, transform, true);
                ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1, false, transform, true);

            }
            // isActive is cleared first so the two calls are not ignored; from closed they open
            // then close again, ending in the starting state with AnimatinName2 last played.
            if (isActive)
            {
                isActive = false;
                HandleMouseDown();
                HandleMouseDown();
            }
        }

        public void HandleMouseDown()
        {
            // Clicks do nothing while isActive is true.
            if (isActive)
            {
                return;
            }
            if (closed)
            {
                closed = false;
                if (particleEffect != null)
                {
                    particleEffect.Play();
                }

                Anim.Play(AnimatinName1);
                if(ac2 != null)
                {
                    ac2.Stop();
                }
                ac1.Play();
            }
            else
            {
                if (particleEffect != null)
                {
                    particleEffect.Stop();
                }
                closed = true;
                Anim.Play(AnimatinName2);
                if (ac1 != null)
                {
                    ac1.Stop();
                }
                ac2.Play();
            }
        }

    }
}
