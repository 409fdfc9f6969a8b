/*
 * When this object's Container receives a character, the character's hands and its other open
 * child containers are emptied and locked. The lock is lifted when the character is removed or
 * clicked. trueDoNot remembers which containers were locked, so only those are reopened, and each
 * restore unhooks the click handler and clears currentChar.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class OnRecieveDisableHands : MonoBehaviour
    {
        private Container con;

        private CharController currentChar;
        /// <summary>
        /// Holds the containers this script switched to DoNotAcceptAnything, so the restore reopens
        /// only those and leaves containers that were already locked alone.
        /// </summary>
        private List<Container> trueDoNot = new List<Container>();

        private void Start()
        {
            con = GetComponent<Container>();

            con.OnReceivedObject += HandleReceivedObject;
            con.OnRemovedObject += HandleRemovedObject;
        }

        /// <summary>
        /// Only pickups carrying a CharController are handled; any other received object is
        /// ignored.
        /// </summary>
        void HandleReceivedObject(PickController pc)
        {
            if (pc.transform.GetComponent<CharController>() != null)
            {
                currentChar = pc.transform.GetComponent<CharController>();

                // Only the first child of each hand is dropped, with its rotation zeroed before
                // Discard.
                if (currentChar.LeftHand.container.transform.childCount != 0)
                {
                    currentChar.LeftHand.container.transform.GetChild(0).transform.eulerAngles = Vector3.zero;
                    currentChar.LeftHand.container.Discard(currentChar.LeftHand.container.transform.GetChild(0).transform.GetComponent<PickController>());
                }
                if (currentChar.RightHand.container.transform.childCount != 0)
                {
                    currentChar.RightHand.container.transform.GetChild(0).transform.eulerAngles = Vector3.zero;
                    currentChar.RightHand.container.Discard(currentChar.RightHand.container.transform.GetChild(0).transform.GetComponent<PickController>());
                }

                // GetComponentInParent also checks pc's own object, so this normally finds the
                // received character and removes one glove from its children.
                if (pc.GetComponentInParent<CharController>().GetComponentInChildren<BoxingGlove>() != null)
                {
                    pc.GetComponentInParent<CharController>().GetComponentInChildren<BoxingGlove>().Discard();
                }

                // Hands are locked before the loop, so the loop skips them and they never enter
                // trueDoNot; their unlock follows its own Bandage and ProtectiveSuit rule instead.
                currentChar.LeftHand.container.DoNotAcceptAnything = true;
                currentChar.RightHand.container.DoNotAcceptAnything = true;

                foreach (Container con in currentChar.GetComponentsInChildren<Container>())
                {
                    if (con.DoNotAcceptAnything == false)
                    {
                        // Head, face and oxygen slots are also emptied; every other open container
                        // keeps its item but is still locked and recorded.
                        if (con.tagName == TagName.Face || con.tagName == TagName.CharGlasses || con.tagName == TagName.CharHat || con.tagName == TagName.CharAccesory || con.tagName == TagName.CharNeck || con.tagName == TagName.CharMouth || con.tagName == TagName.CharMask || con.tagName == TagName.OxygenCilinder)
                        {
                            con.Discard(con.GetComponentInChildren<PickController>());
                        }
                        trueDoNot.Add(con);
                        con.DoNotAcceptAnything = true;
                    }
                }

                currentChar.GetComponent<PickController>().OnMouseDown += CharHandleMouseDown;

            }
        }



        public void HandleRemovedObject(PickController pc)
        {
            // currentChar becomes pc's character, or null if pc has none, in which case nothing is
            // restored.
            if (currentChar != pc.GetComponent<CharController>())
            {
                currentChar = pc.GetComponent<CharController>();
            }

            if (currentChar != null)
            {
                // Hands stay locked while the character still wears a Bandage or ProtectiveSuit
                // anywhere in its children.
                if (currentChar.GetComponentInChildren<Bandage>() == null && currentChar.GetComponentInChildren<ProtectiveSuit>() == null)
                {
                    currentChar.LeftHand.container.DoNotAcceptAnything = false;
                    currentChar.RightHand.container.DoNotAcceptAnything = false;
                }

                foreach (Container con in trueDoNot)
                {
                    con.DoNotAcceptAnything = false;
                }
                trueDoNot.Clear();


                currentChar.GetComponent<PickController>().OnMouseDown -= CharHandleMouseDown;
                currentChar = null;
            }
        }

        void CharHandleMouseDown()
        {
            if (currentChar != null)
            {
                if (currentChar.GetComponentInChildren<Bandage>() == null && currentChar.GetComponentInChildren<ProtectiveSuit>() == null)
                {
                    currentChar.LeftHand.container.DoNotAcceptAnything = false;
                    currentChar.RightHand.container.DoNotAcceptAnything = false;
                }

                foreach (Container con in trueDoNot)
                {
                    con.DoNotAcceptAnything = false;
                }
                trueDoNot.Clear();


                currentChar.GetComponent<PickController>().OnMouseDown -= CharHandleMouseDown;
                currentChar = null;
            }
        }

    }
}
