/*
 * Flips an on/off switch on each click: plays a sound, toggles isOn and swaps which child sprites
 * are shown.
 */
using UnityEngine;

namespace Zalmera
{
    public enum Side { Left, Right }

    public class SwitchHandler : MonoBehaviour
    {
        public bool isOn;
    
        PickController pc;

        public AudioClip sound1;
        public AudioClip sound2;
        AudioController ac1;
        AudioController ac2;

        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;

            // Audio is set up only when both clips are assigned; otherwise clicks still toggle,
            // silently.
            if (sound1 && sound2)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1, false, transform, true);
                ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1, false, transform, true);
            }
        }

        public void HandleMouseDown()
        {
            // The sound is chosen from the state before the flip: sound1 plays when switching off,
            // sound2 when switching on.
            if (isOn)
            {
                if (ac1 != null) ac1.Play();
            }
            else
            {
                if (ac2 != null) ac2.Play();
            }
            isOn = !isOn;

            // Inactive children are included and each renderer's enabled flag is inverted, so an
            // on sprite and an off sprite alternate.
            foreach (SpriteRenderer SR in GetComponentsInChildren<SpriteRenderer>(true))
            {
                SR.enabled = !SR.enabled;
            }
        }
    }
}
