/*
 * Turns a panel button into a two-state switch that plays an open or close animation, recolours
 * its sprite and plays sound on each click. The closed field is the state that TakeOffButton reads
 * before allowing takeoff. In looped mode a single sound runs from Start onward and is only muted
 * or unmuted; otherwise sound1 plays on opening and sound2 on closing. When toggle is false, the
 * colour behaves like a momentary button: lit while pressed, back to the base colour on release.
 */
using UnityEngine;

namespace Zalmera
{
    public class ControlPanelButtons : MonoBehaviour
    {
        public bool closed = true;

        public Animator Anim;
        public string AnimatinName1;
        public string AnimatinName2;

        public AudioClip sound1;
        public AudioClip sound2;

        public bool onLoop;

        public bool toggle = true;

        private PickController pc;
        private SpriteRenderer ren;

        private AudioController ac1;
        private AudioController ac2;

        /// <summary>
        /// The door button swaps the two colours, so its closed and open tints are reversed
        /// compared with the other buttons.
        /// </summary>
        public bool isTheDoor;

        private Color toggleColor = new Color(0.957f, 0.898f, 0.051f, 1f);
        private Color renColor = new Color(0.203f, 0.446f, 1f, 1f);

        // Use this for initialization
        void Start()
        {
            if (isTheDoor)
            {
                toggleColor = new Color(0.203f, 0.446f, 1f, 1f);
                renColor = new Color(0.957f, 0.898f, 0.051f, 1f);
            }
            pc = GetComponent<PickController>();
            ren = GetComponentInChildren<SpriteRenderer>();
            ren.color = renColor;
            pc.OnMouseDown += HandleMouseDown;
            pc.OnMouseUp += HandleMouseUp;

            if (sound1)
            {
                if (onLoop)
                {
                    // The looped sound is started now and muted, so opening only unmutes it
                    // instead of restarting it.
                    ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, true,
                    Anim.transform, true);
                    ac1.Play();
                    ac1.Mute = true;
                }
                else
                {
                    // sound2 is set up only in the non-looped case, so a looped button plays
                    // nothing extra on closing.
                    ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false,
                    Anim.transform, true);
                    if (sound2)
                    {
                        ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1f, false,
                        Anim.transform, true);
                    }
                }
                
            }
        }

        void HandleMouseDown()
        {
            if (closed)
            {
                closed = false;

                if (Anim != null)
                {
                    Anim.Play(AnimatinName1);
                }

                ren.color = toggleColor;

                if (ac1 != null)
                {
                    if(onLoop)
                    {
                        ac1.Mute = false;
                    }
                    else
                    {
                        ac1.Play();
                    }
                }
            }
            else
            {
                closed = true;

                if (Anim != null)
                {
                    Anim.Play(AnimatinName2);
                }
                
                // With toggle on, closing restores the base colour. With toggle off, the pressed
                // colour stays until HandleMouseUp resets it.
                if(toggle)
                {
                    ren.color = renColor;
                }
                else
                {
                    ren.color = toggleColor;
                }

                if(onLoop)
                {
                    if (ac1 != null)
                    {
                        ac1.Mute = true;
                    }
                }
                else
                {
                    if(ac2 != null)
                    {
                        ac2.Play();
                    }
                }
            }
        }

        void HandleMouseUp()
        {
            if(!toggle)
            {
                ren.color = renColor;
            }
        }
    }
}
