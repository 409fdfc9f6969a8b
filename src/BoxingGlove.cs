/*
 * Handles a pickable glove that becomes a pair when dropped onto either character hand container.
 * This object goes to the left hand and an Instantiate copy to the right hand, and each holds a
 * reference to the other in otherObject. Both halves are scaled and placed by character type,
 * glove type and stance, and the right-hand copy repositions itself when the character's stance
 * changes. Picking up either half destroys its partner, clears the Hand's item slots and switches
 * to the loose pair sprites. A hanger container shows its own sprite, and characters with a cast,
 * bandage or protective suit refuse gloves.
 */
using UnityEngine;

namespace Zalmera
{
    public class BoxingGlove : MonoBehaviour
    {
        public bool isBoxingGlove = true;
        public enum GloveType
        {
            BoxingGlove,
            ProtectionGlove,
            MedicGlove
        };

        public GloveType gloveType;
        public Sprite OnHangerSprite, OnHandSprite;
        /// <summary>
        /// Loose pair sprites shown while the glove is off a hand; glovesOff always toggles them
        /// opposite to the worn sprite.
        /// </summary>
        public SpriteRenderer leftGloveOff, rightGloveOff;
        /// <summary>
        /// Pivot for the loose pair, tilted to -53 on mouse-up and levelled again by glovesOff.
        /// </summary>
        public Transform glovesOffRotation;
        public AudioClip sound1;

        PickController selfPc;
        SpriteRenderer selfSr;
        /// <summary>
        /// The partner half of a worn pair; each half's field points at the other.
        /// </summary>
        GameObject otherObject;
        CharController character;
        /// <summary>
        /// inLeftHand marks the original half, which ignores stance changes; onHand tells
        /// mouse-down that a partner exists to destroy.
        /// </summary>
        bool inLeftHand, onHand;
        private AudioController ac1;

        void Start()
        {
            selfPc = GetComponent<PickController>();
            selfSr = GetComponentInChildren<SpriteRenderer>();

            selfPc.OnWasAccepted += selfPcHandleWasAccepted;
            selfPc.OnMouseDown += selfPcHandleMouseDown;
            selfPc.OnMouseUp += selfPcHandleMouseUp;

            // A glove that starts already under a character listens for stance changes from the
            // beginning.
            if (GetComponentInParent<CharController>() != null)
            {
                character = GetComponentInParent<CharController>();
                character.OnChangeState += HandleOnChangeState;
            }
            if (sound1)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1, false, transform);
            }
        }

        void selfPcHandleWasAccepted(Container con)
        {
            // Refused outright when a HandleCast sits beside the container, or when the target
            // character carries a Bandage or ProtectiveSuit. Discard hands the glove back and
            // nothing else in this handler runs.
            if (con.transform.parent.GetComponentInChildren<HandleCast>() != null || (con.GetComponentInParent<CharController>() && (con.GetComponentInParent<CharController>().GetComponentInChildren<Bandage>() != null || con.GetComponentInParent<CharController>().GetComponentInChildren<ProtectiveSuit>() != null)))
            {
                con.Discard(selfPc);
                return;
            }
            // Resolved from the glove's own parents rather than from the container.
            if (con.GetComponentInParent<CharController>())
                character = GetComponentInParent<CharController>();
            // More than one glove under the container's parent means an earlier pair is still
            // worn. That pair's hand item is released to physics, tilted like a loose glove and
            // run through its own mouse-down, so it drops its clone and clears the Hand slots
            // before the new pair is made.
            if (con.transform.parent.GetComponentsInChildren<BoxingGlove>().Length > 1)
            {
                if (con.tagName == TagName.CharHandL)
                {
                    character.GetComponentInChildren<Hand>().leftHandItem.transform.parent = null;
                    character.GetComponentInChildren<Hand>().leftHandItem.GetComponent<Rigidbody2D>().isKinematic = false;
                    character.GetComponentInChildren<Hand>().leftHandItem.transform.localEulerAngles = new Vector3(0f, 0f, -53);
                    character.GetComponentInChildren<Hand>().leftHandItem.GetComponent<BoxingGlove>().selfPcHandleMouseDown();
                }
                if (con.tagName == TagName.CharHandR)
                {
                    character.GetComponentInChildren<Hand>().rightHandItem.transform.parent = null;
                    character.GetComponentInChildren<Hand>().rightHandItem.GetComponent<Rigidbody2D>().isKinematic = false;
                    character.GetComponentInChildren<Hand>().rightHandItem.transform.localEulerAngles = new Vector3(0f, 0f, -53);
                    character.GetComponentInChildren<Hand>().rightHandItem.GetComponent<BoxingGlove>().selfPcHandleMouseDown();
                }
            }
            // Either hand tag equips both hands: this object always becomes the left glove and a
            // clone becomes the right one.
            if (con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR)
            {
                if (ac1 != null) ac1.Play();
                character.OnChangeState += HandleOnChangeState;
                // Parenting to the container and zeroing snaps the glove onto it. Reparenting to
                // the container's parent keeps that world position, because SetParent keeps world
                // position by default, and the 0.035 local z lift is applied afterwards.
                selfPc.transform.SetParent(character.LeftHand.container.transform);
                selfPc.transform.localPosition = Vector3.zero;
                selfPc.transform.SetParent(character.LeftHand.container.transform.parent);
                selfPc.transform.localPosition += new Vector3(0, 0, 0.035f);
                // A sitting character gets the sprite child levelled in world space.
                if (character.CurrentStance == CharController.StanceTypes.SITTING)
                {
                    selfPc.transform.GetChild(0).eulerAngles = Vector3.zero;
                }
                inLeftHand = true;
                // Registered so later passes, such as the replacement step above, can find the
                // left glove through the Hand.
                character.GetComponentInChildren<Hand>().leftHandItem = selfPc;
                glovesOff(false);
                selfSr.sprite = OnHandSprite;
                selfSr.flipX = true;
                onHand = true;
                selfPc.name = "BoxingGlove";
                // The clone copies this component. The lines below then assign its partner link,
                // character and hand flags explicitly so both halves point at each other.
                otherObject = Instantiate(gameObject);
                otherObject.transform.SetParent(character.RightHand.container.transform);
                otherObject.transform.localPosition = Vector3.zero;
                otherObject.transform.SetParent(character.RightHand.container.transform.parent);
                otherObject.transform.localPosition += new Vector3(0, 0, 0.035f);
                otherObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = OnHandSprite;
                // Unflipped, while the original is flipped, so the two gloves face opposite ways.
                otherObject.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = false;
                if (character.CurrentStance == CharController.StanceTypes.SITTING)
                {
                    otherObject.transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, 290);
                }
                otherObject.gameObject.SetActive(true);
                otherObject.GetComponent<BoxingGlove>().otherObject = gameObject;
                otherObject.GetComponent<BoxingGlove>().character = character;
                otherObject.GetComponent<BoxingGlove>().inLeftHand = false;
                otherObject.GetComponent<BoxingGlove>().onHand = true;
                // Yields BoxingGloveClone, since the name was set to BoxingGlove just above.
                otherObject.name = selfPc.name + "Clone";
                character.GetComponentInChildren<Hand>().rightHandItem = otherObject.GetComponent<PickController>();
                // Scale by character type, applied to both halves: 0.67 for teen boy and girl,
                // 0.93 for mom, 0.6 for boy and girl, and 1 for any other type.
                if (character.CharType == CharController.CharacterType.TEENBOY || character.CharType == CharController.CharacterType.TEENGIRL)
                {
                    transform.localScale = new Vector3(0.67f, 0.67f, 1f);
                    otherObject.transform.localScale = new Vector3(0.67f, 0.67f, 1f);
                }
                else if (character.CharType == CharController.CharacterType.MOM)
                {
                    transform.localScale = new Vector3(0.93f, 0.93f, 1f);
                    otherObject.transform.localScale = new Vector3(0.93f, 0.93f, 1f);
                }
                else if (character.CharType == CharController.CharacterType.BOY || character.CharType == CharController.CharacterType.GIRL)
                {
                    transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                    otherObject.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                }
                else
                {
                    transform.localScale = Vector3.one;
                    otherObject.transform.localScale = Vector3.one;
                }
                // Protection gloves are placed per character type. Standing, the clone mirrors the
                // original by negating x at z -0.03. Sitting, SetGlovesProtectionOnSitting puts
                // the clone at the right hand with a type offset instead. TEEN keeps both halves'
                // x and only sets y to -1.65.
                if (gloveType == GloveType.ProtectionGlove)
                {
                    if (character.CharType == CharController.CharacterType.TEEN)
                    {
                        selfPc.transform.localPosition = new Vector3(selfPc.transform.localPosition.x, -1.65f, selfPc.transform.localPosition.z);
                        if (character.CurrentStance == CharController.StanceTypes.SITTING)
                        {
                            SetGlovesProtectionOnSitting(0.094f, 0.059f);
                        }
                        else
                        {
                            otherObject.transform.localPosition = new Vector3(otherObject.transform.localPosition.x, -1.65f, -0.03f);
                        }
                    }
                    else if (character.CharType == CharController.CharacterType.MOM)
                    {
                        selfPc.transform.localPosition = new Vector3(1.29f, -1.47f, selfPc.transform.localPosition.z);
                        if (character.CurrentStance == CharController.StanceTypes.SITTING)
                        {
                            SetGlovesProtectionOnSitting(0.094f, 0.059f);
                        }
                        else
                        {
                            otherObject.transform.localPosition = new Vector3(-selfPc.transform.localPosition.x, selfPc.transform.localPosition.y, -0.03f);
                        }
                    }
                    else if (character.CharType == CharController.CharacterType.TEENBOY || character.CharType == CharController.CharacterType.TEENGIRL)
                    {
                        selfPc.transform.localPosition = new Vector3(0.93f, -1.08f, selfPc.transform.localPosition.z);
                        if (character.CurrentStance == CharController.StanceTypes.SITTING)
                        {
                            SetGlovesProtectionOnSitting(0.09f, 0f);
                        }
                        else
                        {
                            otherObject.transform.localPosition = new Vector3(-selfPc.transform.localPosition.x, selfPc.transform.localPosition.y, -0.03f);
                        }
                    }
                    else if (character.CharType == CharController.CharacterType.BOY || character.CharType == CharController.CharacterType.GIRL)
                    {
                        selfPc.transform.localPosition = new Vector3(0.76f, -0.86f, selfPc.transform.localPosition.z);
                        if (character.CurrentStance == CharController.StanceTypes.SITTING)
                        {
                            SetGlovesProtectionOnSitting(0.07f, 0f);
                        }
                        else
                        {
                            otherObject.transform.localPosition = new Vector3(-selfPc.transform.localPosition.x, selfPc.transform.localPosition.y, -0.03f);
                        }
                    }
                    // Dummy characters override any type placement with fixed symmetric positions.
                    if (character.isDummy)
                    {
                        selfPc.transform.localPosition = new Vector3(1.29f, -1.64f, 0f);
                        otherObject.transform.localPosition = new Vector3(-1.29f, -1.64f, 0f);
                    }
                }

                // Medic gloves follow the same scheme with their own coordinates. For sitting teen
                // boys and girls only the original moves, and the clone stays where the right hand
                // container put it.
                if (gloveType == GloveType.MedicGlove)
                {
                    if (character.CharType == CharController.CharacterType.TEEN)
                    {
                        selfPc.transform.localPosition = new Vector3(selfPc.transform.localPosition.x, -1.716f, selfPc.transform.localPosition.z);
                        if (character.CurrentStance == CharController.StanceTypes.SITTING)
                        {
                            otherObject.transform.localPosition = new Vector3(otherObject.transform.localPosition.x, -0.78f, -0.03f);
                        }
                        else
                        {
                            otherObject.transform.localPosition = new Vector3(otherObject.transform.localPosition.x, -1.716f, -0.03f);
                        }
                    }
                    else if (character.CharType == CharController.CharacterType.MOM)
                    {
                        selfPc.transform.localPosition = new Vector3(1.32f, -1.56f, selfPc.transform.localPosition.z);
                        if (character.CurrentStance == CharController.StanceTypes.SITTING)
                        {
                            selfPc.transform.localPosition = new Vector3(1.37f, -1.627f, selfPc.transform.localPosition.z);
                            otherObject.transform.localPosition = new Vector3(-1.654f, -0.73f, -0.03f);
                        }
                        else
                        {
                            otherObject.transform.localPosition = new Vector3(-selfPc.transform.localPosition.x, selfPc.transform.localPosition.y, -0.03f);
                        }
                    }
                    else if (character.CharType == CharController.CharacterType.TEENBOY || character.CharType == CharController.CharacterType.TEENGIRL)
                    {
                        selfPc.transform.localPosition = new Vector3(0.965f, -1.143f, selfPc.transform.localPosition.z);
                        if (character.CurrentStance == CharController.StanceTypes.SITTING)
                        {
                            selfPc.transform.localPosition = new Vector3(0.987f, -1.182f, selfPc.transform.localPosition.z);
                        }
                        else
                        {
                            otherObject.transform.localPosition = new Vector3(-selfPc.transform.localPosition.x, selfPc.transform.localPosition.y, -0.03f);
                        }
                    }
                    else if (character.CharType == CharController.CharacterType.BOY || character.CharType == CharController.CharacterType.GIRL)
                    {
                        selfPc.transform.localPosition = new Vector3(0.8f, -0.95f, selfPc.transform.localPosition.z);
                        if (character.CurrentStance == CharController.StanceTypes.SITTING)
                        {
                            selfPc.transform.localPosition = new Vector3(0.8f, -0.92f, selfPc.transform.localPosition.z);
                            otherObject.transform.localPosition = new Vector3(-1.01f, -0.457f, -0.03f);
                            otherObject.transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, -60f);
                        }
                        else
                        {
                            otherObject.transform.localPosition = new Vector3(-selfPc.transform.localPosition.x, selfPc.transform.localPosition.y, -0.03f);
                        }
                    }
                    // Same dummy override, with medic coordinates.
                    if (character.isDummy)
                    {
                        selfPc.transform.localPosition = new Vector3(1.34f, -1.72f, 0f);
                        otherObject.transform.localPosition = new Vector3(-1.34f, -1.72f, 0f);
                    }
                }
            }
            // A hanger container shows the single hanger sprite instead of the loose pair.
            if (con.tagName == TagName.BoxingGlove)
            {
                glovesOff(false);
                selfSr.sprite = OnHangerSprite;
            }
        }

        /// <summary>
        /// Runs on pick-up and is also reused by the replacement step and Discard. Whichever half
        /// is picked while worn destroys its partner, so one object remains and returns to the
        /// loose pair look.
        /// </summary>
        void selfPcHandleMouseDown()
        {
            transform.GetChild(0).transform.localEulerAngles = new Vector3(0, 0, 0);
            transform.localScale = Vector3.one;
            if (onHand)
            {
                onHand = false;
                otherObject.GetComponent<BoxingGlove>().SelfDestroy();
                // Invoked by name after 0.1 s, so the string must match the method name
                // EnableBoxColliders.
                Invoke("EnableBoxColliders", 0.1f);
                selfSr.flipX = false;
                // The true argument lets the search find a Hand even when it is inactive.
                character.GetComponentInChildren<Hand>(true).leftHandItem = null;
                character.GetComponentInChildren<Hand>(true).rightHandItem = null;
                character.OnChangeState -= HandleOnChangeState;
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            glovesOff(true);
        }

        /// <summary>
        /// Unsubscribes before destroying so the character's stance event no longer reaches this
        /// glove. It needs character to be set, which the clone receives from the original.
        /// </summary>
        public void SelfDestroy()
        {
            character.OnChangeState -= HandleOnChangeState;
            GetComponent<PickController>().SelfDestroy();
        }

        void EnableBoxColliders()
        {
            character.LeftHand.container.GetComponent<BoxCollider2D>().enabled = true;
            character.RightHand.container.GetComponent<BoxCollider2D>().enabled = true;
        }

        /// <summary>
        /// Only the right-hand clone reacts. It re-anchors to the right hand container's world
        /// position on each change, then applies a glove- and type-specific offset, and in some
        /// medic cases it also moves the left original.
        /// </summary>
        void HandleOnChangeState(CharController.StanceTypes stanceType)
        {
            if (stanceType == CharController.StanceTypes.SITTING)
            {
                if (!inLeftHand)
                {
                    selfPc.transform.position = character.RightHand.container.transform.position;
                    selfPc.transform.localPosition += new Vector3(0, 0, 0.035f);
                    selfPc.transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, 290);
                    if (gloveType == GloveType.ProtectionGlove)
                    {
                        if (character.CharType == CharController.CharacterType.TEENBOY || character.CharType == CharController.CharacterType.TEENGIRL)
                            selfPc.transform.position += new Vector3(0.09f, 0f, 0f);
                        else if (character.CharType == CharController.CharacterType.BOY || character.CharType == CharController.CharacterType.GIRL)
                            selfPc.transform.position += new Vector3(0.07f, 0f, 0f);
                        else
                            selfPc.transform.position += new Vector3(0.094f, 0.059f, 0f);
                    }
                    if (gloveType == GloveType.MedicGlove)
                    {
                        if (character.CharType == CharController.CharacterType.TEEN)
                        {
                            selfPc.transform.position += new Vector3(0f, 0.026f, 0f);
                        }
                        else if (character.CharType == CharController.CharacterType.MOM)
                        {
                            selfPc.transform.position += new Vector3(-0.015f, 0.026f, 0f);
                            // Moves the original, this clone's partner, to the left hand
                            // container's local position plus the same z lift.
                            otherObject.transform.localPosition = character.LeftHand.container.transform.localPosition + new Vector3(0, 0, 0.035f);
                        }
                        else if (character.CharType == CharController.CharacterType.TEENBOY || character.CharType == CharController.CharacterType.TEENGIRL)
                        {
                            // Matches the sitting position the accept handler gives the original
                            // for these types.
                            otherObject.transform.localPosition = new Vector3(0.987f, -1.182f, otherObject.transform.localPosition.z);
                        }
                        else if (character.CharType == CharController.CharacterType.BOY || character.CharType == CharController.CharacterType.GIRL)
                        {
                            selfPc.transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, -60f);
                        }
                    }
                }
            }
            else if (stanceType == CharController.StanceTypes.STANDING)
            {
                if (!inLeftHand)
                {
                    selfPc.transform.position = character.RightHand.container.transform.position;
                    selfPc.transform.localPosition += new Vector3(0, 0, 0.035f);
                    selfPc.transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, 0);
                    if (gloveType == GloveType.ProtectionGlove)
                    {
                        selfPc.transform.position += new Vector3(0f, 0.09f, 0f);
                    }
                    if (gloveType == GloveType.MedicGlove)
                    {
                        if (character.CharType == CharController.CharacterType.TEEN)
                        {
                            selfPc.transform.position += new Vector3(0f, 0.026f, 0f);
                        }
                        else if (character.CharType == CharController.CharacterType.MOM)
                        {
                            selfPc.transform.position += new Vector3(0.025f, 0.026f, 0f);
                        }
                        else if (character.CharType == CharController.CharacterType.TEENBOY || character.CharType == CharController.CharacterType.TEENGIRL)
                        {
                            selfPc.transform.position += new Vector3(0.003f, -0.017f, 0f);
                        }
                        // Standing medic gloves re-mirror the original from this clone's x and y,
                        // keeping the original's own z.
                        otherObject.transform.localPosition = new Vector3(-selfPc.transform.localPosition.x, selfPc.transform.localPosition.y, otherObject.transform.localPosition.z);
                    }
                }
            }
        }

        /// <summary>
        /// true shows the two loose sprites and hides the worn sprite; false does the reverse. The
        /// loose pivot is levelled on every call, and mouse-up tilts it again.
        /// </summary>
        void glovesOff(bool gloveOff)
        {
            selfSr.enabled = !gloveOff;
            leftGloveOff.enabled = gloveOff;
            rightGloveOff.enabled = gloveOff;
            glovesOffRotation.localEulerAngles = new Vector3(0, 0, 0);
        }

        void selfPcHandleMouseUp()
        {
            // Tilts the single sprite to -53 only when it is visible and the glove's parent holds
            // no Hand, so a glove worn on a hand keeps its angle.
            if (transform.GetChild(0).GetComponent<SpriteRenderer>().enabled && transform.parent && !transform.parent.GetComponentInChildren<Hand>())
            {
                transform.GetChild(0).transform.localEulerAngles = new Vector3(0, 0, -53);
            }
            glovesOffRotation.localEulerAngles = new Vector3(0f, 0f, -53);
            // A boxing glove dropped on a hanger container stands upright again.
            if (gloveType == GloveType.BoxingGlove && (transform.GetComponentInParent<Container>() != null && transform.GetComponentInParent<Container>().tagName == TagName.BoxingGlove))
            {
                selfSr.transform.localEulerAngles = new Vector3(0f, 0f, 0);
            }
        }

        public void HideGlove()
        {
            gameObject.SetActive(false);
        }

        public void ShowGlove()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Places the right-hand clone for a sitting character. It goes to the right hand
        /// container's world position, lifted 0.035 in local z and rotated to 290, then shifted by
        /// the given world offset, e.g. 0.094, 0.059 for TEEN and MOM.
        /// </summary>
        private void SetGlovesProtectionOnSitting(float xSet, float ySet)
        {
            otherObject.transform.position = character.RightHand.container.transform.position;
            otherObject.transform.localPosition += new Vector3(0, 0, 0.035f);
            otherObject.transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, 290);
            otherObject.transform.position += new Vector3(xSet, ySet, 0f);
        }

        /// <summary>
        /// Replays pick-up then release so a worn pair collapses into one loose glove. The glove is
        /// then detached and handed to physics, and finally the object's own scale and rotation are
        /// levelled.
        /// </summary>
        public void Discard()
        {
            selfPcHandleMouseDown();
            selfPc.transform.SetParent(null);
            GetComponent<Rigidbody2D>().isKinematic = false;
            selfPcHandleMouseUp();
            selfPc.SetSpritesOrderToPick();
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
        }
    }
}
