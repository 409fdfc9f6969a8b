/*
 * Plays one of two clips when the button is pressed, choosing by the alarm's state at the moment
 * of the press.
 */
using UnityEngine;

namespace Zalmera
{
    public class AlarmButtonSound : MonoBehaviour
    {
        public AudioClip sound1;
        public AudioClip sound2;

        AudioController ac1;
        AudioController ac2;

        PickController pc;

        bool isOn;

        void Start()
        {
            pc = GetComponent<PickController>();
            // First on the press, so the click reads the one alarm's state before the alarm flips it.
            pc.OnMouseDown = (System.Action)HandleMouseDown + pc.OnMouseDown;

            if (sound1 && sound2)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1.0f, false, transform, true);
                ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1.0f, false, transform, true);
            }
        }

        void HandleMouseDown()
        {
            // Reloaded from AlarmButton on every press, so the local flip below does not carry
            // over to the next click: if the alarm is off, ac1 plays, otherwise ac2.
            isOn = AlarmButton.Instance.isOn;
            if (!isOn)
            {
                ac1.Play();
                isOn = !isOn;
            }
            else
            {
                ac2.Play();
                isOn = !isOn;
            }
        }
    }
}
