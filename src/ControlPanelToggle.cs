/*
 * Drives a two-position lever from two click zones. The down zone plays AnimatinName1 and the up
 * zone plays AnimatinName2, each only when the lever is in the opposite position, so repeated
 * clicks on one zone do not replay the animation. isDown starts false, so the lever begins up.
 */
using UnityEngine;

namespace Zalmera
{
    public class ControlPanelToggle : MonoBehaviour
    {
        public Animator Anim;
        public string AnimatinName1;
        public string AnimatinName2;

        public PickController up, down;

        private bool isDown;

        // Use this for initialization
        void Start()
        {
            up.OnMouseDown += HandleMouseDownUp;
            down.OnMouseDown += HandleMouseDownDown;

            if(Anim == null)
            {
                Anim = GetComponent<Animator>();
            }
        }

        void HandleMouseDownUp()
        {
            if(isDown)
            {
                isDown = !isDown;
                Anim.Play(AnimatinName2);
            }
        }

        void HandleMouseDownDown()
        {
            if (!isDown)
            {
                isDown = !isDown;
                Anim.Play(AnimatinName1);
            }
        }
    }
}
