/*
 * Manages a mask slot on a character. While an object sits in this Container, the parent
 * character's Mouth and Glasess containers refuse new items, and anything already in the mouth is
 * discarded. Removing or discarding the object reopens both slots. For objects with
 * LimitingTheHose, pressing the character also reopens them through a one-shot handler on the
 * character's PickController.
 */
using UnityEngine;

namespace Zalmera
{
    public class MaskOnChar : MonoBehaviour
    {
        private Container con;
        private PickController currentChar;

        void Start()
        {
            con = GetComponent<Container>();
            con.OnReceivedObject += HandleReceivedObject;
            con.OnRemovedObject += HandleRemovedObject;
            con.OnDiscardObject += HandleRemovedObject;
        }

        void HandleReceivedObject(PickController pc)
        {
            // Keeps the character's PickController so the press handler can later be removed from
            // the same instance.
            currentChar = GetComponentInParent<CharController>().GetComponent<PickController>();
            GetComponentInParent<CharController>().Mouth.container.DoNotAcceptAnything = true;
            GetComponentInParent<CharController>().Glasess.container.DoNotAcceptAnything = true;
            // Discards the single PickController found under the mouth, so the mask replaces
            // whatever was in the mouth.
            if (!GetComponentInParent<CharController>().Mouth.container.IsEmpty)
            {
                GetComponentInParent<CharController>().Mouth.container.Discard(GetComponentInParent<CharController>().Mouth.container.GetComponentInChildren<PickController>());
            }

            // Only hose objects get the z of -0.01 and the press handler; for any other object,
            // the slots stay locked until removal or discard.
            if((bool)pc.GetComponent<LimitingTheHose>())
            {
                pc.transform.localPosition = new Vector3(pc.transform.localPosition.x, pc.transform.localPosition.y, -0.01f);
                currentChar.OnMouseDown += HandleCharMouseDown;
            }
        }

        /// <summary>
        /// Serves both OnRemovedObject and OnDiscardObject. It unsubscribes only for hose objects,
        /// which were the only ones subscribed, and clearing currentChar stops a later press from
        /// acting.
        /// </summary>
        void HandleRemovedObject(PickController pc)
        {
            GetComponentInParent<CharController>().Mouth.container.DoNotAcceptAnything = false;
            GetComponentInParent<CharController>().Glasess.container.DoNotAcceptAnything = false;

            if((bool)pc.GetComponent<LimitingTheHose>() && currentChar != null)
            {
                currentChar.OnMouseDown -= HandleCharMouseDown;
            }

            currentChar = null;
        }

        /// <summary>
        /// Removes itself on the first press, so the slots are reopened once; the null check
        /// ignores presses once removal has already cleared currentChar.
        /// </summary>
        void HandleCharMouseDown()
        {
            if (currentChar != null)
            {
                currentChar.OnMouseDown -= HandleCharMouseDown;
                GetComponentInParent<CharController>().Mouth.container.DoNotAcceptAnything = false;
                GetComponentInParent<CharController>().Glasess.container.DoNotAcceptAnything = false;
                currentChar = null;
            }
        }
    }
}
