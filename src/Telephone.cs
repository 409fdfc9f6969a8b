/*
 * Drives a draggable object through PickController events. Pressing it swaps in the in-hand
 * sprite, turns it -90 degrees and resizes its collider. While it is dragged, it probes its own
 * position for a Container tagged CharGlasses, mirrors itself toward that container and unmutes
 * the ac1 sound. Release, acceptance and removal events restore its rotation, scale, sprite or
 * flip depending on the container's tag. HandleDrag and HandleMouseUp share the isOver and
 * alreadyCalled flags.
 */
using UnityEngine;

namespace Zalmera
{
    public class Telephone : MonoBehaviour
    {
        public Sprite inHand;
        public AudioClip sound1;
        public AudioClip sound2;
        public LayerMask rayCastFilter;

        private PickController pc;
        /// <summary>
        /// Captured in Start before any pickup, so accepting into a PhoneContainer can restore the
        /// idle sprite.
        /// </summary>
        private Sprite original;
        private AudioController ac1, ac2;
        private bool isOver;
        /// <summary>
        /// Makes the unmute in HandleDrag run once per hover; it is cleared on leaving the glasses
        /// or on release.
        /// </summary>
        private bool alreadyCalled;
        private Container currGlasses;

        // Use this for initialization
        void Start()
        {
            pc = GetComponent<PickController>();
            original = pc.MainSprite.sprite;
            pc.OnMouseDown += HandleMouseDown;
            pc.OnMouseUp += HandleMouseUp;
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnMouseDrag += HandleDrag;
            pc.OnWasRemoved += HandleWasRemoved;
            pc.OnWasDiscarded += HandleWasRemoved;
            if (sound1 && sound2)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, true, transform, true);
                ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1f, false, transform, true);
            }
            // ac1 starts playing muted, so hovering only toggles Mute instead of restarting the
            // clip.
            if (ac1 != null) ac1.Play();
            if (ac1 != null) ac1.Mute = true;
        }
        void HandleDrag()
        {
            // A zero-length cast acts as a point test at the object's position, limited to
            // rayCastFilter layers.
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.down, 0f, rayCastFilter);
            currGlasses = null;
            foreach (RaycastHit2D hit in hits)
            {
                // The first hit whose Container is tagged CharGlasses wins, and later hits are
                // ignored.
                if (hit.transform != null && hit.transform.GetComponent<Container>() != null && hit.transform.GetComponent<Container>().tagName == TagName.CharGlasses)
                {
                    currGlasses = hit.transform.GetComponent<Container>();
                    break;
                }
            }

            if (currGlasses != null)
            {
                isOver = true;
                // Flips along local Y when the glasses lie to the right, otherwise the scale stays
                // normal.
                if (currGlasses.transform.position.x > transform.position.x)
                {
                    transform.localScale = new Vector3(1, -1, 1);
                }
                else
                {
                    transform.localScale = Vector3.one;
                }
            }
            else if (currGlasses == null)
            {
                alreadyCalled = false;
                isOver = false;
                if (ac1 != null) ac1.Mute = true;
                transform.localScale = Vector3.one;
            }
            if (isOver && !alreadyCalled)
            {
                alreadyCalled = true;
                if (ac1 != null) ac1.Mute = false;
            }
        }
        void HandleMouseDown()
        {
            pc.MainSprite.sprite = inHand;
            transform.localEulerAngles = new Vector3(0, 0, -90f);
            transform.localScale = Vector3.one;
            GetComponent<BoxCollider2D>().size = new Vector2(1.08f, 0.37f);
            // Runs after the collider resize so PickController works with the new size.
            pc.RecalculateBounds();
        }
        void HandleMouseUp()
        {
            // Under a Container, the rotation it received is kept.
            if (GetComponentInParent<Container>() == null)
            {
                transform.localEulerAngles = Vector3.zero;
            }
            transform.localScale = Vector3.one;
            if (ac1 != null) ac1.Mute = true;
            alreadyCalled = false;
            isOver = false;
        }
        void HandleWasAccepted(Container con)
        {
            if (con.tagName == TagName.PhoneContainer)
            {
                pc.MainSprite.sprite = original;
                transform.localEulerAngles = Vector3.zero;
                GetComponent<BoxCollider2D>().size = new Vector2(.68f, 1.18f);
            }
            else if (con.tagName == TagName.CharHandR)
            {
                transform.localEulerAngles = new Vector3(0, 0, -70f);
                // Undone by HandleWasRemoved when the object leaves a CharHandR container.
                GetComponentInChildren<SpriteRenderer>().flipY = true;
            }
            else if (con.tagName == TagName.CharHandL)
            {
                transform.localEulerAngles = new Vector3(0, 0, -105);
            }
        }
        /// <summary>
        /// Also handles discards, because Start subscribes this method to OnWasDiscarded too.
        /// </summary>
        void HandleWasRemoved(Container con)
        {
            if (con.tagName == TagName.PhoneContainer)
            {
                if (ac2 != null) ac2.Play();
            }
            else if (con.tagName == TagName.CharHandR)
            {
                GetComponentInChildren<SpriteRenderer>().flipY = false;
            }
        }
    }
}
