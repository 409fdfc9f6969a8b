/*
 * Opens a garage door on click and hands control to another switch. Its own collider is turned off
 * so it cannot be clicked again. In the exterior scene it also works the inside door lever, so
 * both doors open together. One second later it enables the other switch's collider.
 */
using UnityEngine;

namespace Zalmera
{
    public class GarageDoorOpenBoth : MonoBehaviour
    {
        public Animator Anim;
        public string AnimatinName;
        public BoxCollider2D otherSwitch;
        public GarageDoorLever insideDoor;
        public AudioClip sound1;

        PickController pc;
        AudioController ac;

        // Use this for initialization
        private void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;

            if (sound1)
            {
                ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1.0f, false, transform, true);
            }
        }

        public void HandleMouseDown()
        {
            Anim.Play(AnimatinName);

            if (sound1)
            {
                ac.Play();
            }

            // With the collider off, this switch takes no more clicks until something else turns
            // it back on.
            GetComponent<BoxCollider2D>().enabled = false;

            if (ScreenManager.Instance.SelectedScene == Scene.Type.Exterior)
            {                
                insideDoor.HandleMouseDown();
            }
            Invoke("EnableOther", 1.0f);
        }

        void EnableOther()
        {
            otherSwitch.enabled = true;
        }
    }

}
