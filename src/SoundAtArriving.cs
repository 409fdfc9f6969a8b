/*
 * In Start, prepares an effect AudioController at soundPlace when sound1 is assigned, without
 * playing it. PlaySound plays it on demand and does nothing if no clip was set.
 */
using UnityEngine;

namespace Zalmera
{
    public class SoundAtArriving : MonoBehaviour
    {
        public AudioClip sound1;
		public Transform soundPlace;

        private AudioController ac;

        void Start()
        {
            if (sound1)
            {
                ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, soundPlace, true);
            }
        }

        public void PlaySound()
        {
            if (ac != null) ac.Play();
        }
    }
}
