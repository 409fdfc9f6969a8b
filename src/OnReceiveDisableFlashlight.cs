/*
 * When a character is placed in the sibling Container, turns off its flashlight if it is on and
 * disables the switch collider so it can't be switched back on. This lock ends at whichever comes
 * first: the character being removed or being pressed. Both paths re-enable the switch collider,
 * reopen the left hand unless a Bandage or ProtectiveSuit is found on the character, and
 * unsubscribe the press handler. currentChar carries the character between these events.
 */
using UnityEngine;

namespace Zalmera
{
    public class OnReceiveDisableFlashlight : MonoBehaviour
    {
        private Container con;
        private CharController currentChar;

        void Start()
        {
            con = GetComponent<Container>();
            con.OnReceivedObject += HandleReceivedObject;
            con.OnRemovedObject += HandleRemovedObject;
        }

        void HandleReceivedObject(PickController pc)
        {
            if (pc.transform.GetComponent<CharController>() != null)
            {
                currentChar = pc.transform.GetComponent<CharController>();
                // Uses the switch's own press handler to turn it off; the collider is disabled
                // only when the switch was on.
                if(currentChar.GetComponentInChildren<SwitchHandler>() && currentChar.GetComponentInChildren<SwitchHandler>().isOn)
                {
                    currentChar.GetComponentInChildren<SwitchHandler>().HandleMouseDown();
                    currentChar.GetComponentInChildren<SwitchHandler>().GetComponent<BoxCollider2D>().enabled = false;
                }
                // Subscribed for every received character, even with no switch on, so the press
                // path can always clean up.
                currentChar.GetComponent<PickController>().OnMouseDown += CharHandleMouseDown;
            }
        }

        void HandleRemovedObject(PickController pc)
        {
            // A removed object without a CharController leaves currentChar null, so the cleanup
            // below is skipped.
            if (currentChar != pc.GetComponent<CharController>())
            {
                currentChar = pc.GetComponent<CharController>();
            }
            if (currentChar != null)
            {
                if(currentChar.GetComponentInChildren<SwitchHandler>())
                {
                    currentChar.GetComponentInChildren<SwitchHandler>().GetComponent<BoxCollider2D>().enabled = true;
                }
                // The left hand is reopened only when neither a Bandage nor a ProtectiveSuit is
                // found among the character's children.
                if (currentChar.GetComponentInChildren<Bandage>() == null && currentChar.GetComponentInChildren<ProtectiveSuit>() == null)
                {
                    currentChar.LeftHand.container.DoNotAcceptAnything = false;
                }
                currentChar.GetComponent<PickController>().OnMouseDown -= CharHandleMouseDown;
                currentChar = null;
            }
        }

        /// <summary>
        /// Runs once per placement: it unsubscribes itself and clears currentChar, so a later
        /// removal finds nothing to undo unless the removed object is itself a character.
        /// </summary>
        void CharHandleMouseDown()
        {
            if (currentChar != null)
            {
                //Enabling left object
                if (currentChar.LeftHand.container.transform.childCount != 0)
                {
                    // Re-activates only the first child of the left-hand container.
                    currentChar.LeftHand.container.transform.GetChild(0).gameObject.SetActive(true);
                }
                if (currentChar.GetComponentInChildren<Bandage>() == null && currentChar.GetComponentInChildren<ProtectiveSuit>() == null)
                {
                    currentChar.LeftHand.container.DoNotAcceptAnything = false;
                }
                if (currentChar.GetComponentInChildren<SwitchHandler>())
                {
                    currentChar.GetComponentInChildren<SwitchHandler>().GetComponent<BoxCollider2D>().enabled = true;
                }
                currentChar.GetComponent<PickController>().OnMouseDown -= CharHandleMouseDown;
                currentChar = null;
            }
        }
    }
}
