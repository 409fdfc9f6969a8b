/*
 * Switches one piece of clothing between five visual forms (folded, hanged, standing, sitting,
 * sleeping) by activating exactly one of five child objects and reshaping the root's colliders to
 * match. Awake caches the children's renderers and colliders, records the authored sprites and
 * positions as the adult set, and subscribes to the PickController's events. Dragging shows the
 * hanged form, and releasing or landing shows the folded form. The wearing forms take their sprite
 * and local offset from the adult, child or baby set, chosen by character type. Every setup calls
 * RecalculateBounds before and after the swap, and only a positive order overrides the sorting
 * order.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Zalmera
{
    public class ClothSetup : MonoBehaviour
    {
        /// <summary>
        /// Bundles a child GameObject with its SpriteRenderer and BoxCollider2D. Because this is a
        /// struct, Get has to be called on the stored field itself, as Awake does, so the filled
        /// references land in that field and not in a temporary copy.
        /// </summary>
        [Serializable]
        public struct Union
        {
            public GameObject obj;
            [HideInInspector]
            public SpriteRenderer renderer;
            public BoxCollider2D BoxCol;

            /// <summary>
            /// Fills BoxCol and renderer from obj through FillComponent, which logs a warning when
            /// a component is absent; obj must already be assigned, otherwise both references stay
            /// unchanged.
            /// </summary>
            public void Get()
            {
                obj.FillComponent<BoxCollider2D>(ref BoxCol);
                obj.FillComponent<SpriteRenderer>(ref renderer);
            }
        }

        /// <summary>
        /// Per-age sprite and local position for each of the three wearing forms. A null sprite for
        /// a form makes the matching setup leave that form's current sprite and position untouched.
        /// </summary>
        [Serializable]
        public class SpriteSave
        {
            public Vector3 sittingPos;
            public Sprite sitting;

            public Vector3 standingPos;
            public Sprite standing;

            public Vector3 sleepingPos;
            public Sprite sleeping;
        }
        /// <summary>
        /// Uniform x/y scale factors applied by Clothing.SetScale while worn by MOM (momMultiply)
        /// or either teen type (teenMultiply); z stays 1.
        /// </summary>
        public float momMultiply = 1;
        public float teenMultiply = 1;

        Union me;

        /// <summary>
        /// Character types allowed to wear this cloth. Clothing.Ok matches the wearer against it,
        /// and Clothing reads element 0 as a default type, so those paths need it non-empty.
        /// </summary>
        public CharController.CharacterType[] compattible_character;

        /// <summary>
        /// The five form children. After any setup call exactly one of them is active, and
        /// foldedObject.BoxCol supplies the root collider shape while folded.
        /// </summary>
        public Union standingObject;
        public Union sittingObject;
        public Union sleepingObject;
        public Union foldedObject;
        public Union hangedObject;
        /// <summary>
        /// Inspector-set sets for BOY/GIRL (Child) and BABYBOY/BABAYGIRL (Baby). Big is built in
        /// Awake from the sprites authored on the form children, so adults and teens get the
        /// original look back after a younger wearer.
        /// </summary>
        public SpriteSave Child;
        SpriteSave Big = new SpriteSave();
        public SpriteSave Baby;
        Container parentContainer;
        PickController pc;
        /// <summary>
        /// Runs on every drag event. The active check makes the switch happen only once per drag:
        /// the cloth is lifted one world unit and shown hanged, and order -1 keeps its current
        /// sorting order.
        /// </summary>
        private void Drag()
        {
            if (!hangedObject.obj.activeInHierarchy)
            {
                transform.position += Vector3.up;
                HangedSetup(-1);
            }
        }
        /// <summary>
        /// Landing shows the folded form unless it is already showing; HitGround is subscribed to
        /// the same event.
        /// </summary>
        private void Fall(Collision2D col)
        {
            if (!foldedObject.obj.activeInHierarchy)
            {
                FoldedSetup(-1);
            }
        }
        /// <summary>
        /// On release the cloth folds only when it is neither parented under a Clothing nor snapped
        /// through SnapToSupport. The two empty branches exist to exclude those cases, which leaves
        /// worn or snapped cloth in its current form.
        /// </summary>
        void MouseUp()
        {
            if (!foldedObject.obj.activeInHierarchy)
            {
                var snapToSupport = gameObject.GetComponent<SnapToSupport>();
                if (gameObject.transform.parent != null && gameObject.transform.parent.gameObject.GetComponent<Clothing>() != null)
                { }
                else if (snapToSupport != null && snapToSupport.snapped)
                { }
                else
                {
                    FoldedSetup(-1);
                }
            }
        }


        /// <summary>
        /// Filled in Awake from hangedObject's BoxCollider2D; HangedSetup copies its size and
        /// offset onto the root collider.
        /// </summary>
        [HideInInspector]
        public BoxCollider2D foldedbox;

        /// <summary>
        /// Root box collider size and offset, captured in Awake before any setup reshapes the
        /// collider.
        /// </summary>
        public Vector2 defSize, defOffset;

        /// <summary>
        /// Waits one frame before asking the PickController to reapply sprite sorting orders, so
        /// the form switch made in the same hit-ground event is already active.
        /// </summary>
        IEnumerator wait()
        {

            yield return null;
            pc.SetSpritesSortingOrders();
        }
        /// <summary>
        /// Used only as a presence check in HitGround: a cloth without OverriderSortOrder logs a
        /// message and skips the sorting refresh.
        /// </summary>
        OverriderSortOrder ren;
        [HideInInspector]
        BoxCollider2D _boxColl;
        PolygonCollider2D _polygonColl;

        /// <summary>
        /// Lazily cached root colliders; while the cache compares equal to null, GetComponent is
        /// tried again on each access.
        /// </summary>
        BoxCollider2D BoxColl
        {
            get
            {
                if (_boxColl == null)
                {
                    _boxColl = GetComponent<BoxCollider2D>();
                }
                return _boxColl;
            }
        }
        PolygonCollider2D PolygonColl
        {
            get
            {
                if (_polygonColl == null)
                {
                    _polygonColl = GetComponent<PolygonCollider2D>();
                }
                return _polygonColl;
            }
        }

        void HitGround(Collision2D col)
        {
            if (ren == null)
            {
                Debug.Log("please attach sprite renderer to cloth");
                return;
            }
            StartCoroutine(wait());
        }

        /// <summary>
        /// Order matters here. The form Unions must be filled before foldedbox is read from
        /// hangedObject and before Big reads their renderers and transforms, and the root collider
        /// defaults are read before any setup resizes it.
        /// </summary>
        void Awake()
        {
            ren = this.gameObject.GetComponent<OverriderSortOrder>();
            // pc is required: every event subscription below and every setup method dereferences
            // it.
            gameObject.FillComponent<PickController>(ref pc);
            pc.OnMouseDrag += Drag;

            pc.OnHitGround += Fall;
            pc.OnMouseUp += MouseUp;
            pc.OnHitGround += HitGround;
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnMouseDown += this.HandleMouseDown;
            me.obj = this.gameObject;
            me.Get();
            this.standingObject.Get();
            this.sittingObject.Get();
            this.sleepingObject.Get();
            this.foldedObject.Get();
            this.hangedObject.Get();
            this.hangedObject.obj.FillComponent<BoxCollider2D>(ref foldedbox);

            defSize = this.BoxColl.size;

            defOffset = this.BoxColl.offset;

            // The sprites and positions authored on the form children become the adult/teen set,
            // so the setups can restore them after a Child or Baby set has replaced them.
            this.Big.sitting = this.sittingObject.renderer.sprite;
            this.Big.sleeping = this.sleepingObject.renderer.sprite;
            this.Big.standing = this.standingObject.renderer.sprite;
            this.Big.sittingPos = this.sittingObject.obj.transform.localPosition;
            this.Big.sleepingPos = this.sleepingObject.obj.transform.localPosition;
            this.Big.standingPos = this.standingObject.obj.transform.localPosition;

            // Has an effect only if this cloth already sits under a CharController whose Feet
            // container is non-empty.
            setShoeZPosition();
        }
        /// <summary>
        /// Picking the cloth up resets its scale to 1, undoing any momMultiply or teenMultiply
        /// scale applied while it was worn.
        /// </summary>
        void HandleMouseDown()
        {
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// When the cloth is accepted by a CharOutfit container and the wearer's type is listed as
        /// compatible, the shoe depth is reapplied. The &amp;&amp; means the Clothing ancestor is
        /// looked up only for CharOutfit containers, and it is assumed to exist there.
        /// </summary>
        void HandleWasAccepted(Container cont)
        {
            if (cont.tagName == TagName.CharOutfit && GetComponentInParent<Clothing>().Ok(GetComponent<ClothSetup>().compattible_character))
            {
                setShoeZPosition();
            }
        }

        /// <summary>
        /// Plays a drop sound only when the cloth is not under a Clothing: the hanger sound if the
        /// Rigidbody2D is kinematic, the generic one otherwise.
        /// </summary>
        public void FoldedSetup(int order)
        {
            pc.RecalculateBounds();
            if (transform.GetComponentInParent<Clothing>()==null){
                if(GetComponent<Rigidbody2D>().isKinematic){
                    SoundManager.Instance.Play(SoundManager.SoundType.Effect,"drop hanger with outfit on floor op3");
                }else{
                    SoundManager.Instance.Play(SoundManager.SoundType.Effect,"drop clothes - generic");
                }  
            }
            // The root box collider takes the folded child's shape, and both root colliders are
            // re-enabled, undoing what the wearing and hanged setups disabled.
            this.BoxColl.size = foldedObject.BoxCol.size;
            this.BoxColl.offset = foldedObject.BoxCol.offset;
            this.PolygonColl.enabled = true;
            this.BoxColl.enabled = true;
            this.standingObject.obj.SetActive(false);
            this.sittingObject.obj.SetActive(false);
            this.sleepingObject.obj.SetActive(false);
            this.hangedObject.obj.SetActive(false);
            this.foldedObject.obj.SetActive(true);
            // Clothing passes its OverriderSortOrder value, so a value of 5 sets sortingOrder 5;
            // the -1 passed by the drag and drop handlers, or 0, leaves the order unchanged.
            if (order > 0)
            {
                foldedObject.renderer.sortingOrder = order;
            }
            pc.RecalculateBounds();
        }
        /// <summary>
        /// MOM, DAD and both teen types use Big, BOY/GIRL use Child, and the two baby types use
        /// Baby. Any other type, or a null sprite in the chosen set, keeps the standing child's
        /// current sprite and position. Child and Baby must be non-null when their types arrive.
        /// </summary>
        public void StandingSetup(int order, CharController.CharacterType charType)
        {
            pc.RecalculateBounds();
            if (charType == CharController.CharacterType.MOM || charType == CharController.CharacterType.DAD || charType == CharController.CharacterType.TEENBOY || charType == CharController.CharacterType.TEENGIRL)
            {
                if (Big.standing != null)
                {
                    standingObject.obj.transform.localPosition = Big.standingPos;
                    standingObject.renderer.sprite = Big.standing;
                }
            }
            if (charType == CharController.CharacterType.BOY || charType == CharController.CharacterType.GIRL)
            {
                if (Child.standing != null)
                {
                    standingObject.obj.transform.localPosition = Child.standingPos;
                    standingObject.renderer.sprite = Child.standing;
                }
            }
            if (charType == CharController.CharacterType.BABYBOY || charType == CharController.CharacterType.BABAYGIRL)
            {
                if (Baby.standing != null)
                {
                    standingObject.obj.transform.localPosition = Baby.standingPos;
                    standingObject.renderer.sprite = Baby.standing;
                }
            }
            // Colliders are disabled only under a non-dummy CharController (the search includes
            // this object). On a dummy, or with no CharController above, they keep their current
            // state.
            if (GetComponentInParent<CharController>() != null && !GetComponentInParent<CharController>().isDummy)
            {
                BoxColl.enabled = false;
                PolygonColl.enabled = false;
            }
            this.foldedObject.obj.SetActive(false);
            this.sittingObject.obj.SetActive(false);
            this.sleepingObject.obj.SetActive(false);
            this.hangedObject.obj.SetActive(false);
            this.standingObject.obj.SetActive(true);
            if (order > 0)
            {
                standingObject.renderer.sortingOrder = order;
            }
            pc.RecalculateBounds();
        }
        /// <summary>
        /// Uses the same set selection as StandingSetup but keyed on contr.CharType; a null contr
        /// skips the sprite swap yet still shows the sitting form. Unlike standing, both root
        /// colliders are disabled unconditionally.
        /// </summary>
        public void SittingSetup(int order, CharController contr)
        {
            pc.RecalculateBounds();
            if (contr != null)
            {
                if (contr.CharType == CharController.CharacterType.MOM || contr.CharType == CharController.CharacterType.DAD || contr.CharType == CharController.CharacterType.TEENBOY || contr.CharType == CharController.CharacterType.TEENGIRL)
                {
                    if (Big.sitting != null)
                    {
                        sittingObject.obj.transform.localPosition = Big.sittingPos;
                        sittingObject.renderer.sprite = Big.sitting;
                    }
                }
                if (contr.CharType == CharController.CharacterType.BOY || contr.CharType == CharController.CharacterType.GIRL)
                {
                    if (Child.sitting != null)
                    {
                        sittingObject.obj.transform.localPosition = Child.sittingPos;
                        sittingObject.renderer.sprite = Child.sitting;
                    }
                }
                if (contr.CharType == CharController.CharacterType.BABYBOY || contr.CharType == CharController.CharacterType.BABAYGIRL)
                {
                    if (Baby.sitting)
                    {
                        sittingObject.obj.transform.localPosition = Baby.sittingPos;
                        sittingObject.renderer.sprite = Baby.sitting;
                    }
                }
            }
            BoxColl.enabled = false; PolygonColl.enabled = false;
            this.foldedObject.obj.SetActive(false);
            this.sittingObject.obj.SetActive(true);
            this.sleepingObject.obj.SetActive(false);
            this.hangedObject.obj.SetActive(false);
            this.standingObject.obj.SetActive(false);
            if (order > 0)
            {
                sittingObject.renderer.sortingOrder = order;
            }
            pc.RecalculateBounds();
        }
        /// <summary>
        /// Mirrors SittingSetup for the sleeping form, except that the root colliders are left as
        /// they are.
        /// </summary>
        public void SleepingSetup(int order, CharController contr)
        {
            pc.RecalculateBounds();
            if (contr != null)
            {
                if (contr.CharType == CharController.CharacterType.MOM || contr.CharType == CharController.CharacterType.DAD || contr.CharType == CharController.CharacterType.TEENBOY || contr.CharType == CharController.CharacterType.TEENGIRL)
                {
                    if (Big.sleeping != null)
                    {
                        sleepingObject.obj.transform.localPosition = Big.sleepingPos;
                        sleepingObject.renderer.sprite = Big.sleeping;
                    }
                }
                if (contr.CharType == CharController.CharacterType.BOY || contr.CharType == CharController.CharacterType.GIRL)
                {
                    if (Child.sleeping != null)
                    {
                        sleepingObject.obj.transform.localPosition = Child.sleepingPos;
                        sleepingObject.renderer.sprite = Child.sleeping;
                    }
                }
                if (contr.CharType == CharController.CharacterType.BABYBOY || contr.CharType == CharController.CharacterType.BABAYGIRL)
                {
                    if (Baby.sleeping != null)
                    {
                        sleepingObject.obj.transform.localPosition = Baby.sleepingPos;
                        sleepingObject.renderer.sprite = Baby.sleeping;
                    }
                }
            }
            this.foldedObject.obj.SetActive(false);
            this.sittingObject.obj.SetActive(false);
            this.sleepingObject.obj.SetActive(true);
            this.hangedObject.obj.SetActive(false);
            this.standingObject.obj.SetActive(false);
            if (order > 0)
            {
                sleepingObject.renderer.sortingOrder = order;
            }
            pc.RecalculateBounds();
        }
        /// <summary>
        /// Only the box collider stays enabled. Its offset is the hanged child's collider offset
        /// plus that child's local x/y, which moves it into root space when the child is unscaled
        /// and unrotated; for example, offset (0, 0.5) on a child at (0.2, -1) gives a root offset
        /// of (0.2, -0.5).
        /// </summary>
        public void HangedSetup(int order)
        {
            pc.RecalculateBounds();
            this.PolygonColl.enabled = false;
            this.BoxColl.enabled = true;
            this.BoxColl.size = foldedbox.size;
            this.BoxColl.offset = foldedbox.offset + new Vector2(foldedbox.transform.localPosition.x, foldedbox.transform.localPosition.y);
            this.foldedObject.obj.SetActive(false);
            this.sittingObject.obj.SetActive(false);
            this.standingObject.obj.SetActive(false);
            this.hangedObject.obj.SetActive(true);
            this.sleepingObject.obj.SetActive(false);
            if (order > 0)
            {
                hangedObject.renderer.sortingOrder = order;
            }
            pc.RecalculateBounds();
        }

       

        /// <summary>
        /// putClothAboveShoe drives setShoeZPosition and putClothAboveCast drives setCastZPosition.
        /// </summary>
        public bool putClothAboveShoe, putClothBehindShoe, putClothAboveCast, putClothPriority;
        /// <summary>
        /// Handles the setting of shoe z position based on the option
        /// putClothAboveShoe in this cloth
        /// </summary>
        public void setShoeZPosition()
        {
            // Sets the local z of the first child in the wearer's Feet container to 0.018 when
            // flagged, or back to 0 otherwise, copying x and y unchanged. Nothing happens without
            // a CharController ancestor or with an empty Feet container.
            if (putClothAboveShoe)
            {
                if (GetComponentInParent<CharController>() != null && !GetComponentInParent<CharController>().Feet.container.IsEmpty)
                {
                    GetComponentInParent<CharController>().Feet.container.transform.GetChild(0).transform.localPosition = new Vector3(GetComponentInParent<CharController>().Feet.container.transform.GetChild(0).transform.localPosition.x, GetComponentInParent<CharController>().Feet.container.transform.GetChild(0).transform.localPosition.y, 0.018f);
                }
            }
            else
            {
                if (GetComponentInParent<CharController>() != null && !GetComponentInParent<CharController>().Feet.container.IsEmpty)
                {
                    GetComponentInParent<CharController>().Feet.container.transform.GetChild(0).transform.localPosition = new Vector3(GetComponentInParent<CharController>().Feet.container.transform.GetChild(0).transform.localPosition.x, GetComponentInParent<CharController>().Feet.container.transform.GetChild(0).transform.localPosition.y, 0f);
                }
            }
        }
        /// <summary>
        /// Handles the setting of cast z position based on the option
        /// putClothAboveCast in this cloth
        /// </summary>
        public void setCastZPosition()
        {
            // When flagged, each hand's first child moves to z 0.04 only if that hand holds
            // something with a HandleCast beneath it. When not flagged, any non-empty hand is
            // reset to z 0 regardless of HandleCast. Each hand is checked independently, and
            // nothing happens without a CharController ancestor.
            if (putClothAboveCast)
            {
                if (GetComponentInParent<CharController>() != null)
                {
                    if (!GetComponentInParent<CharController>().RightHand.container.IsEmpty && GetComponentInParent<CharController>().RightHand.container.GetComponentInChildren<HandleCast>() != null)
                    {
                        GetComponentInParent<CharController>().RightHand.container.transform.GetChild(0).transform.localPosition = new Vector3(GetComponentInParent<CharController>().RightHand.container.transform.GetChild(0).transform.localPosition.x, GetComponentInParent<CharController>().RightHand.container.transform.GetChild(0).transform.localPosition.y, 0.04f);
                    }
                    if (!GetComponentInParent<CharController>().LeftHand.container.IsEmpty && GetComponentInParent<CharController>().LeftHand.container.GetComponentInChildren<HandleCast>() != null)
                    {
                        GetComponentInParent<CharController>().LeftHand.container.transform.GetChild(0).transform.localPosition = new Vector3(GetComponentInParent<CharController>().LeftHand.container.transform.GetChild(0).transform.localPosition.x, GetComponentInParent<CharController>().LeftHand.container.transform.GetChild(0).transform.localPosition.y, 0.04f);
                    }
                }
            }
            else
            {
                if (GetComponentInParent<CharController>() != null)
                {
                    if (!GetComponentInParent<CharController>().RightHand.container.IsEmpty)
                    {
                        GetComponentInParent<CharController>().RightHand.container.transform.GetChild(0).transform.localPosition = new Vector3(GetComponentInParent<CharController>().RightHand.container.transform.GetChild(0).transform.localPosition.x, GetComponentInParent<CharController>().RightHand.container.transform.GetChild(0).transform.localPosition.y, 0f);
                    }
                    if (!GetComponentInParent<CharController>().LeftHand.container.IsEmpty)
                    {
                        GetComponentInParent<CharController>().LeftHand.container.transform.GetChild(0).transform.localPosition = new Vector3(GetComponentInParent<CharController>().LeftHand.container.transform.GetChild(0).transform.localPosition.x, GetComponentInParent<CharController>().LeftHand.container.transform.GetChild(0).transform.localPosition.y, 0f);
                    }
                }
            }
        }
    }
}///end of namespace
