/*
 * A clickable music player. A click on its PickController toggles the on and off indicators,
 * starts or drains the equalizers, flips its sprite renderers, starts or stops speaker flicker,
 * and plays or stops a looping sound made through SoundManager. While the player is on, the
 * forward and back buttons step trackNumber through 0 to 2 with wraparound. Each step stops the
 * current AudioController and creates one for the new clip.
 */
using UnityEngine;
using System.Collections.Generic;
using Zalmera;

namespace Zalmera
{
    public class MusicPlayer : MonoBehaviour
    {
        public enum ButtonType
        {
            Play, Forward, Back
        }

        public ButtonType type;
        public SpriteRenderer indicatorOn;
        public SpriteRenderer indicatorOff;

        public List<Equalizer> equalizers;
        public List<FlickerSpeakers> speakers;

        /// <summary>
        /// Set in Awake, before any Start runs, so Equalizer can read indicatorOn. If several
        /// players exist, the last one to wake wins.
        /// </summary>
        public static MusicPlayer Instance;

        public List<AudioClip> musics;

        public PickController forwardButton;
        public PickController backButton;

        PickController pc;

        AudioController ac1;

        int trackNumber;

        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;

            forwardButton.OnMouseDown += HandleMouseDownForward;
            backButton.OnMouseDown += HandleMouseDownBack;

            // An entry in musics that is null or destroyed tests false as a Unity object, so the
            // name "no sound" is passed instead. musics must have an element at the current index.
            ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, musics[trackNumber]?musics[trackNumber].name:"no sound", 1f, true, transform, true);
        }
        void Awake()
        {
            Instance = this;
        }

        void HandleMouseDown()
        {
            // Both indicators are inverted, so they must start in opposite states for on and off
            // to stay distinct.
            indicatorOn.enabled = !indicatorOn.enabled;
            indicatorOff.enabled = !indicatorOff.enabled;

            if (indicatorOn.enabled)
            {
                foreach (var eq in equalizers)
                {
                    eq.Enable();
                }

                // GetComponentsInChildren also returns this object's own renderers. Each one is
                // flipped, swapping the on and off artwork.
                foreach (var i in GetComponentsInChildren<SpriteRenderer>())
                {
                    i.enabled = !i.enabled;
                }

                foreach (var f in speakers)
                {
                    f.StartFlickering();
                }

                ac1.Play();
            }
            else
            {
                foreach (var eq in equalizers)
                {
                    eq.MusicPlayerStopped();
                }

                foreach (var i in GetComponentsInChildren<SpriteRenderer>())
                {
                    i.enabled = !i.enabled;
                }

                foreach (var f in speakers)
                {
                    f.StopFlickering();
                }

                ac1.Stop();
            }
        }

        void HandleMouseDownForward()
        {
            if (indicatorOn.enabled)
            {
                // The range is fixed at 0 to 2, so musics needs at least three entries. For
                // example, 2 goes to 3 and wraps to 0.
                trackNumber++;

                if (trackNumber > 2)
                    trackNumber = 0;


                // The old controller is stopped before its reference is replaced. Otherwise it
                // would keep looping with nothing left to stop it.
                ac1.Stop();
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, musics[trackNumber]?musics[trackNumber].name:"no sound", 1f, true, transform, true);
                ac1.Play();
            }
        }

        void HandleMouseDownBack()
        {
            if (indicatorOn.enabled)
            {
                trackNumber--;

                // For example, 0 goes to -1 and wraps to 2.
                if (trackNumber < 0)
                    trackNumber = 2;


                ac1.Stop();
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, musics[trackNumber]?musics[trackNumber].name:"no sound", 1f, true, transform, true);
                ac1.Play();
            }
        }
    }
}
