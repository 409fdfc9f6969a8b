/*
 * Links two doors so opening or closing one brings its otherSide into the same state, with only
 * the clicked door playing a sound. otherSide must be assigned on both, and sounds exist only when
 * both clips are set.
 */
using UnityEngine;

namespace Zalmera
{
    public class ToggleAnimationBothDoor : MonoBehaviour
    {
        PickController pc;
        AudioController ac1;
        AudioController ac2;

        public Animator Anim;
        public string AnimatinName1;
        public string AnimatinName2;
        public bool closed = true;

        public AudioClip sound1;
        public AudioClip sound2;
        public ToggleAnimationBothDoor otherSide;
        public bool calledFromOtherside;

        void Start()
        {
            pc = GetComponent<PickController>();

            if (Anim == null)
            {
                Anim = GetComponent<Animator>();
            }

            pc.OnMouseDown += HandleMouseDown;

            if (sound1 && sound2)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1, false, transform, true);
                ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1, false, transform, true);
            }
        }

        public void HandleMouseDown()
        {
            if (closed)
            {
                closed = false;
                Anim.Play(AnimatinName1);
                // The partner sets calledFromOtherside before it calls in, so the following door
                // moves silently.
                if (!calledFromOtherside)
                {
                    if (ac1 != null) ac1.Play();
                }
         
                // Example: both closed, A clicked; A opens with sound, flags B and calls it; B
                // opens silently, sees A already open and stops, so the calls do not recurse
                // endlessly.
                otherSide.calledFromOtherside = true;

                if (otherSide.closed)
                {
                    otherSide.HandleMouseDown();
                }
                // Clears this door's flag, which the partner set during its own call back.
                calledFromOtherside = false;
            }
            else
            {
                closed = true;
                Anim.Play(AnimatinName2);
                if (!calledFromOtherside)
                {
                    if (ac2 != null) ac2.Play();
                }

                otherSide.calledFromOtherside = true;
                if (!otherSide.closed)
                {
                    otherSide.HandleMouseDown();
                }
                calledFromOtherside = false;

            }

        }

    }
}
