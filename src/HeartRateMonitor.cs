/*
 * Switches a heart monitor animation and looping beep on and off, tied to whether a patient is on
 * the stretcher container. While a patient is on it, a click on the monitor can turn it on.
 * Removing the patient or clicking the patient turns it off. ac1 is public because the ambulance
 * door mutes and unmutes it.
 */
using UnityEngine;

namespace Zalmera
{
    public class HeartRateMonitor : MonoBehaviour
    {
        public Container ambulanceSleep;
        public Animator Anim;
        public string AnimatinName1;
        public string AnimatinName2;
        public AudioClip sound1;
        public bool isOn;

        PickController pc;
        PickController currentChar;
        public AudioController ac1;

        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;

            ambulanceSleep.OnReceivedObject += HandleReceived;
            ambulanceSleep.OnRemovedObject += HandleRemoved;

            if (Anim == null)
            {
                Anim = GetComponent<Animator>();
            }

            if (sound1)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1.0f, true, transform, true);                
                ac1.Play();
                ac1.Mute = true;
            }
        }

        void HandleMouseDown()
        {
            // It can only turn on with someone on the stretcher; any other click, even on an empty
            // stretcher while off, runs the off branch.
            if (!isOn && !ambulanceSleep.IsEmpty)
            {
                isOn = true;
                Anim.Play(AnimatinName1);
                ac1.Mute = false;                
            }
            else
            {
                isOn = false;
                Anim.Play(AnimatinName2);
                ac1.Mute = true;                
            }
        }

        void HandleReceived(PickController pck)
        {
            currentChar = pck;
            // Listening to the patient's clicks means picking the patient up switches the monitor
            // off.
            currentChar.OnMouseDown += HandleMouseDownChar;
        }

        void HandleRemoved(PickController pck)
        {
            isOn = false;
            Anim.Play(AnimatinName2);
            ac1.Mute = true;

            // Removing a handler that is no longer attached does nothing in C#, so this is
            // harmless after HandleMouseDownChar has already unsubscribed.
            currentChar.OnMouseDown -= HandleMouseDownChar;
            currentChar = null;
        }

        void HandleMouseDownChar()
        {
            isOn = false;
            Anim.Play(AnimatinName2);
            ac1.Mute = true;

            // currentChar is kept so that HandleRemoved can still clear it later.
            currentChar.OnMouseDown -= HandleMouseDownChar;
        }

    }

}
