/*
 * Starts the takeoff animation on click, but only when both rotor buttons are open and the door
 * button is closed. During the flight it sets isInAir, which ColorChopper reads to block
 * recolouring. It also disables its own collider and those of the three panel buttons, so none of
 * them can be clicked until the animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class TakeOffButton : MonoBehaviour
    {
        public Animator Anim;
        public string AnimatinName1;

        public ControlPanelButtons rotorBack;
        public ControlPanelButtons rotorTop;
        public ControlPanelButtons doors;

        public bool isInAir;

        private PickController pc;
        private SpriteRenderer ren;

        private Color toggleColor = new Color(0.957f, 0.898f, 0.051f, 1f);
        private Color renColorTakeOff = new Color(0.992f, 0.235f, 0.235f, 1f);

        // Use this for initialization
        void Start()
        {
            pc = GetComponent<PickController>();
            ren = GetComponentInChildren<SpriteRenderer>();
            ren.color = renColorTakeOff;
            pc.OnMouseDown += HandleMouseDown;
        }

        void HandleMouseDown()
        {
            if (!rotorBack.closed && !rotorTop.closed && doors.closed )
            {
                StartCoroutine(FlyChopper());
            }
        }

        IEnumerator FlyChopper()
        {
            isInAir = true;
            GetComponent<BoxCollider2D>().enabled = false;
            rotorBack.GetComponent<BoxCollider2D>().enabled = false;
            rotorTop.GetComponent<BoxCollider2D>().enabled = false;
            doors.GetComponent<BoxCollider2D>().enabled = false;

            ren.color = toggleColor;
            Anim.Play(AnimatinName1);

            // The short wait lets the Animator enter the new state before its length is read;
            // reading at once could give the previous state's length.
            yield return new WaitForSeconds(0.1f);

            // Waits one full length of the current state on layer 0.
            yield return new WaitForSeconds(Anim.GetCurrentAnimatorStateInfo(0).length);

            ren.color = renColorTakeOff;
            GetComponent<BoxCollider2D>().enabled = true;
            rotorBack.GetComponent<BoxCollider2D>().enabled = true;
            rotorTop.GetComponent<BoxCollider2D>().enabled = true;
            doors.GetComponent<BoxCollider2D>().enabled = true;
            isInAir = false;
        }
    }
}
