/*
 * Switches the binocular's sprites between a shelf look, an in-hand look and a worn look, driven
 * by the events of the PickController on the same object. Start subscribes the handlers. Pressing
 * the item shows the in-hand look with lenses. Where it lands decides the look: in a glasses slot
 * it shows eyes and blinks, in a hand it shows the shelf sprite, mirrored for the right hand.
 * Leaving the glasses slot stops the blinking. Releasing it outside any container, or discarding
 * it from glasses, restores the shelf look.
 */
using UnityEngine;


namespace Zalmera
{
    //######### CLASS DESCRIPTION  ########
    /// <summary>
    /// Binocular class.
    /// </summary>
    public class Binocular : MonoBehaviour
    {

        //Public variables declaration

        public SpriteRenderer onShelf;
        public SpriteRenderer inHand;
        public SpriteRenderer lenses;
        public SpriteRenderer eyes;
        public SpriteRenderer pupils;

        // ########################## PRIVATE MEMBERS #############################
        //Private variables declaration
        PickController pc;



        //######### UNITY CALLBACK METHODS ########

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            pc = GetComponent<PickController>();
            // Start needs a PickController on the same object, or this line throws.
            pc.OnMouseDown += HandleMouseDown;
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnWasRemoved += HandleWasRemoved;
            // Both handlers run on a discard, in subscription order, so a discard from glasses
            // first stops the blinking and then resets to the shelf look.
            pc.OnWasDiscarded += HandleWasRemoved;
            pc.OnWasDiscarded += HandleDiscard;
            pc.OnMouseUp += HandleMouseUp;
        }

        //######### MAIN METHODS ########
        void HandleMouseDown()
        {
            // Resets the scale so an item mirrored in the right hand (x scale -1) shows unflipped
            // while dragged.
            transform.localScale = Vector3.one;
            onShelf.enabled = false;
            inHand.enabled = true;
            lenses.enabled = true;

        }


        /// <summary>
        /// Handles the object was accepted.
        /// </summary>
        void HandleWasAccepted(Container con)
        {
            if (con.tagName == TagName.CharGlasses)
            {
                // The helmet check runs only when the character's hat container holds something
                // with a Helmet child.
                if (!con.GetComponentInParent<CharController>().Hat.container.IsEmpty && con.GetComponentInParent<CharController>().Hat.container.GetComponentInChildren<Helmet>())
                {
                    if (con.GetComponentInParent<CharController>().Hat.container.GetComponentInChildren<Helmet>().helmetType == Helmet.HelmType.Pilot || con.GetComponentInParent<CharController>().Hat.container.GetComponentInChildren<Helmet>().helmetType == Helmet.HelmType.Vizor)
                    {
                        // Discards a pilot or vizor helmet from the same character's hat, so it is
                        // not worn at the same time as the binocular.
                        con.GetComponentInParent<CharController>().Hat.container.Discard(con.GetComponentInParent<CharController>().Hat.container.GetComponentInChildren<PickController>());
                    }
                }
                // Sets a fixed local offset of 0.43 units down inside the glasses slot.
                transform.localPosition = new Vector3(0f, -0.43f, 0f);
                eyes.enabled = true;
                pupils.enabled = true;
                lenses.enabled = false;
                // Needs a BinocularBlinking component on this object or a child.
                GetComponentInChildren<BinocularBlinking>().StartBlinking();
            }
            else if (con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR)
            {
                inHand.enabled = false;
                onShelf.enabled = true;
                lenses.enabled = false;
                // An x scale of -1 mirrors the item for the right hand. The left hand keeps the
                // normal scale.
                transform.localScale = con.tagName == TagName.CharHandR ? new Vector3(-1, 1, 1) : Vector3.one;
            }
            else if (con.tagName == TagName.ShelfItem && ScreenManager.Instance.SelectedScene == Scene.Type.ControlRoom)
            {
                // The shelf look applies only on shelves while the ControlRoom scene is selected.
                // On other shelves the in-hand sprite stays visible.
                inHand.enabled = false;
                onShelf.enabled = true;
                lenses.enabled = false;
            }

        }

        void HandleWasRemoved(Container con)
        {
            if (con.tagName == TagName.CharGlasses)
            {
                eyes.enabled = false;
                pupils.enabled = false;
                lenses.enabled = true;
                GetComponentInChildren<BinocularBlinking>().StopBlinking();
            }
        }

        void HandleMouseUp()
        {

            // No parent Container means the item was released outside every container.
            if (pc.GetComponentInParent<Container>() == null)
            {
                onShelf.enabled = true;
                inHand.enabled = false;
                lenses.enabled = false;
            }
        }

        void HandleDiscard(Container con)
        {
            if (con.tagName == TagName.CharGlasses)
            {
                onShelf.enabled = true;
                inHand.enabled = false;
                lenses.enabled = false;
                eyes.enabled = false;
                pupils.enabled = false;
            }
        }
    }
}
