/*
 * Switches a towel between a folded look and an on-neck look as it is dragged and dropped. Start
 * caches the folded sprite and collider, subscribes to PickController events, and shows the neck
 * look at once if the towel begins under a character. During a drag, hovering over a character's
 * neck previews the neck sprite and a per-character scale. Being accepted there applies it, with
 * the neck container's collider. Mouse down, discard and dragging off a neck restore the folded
 * look.
 */
using UnityEngine;
using Zalmera;

namespace Zalmera
{
    public class NeckTowel : MonoBehaviour
    {
        public Sprite onNeck;
        PickController pc;

        BoxCollider2D bc2d;

        SpriteRenderer sr;

        Sprite foldedTowel;

        Vector2 bcSize;
        Vector2 bcOffset;

        void Start()
        {
            pc = GetComponent<PickController>();
            bc2d = GetComponent<BoxCollider2D>();
            sr = pc.MainSprite;

            pc.OnMouseDown += HandleMouseDown;
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnWasRemoved += HandleWasRemoved;
            pc.OnWasDiscarded += HandleWasDiscarded;

            pc.OnMouseDragCollHit += HandeDragCollHit;
            pc.OnMouseDragNoCollHit += HandeDragNoCollHit;

            // The sprite and collider in place at Start become the folded state that every reset
            // returns to.
            foldedTowel = sr.sprite;

            bcSize = bc2d.size;
            bcOffset = bc2d.offset;

            // The search starts at the parent, not this object. The collider copies the parent's
            // size and x offset, with y offset fixed at -0.75.
            if (transform.parent != null && transform.parent.GetComponentInParent<CharController>() != null)
            {
                sr.sprite = onNeck;

                transform.GetComponent<BoxCollider2D>().size = new Vector2(transform.parent.GetComponent<BoxCollider2D>().size.x, transform.parent.GetComponent<BoxCollider2D>().size.y);
                transform.GetComponent<BoxCollider2D>().offset = new Vector2(transform.parent.GetComponent<BoxCollider2D>().offset.x, -0.75f);
            }
        }

        /// <summary>
        /// Grabbing the towel always starts from the folded look at scale 1, so a drag begins
        /// unpreviewed.
        /// </summary>
        void HandleMouseDown()
        {
            sr.sprite = foldedTowel;

            bc2d.size = bcSize;
            bc2d.offset = bcOffset;

            transform.localScale = Vector3.one;
        }

        void HandleWasAccepted(Container con)
        {
            if (con.tagName == TagName.CharNeck)
            {
                // The towel moves to local (0, 0, 0.03) only when the character is not a dummy and
                // its outfit container holds no Bandage among its children. Otherwise it keeps its
                // local position.
                if (con.GetComponentInParent<CharController>().Outfit.container.GetComponentInChildren<Bandage>() == null && !con.GetComponentInParent<CharController>().isDummy)
                {
                    pc.transform.localPosition = new Vector3(0f, 0f, 0.03f);
                }

                sr.sprite = onNeck;

                // The collider takes the neck container's size and x offset, with y offset -0.75,
                // as in Start.
                transform.GetComponent<BoxCollider2D>().size = new Vector2(con.GetComponent<BoxCollider2D>().size.x, con.GetComponent<BoxCollider2D>().size.y);
                transform.GetComponent<BoxCollider2D>().offset = new Vector2(con.GetComponent<BoxCollider2D>().offset.x, -0.75f);

                // MOM scales to 0.93, TEENBOY and TEENGIRL to 0.67, and BOY and GIRL to 0.6. Any
                // other character type keeps the current scale.
                if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.MOM)
                {
                    transform.localScale = new Vector3(0.93f, 0.93f, 0.93f);
                }
                else if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENBOY || con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENGIRL)
                {
                    transform.localScale = new Vector3(0.67f, 0.67f, 0.67f);

                    if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENBOY)
                    {
                        // For teens, local x is reset to 0 and y is set to 0.035 for a boy or
                        // 0.052 for a girl, keeping z.
                        transform.localPosition = new Vector3(0, 0.035f, transform.localPosition.z);
                    }
                    else if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENGIRL)
                    {
                        transform.localPosition = new Vector3(0, 0.052f, transform.localPosition.z);
                    }
                }
                else if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.BOY || con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.GIRL)
                {
                    transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                }
            }
        }

        /// <summary>
        /// Only the scale is restored here. The sprite and collider are left unchanged.
        /// </summary>
        void HandleWasRemoved(Container con)
        {
            if (con.tagName == TagName.CharNeck)
            {
                transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// This gives the same folded state as HandleMouseDown.
        /// </summary>
        void HandleWasDiscarded(Container con)
        {
            sr.sprite = foldedTowel;

            bc2d.size = bcSize;
            bc2d.offset = bcOffset;

            transform.localScale = new Vector3(1f, 1f, 1f);
        }

        /// <summary>
        /// Previews while dragging. A neck that accepts items on a non-dummy character snaps the
        /// towel's world position to the container and applies the same scale table as
        /// HandleWasAccepted. The teen offsets are added in world space here, and the collider is
        /// not changed. A dummy character, any other container, or one flagged DoNotAcceptAnything
        /// falls back to the folded look.
        /// </summary>
        void HandeDragCollHit(Container con)
        {
            if (con.tagName == TagName.CharNeck && !con.DoNotAcceptAnything)
            {
                if (!con.GetComponentInParent<CharController>().isDummy)
                {
                    pc.transform.position = con.transform.position;

                    sr.sprite = onNeck;

                    if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.MOM)
                    {
                        transform.localScale = new Vector3(0.93f, 0.93f, 0.93f);
                    }
                    else if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENBOY || con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENGIRL)
                    {
                        transform.localScale = new Vector3(0.67f, 0.67f, 0.67f);

                        if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENBOY)
                        {
                            transform.position += new Vector3(0, 0.035f, 0);
                        }
                        else if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENGIRL)
                        {
                            transform.position += new Vector3(0, 0.052f, 0);
                        }
                    }
                    else if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.BOY || con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.GIRL)
                    {
                        transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                }
                else
                {
                    sr.sprite = foldedTowel;
                    transform.localScale = Vector3.one;
                }
            }
            else
            {
                sr.sprite = foldedTowel;
                transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Dragging over nothing drops the preview, back to the folded sprite at scale 1.
        /// </summary>
        void HandeDragNoCollHit()
        {
            sr.sprite = foldedTowel;
            transform.localScale = Vector3.one;
        }
    }
}
