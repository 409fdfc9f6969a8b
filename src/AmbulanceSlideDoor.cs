/*
 * Opens and closes a sliding door on each click, playing an animation and a sound for each
 * direction. It also turns the linked heart monitor's looping sound on or off, so that sound is
 * only heard while the door is open.
 */
using UnityEngine;


namespace Zalmera
{
    public class AmbulanceSlideDoor : MonoBehaviour
    {
        public Animator Anim;
        public string AnimatinName1;
        public string AnimatinName2;
        public AudioClip sound1;
        public AudioClip sound2;
        public bool closed = true;
        public HeartRateMonitor heartMonitor;

        PickController pc;
        AudioController ac1;
        AudioController ac2;

        private void Start()
        {
            pc = GetComponent<PickController>();

            if(Anim == null)
            {
                Anim = GetComponent<Animator>();
            }

            pc.OnMouseDown += HandleMouseDown;

            if (sound1 && sound2)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1.0f, false, transform, true);
                ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1.0f, false, transform, true);               
            }
        }

        public void HandleMouseDown()
        {
            // Opening unmutes the monitor only if it is switched on; closing always mutes it,
            // whatever its state.
            if (closed)
            {
                if (heartMonitor.isOn)
                {
                    heartMonitor.ac1.Mute = false;
                }

                closed = false;
                Anim.Play(AnimatinName1);                
                // The sound for the other direction is stopped first so that two quick clicks do
                // not make the two door sounds overlap.
                if (ac2 != null) ac2.Stop();
                ac1.Play();
            }
            else
            {
                closed = true;
                Anim.Play(AnimatinName2);                
                if (ac1 != null) ac1.Stop();
                ac2.Play();
                heartMonitor.ac1.Mute = true;
            }
        }
    }
}
