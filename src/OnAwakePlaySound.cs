/*
 * During Awake, if sound1 is assigned, creates an effect AudioController at this transform and
 * plays it right away; with no clip, nothing is created or played.
 */
using UnityEngine;

namespace Zalmera
{
    public class OnAwakePlaySound : MonoBehaviour
    {
        public AudioClip sound1;

        private AudioController ac;

        void Awake()
        {
            if (sound1)
            {
                ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, true, transform, true);
                ac.Play();
            }
        }
    }
}
