/*
 * Manages an outfit slot on a character or on a stand-alone holder. It listens to its Container
 * for received and removed items, tracks the currently worn ClothSetup, and switches that cloth to
 * the form matching the wearer's stance. Start resolves the wearer from the parents and the
 * Container and OverriderSortOrder from this object, then sets up any cloth already placed as a
 * child. Incompatible cloth is discarded, folded and, with removeAnim on a non-dummy wearer,
 * animated down by drop. StanceChanged reapplies the form for the current stance when called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

namespace Zalmera
{
    public class Clothing : MonoBehaviour
    {
        Vector3 currentClothPosition;
        float outfitLocalYPosition;
        /// <summary>
        /// Set on each receive to the nearest parent SpriteRenderer's order plus 1, and applied by
        /// drop to the fallen cloth; a body at order 10 gives 11.
        /// </summary>
        int sortOrder;
        [HideInInspector]
        public CharController character;
        Container container;
        ClothSetup current_outfit; // here we need references to current placed outfit for specific character
        OverriderSortOrder ren;
        /// <summary>
        /// When false, replaced or rejected cloth is still folded and discarded but stays where it
        /// is instead of being animated down by drop.
        /// </summary>
        public bool removeAnim = true;

		public UnityEvent onAdd;
		public UnityEvent onRemove;


		/// <summary>
		/// Linear search for the wearer's type in ch, so an empty array returns false. A non-empty
		/// ch requires character to be set, because character.CharType is read for each element.
		/// </summary>
		public bool Ok(CharController.CharacterType[] ch)
        {
            foreach (var item in ch)
            {
                if (item == character.CharType)
                {

                    return true;
                }
            }
            return false;
        }

        private void Start()
        {
            // Defaults to 1, or becomes the wearer's y minus this object's y; a wearer at y 2 with
            // the holder at 0.5 gives 1.5.
            outfitLocalYPosition = 1;
            if (GetComponentInParent<CharController>()!=null)
            {
                outfitLocalYPosition = GetComponentInParent<CharController>().transform.position.y - transform.position.y;
            }
            // The parent search includes this object. character stays null for a holder that is
            // not under a CharController, and most branches below depend on that.
            gameObject.FillComponent<CharController>(ref character, Help.Fill.Parent);
            gameObject.FillComponent<Container>(ref container);
            container.OnReceivedObject += HandleContainerReceivedObject;
            container.OnRemovedObject += HandleContainerRemovedOutfit;

            // A container that already holds an item gets its first child's box collider sized
            // from index 0 of the first ClothSetup below, inactive ones included: BOY/GIRL get a
            // 1x2 box offset down by 1, every other type a 1.5x3 box offset down by 1.5.
            if (!container.IsEmpty)
            {
                switch (GetComponentInChildren<ClothSetup>(true).compattible_character[0])
                {
                    case CharController.CharacterType.BOY:
                    case CharController.CharacterType.GIRL:
                        container.transform.GetChild(0).GetComponent<BoxCollider2D>().offset = new Vector2(0, -1);
                        container.transform.GetChild(0).GetComponent<BoxCollider2D>().size =
                            new Vector2(1, 2);
                        break;
                    default:
                        container.transform.GetChild(0).GetComponent<BoxCollider2D>().offset = new Vector2(0, -1.5f);
                        container.transform.GetChild(0).GetComponent<BoxCollider2D>().size =
                            new Vector2(1.5f, 3);
                        break;
                }
            }
            gameObject.FillComponent<OverriderSortOrder>(ref ren);
            if (transform.childCount > 0)
            {
                // The first child is taken as the current outfit.
                transform.GetChild(0).gameObject.FillComponent<ClothSetup>(ref current_outfit);



                // With a wearer, cloth that does not list the wearer's type is folded and
                // discarded immediately. Without a wearer, the cloth is kept in whatever form it
                // has.
                if (character != null && !Ok(current_outfit.compattible_character))
                {
                    current_outfit.FoldedSetup(ren.sortingOrder);
                    container.Discard(current_outfit.GetComponent<PickController>());
                    current_outfit = null;
                }
                else
                {
                    if (character != null)
                    {
                        current_outfit.StandingSetup(ren.sortingOrder, character.CharType);
                        SetScale();
                    }

                    // A dummy gets a second StandingSetup forced to TEENBOY, which selects the Big
                    // sprite set, and its root box collider is then enabled whatever its prior
                    // state.
                    if (character != null && character.isDummy)
                    {
                        current_outfit.StandingSetup(ren.sortingOrder, CharController.CharacterType.TEENBOY);
                        current_outfit.GetComponent<BoxCollider2D>().enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// With a wearer, compatible cloth replaces the current outfit and takes the stance form,
        /// while incompatible cloth is discarded and folded. Without a wearer, an existing outfit
        /// is folded and the new item is not adopted. Otherwise a non-mannequin holder adopts the
        /// item standing as its first listed type, and a mannequin shows it standing with the baby
        /// set without adopting it. SetScale runs on every path but acts only with a wearer.
        /// </summary>
        public void HandleContainerReceivedObject(PickController obj)
        {
			if (onAdd!=null)
			{
				onAdd.Invoke();
			}
            ClothSetup cs= obj.GetComponent<ClothSetup>(); 
            if (character!=null)
            {
                sortOrder = GetComponentInParent<SpriteRenderer>().sortingOrder + 1;
                if (character.isDummy)
                {
                    // For a dummy, obj's box collider is sized from index 0 of the first active
                    // ClothSetup under this object, using the same BOY/GIRL versus other split as
                    // Start.
                    switch (GetComponentInChildren<ClothSetup>().compattible_character[0])
                    {
                        case CharController.CharacterType.BOY:
                        case CharController.CharacterType.GIRL:
                            obj.GetComponent<BoxCollider2D>().offset = new Vector2(0, -1);
                            obj.GetComponent<BoxCollider2D>().size =
                                new Vector2(1, 2);
                            break;
                        default:
                            obj.GetComponent<BoxCollider2D>().offset = new Vector2(0, -1.5f);
                            obj.GetComponent<BoxCollider2D>().size =
                                new Vector2(1.5f, 3);
                            break;
                    }
                }
                if (Ok(cs.compattible_character))
                {
                    cs.setShoeZPosition();
                    // The previous outfit is folded, discarded and optionally dropped before
                    // current_outfit is reassigned, because drop receives the old reference.
                    if (current_outfit != null)
                    {
                        current_outfit.FoldedSetup(ren.sortingOrder);
                        currentClothPosition = current_outfit.transform.position;
                        container.Discard(current_outfit.GetComponent<PickController>());
                        if(removeAnim && !character.GetComponent<CharController>().isDummy)
                        StartCoroutine(drop(current_outfit));
                    }
                    current_outfit = cs;
					SoundManager.Instance.Play(SoundManager.SoundType.Effect, "put on clothes - generic op1");
                    // Stances other than the three listed leave the new outfit in the form it
                    // arrived in.
                    switch (character.CurrentStance)
                    {
                        case CharController.StanceTypes.STANDING:
                            current_outfit.StandingSetup(ren.sortingOrder, this.character.CharType);
                            break;
                        case CharController.StanceTypes.SITTING:
                            current_outfit.SittingSetup(ren.sortingOrder, this.character);
                            break;
                        case CharController.StanceTypes.SLEEPING:
                            current_outfit.SleepingSetup(ren.sortingOrder, this.character);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Rejected cloth is removed from the container before it is folded and,
                    // optionally, animated down.
                    container.Discard(obj);
                    cs.FoldedSetup(ren.sortingOrder);
                    if(removeAnim && !character.GetComponent<CharController>().isDummy)
                    StartCoroutine(drop(obj.GetComponent<ClothSetup>()));
                }

            }
            else if (current_outfit != null) 
            {
                // Without a wearer, an existing outfit is folded and the received item is left
                // untouched.
                currentClothPosition = current_outfit.transform.position;
                current_outfit.FoldedSetup(ren.sortingOrder);
            }
            else if(container.tagName!=TagName.Mannequin)
            {
                current_outfit = cs;
                // compattible_character must be non-empty here.
                current_outfit.StandingSetup(ren.sortingOrder, cs.compattible_character[0]);
            }else if(container.tagName==TagName.Mannequin)
            {
                cs.StandingSetup(ren.sortingOrder, CharController.CharacterType.BABAYGIRL);
            }
            SetScale();          
        }


        /// <summary>
        /// MOM uses momMultiply, both teen types use teenMultiply, and DAD resets to 1; other types
        /// such as children and babies keep their current scale. For example, teenMultiply 0.9
        /// gives localScale (0.9, 0.9, 1).
        /// </summary>
        void SetScale()
        {
            if (character==null)
            {
                return;
            }
            if (current_outfit==null)
            {
                return;
            }
            switch (this.character.CharType)
            {
                case CharController.CharacterType.MOM:
                    current_outfit.transform.localScale = new Vector3(current_outfit.momMultiply, current_outfit.momMultiply, 1);

                    break;
                case CharController.CharacterType.TEENBOY:
                    current_outfit.transform.localScale = new Vector3(current_outfit.teenMultiply, current_outfit.teenMultiply, 1);

                    break;
                case CharController.CharacterType.TEENGIRL:
                    current_outfit.transform.localScale = new Vector3(current_outfit.teenMultiply, current_outfit.teenMultiply, 1);

                    break;
                case CharController.CharacterType.DAD:
                    current_outfit.transform.localScale = new Vector3(1, 1, 1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Does nothing without a wearer or a current outfit, and stances other than the three
        /// listed leave the outfit unchanged.
        /// </summary>
        public void StanceChanged()
        {
            if (this.character == null)
            {
                return;
            }
            if (current_outfit != null)
            {
                switch (character.CurrentStance)
                {
                    case CharController.StanceTypes.STANDING:
                        current_outfit.StandingSetup(ren.sortingOrder, this.character.CharType);
                        break;
                    case CharController.StanceTypes.SITTING:
                        current_outfit.SittingSetup(ren.sortingOrder, this.character);
                        break;
                    case CharController.StanceTypes.SLEEPING:
                        currentClothPosition = current_outfit.transform.position;
                        current_outfit.SleepingSetup(ren.sortingOrder, this.character);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Moves the cloth vertically over 0.2 seconds to a target y. If the wearer has no
        /// Container above it, the target is the wearer's y plus the wearer's PolyCollBasePoint
        /// minus the cloth's PolyCollBasePoint; otherwise it is the container's y plus its
        /// dropPoint.y. The cloth then has its velocity zeroed, snaps to the target, takes
        /// sortOrder on S_PICK, becomes kinematic and gets scale 1.
        /// </summary>
        public IEnumerator drop(ClothSetup currentCloth)
        {
            PickController character = GetComponentInParent<CharController>().GetComponent<PickController>();
            character.CalculatebasePoint();
            float startPosition = currentCloth.transform.position.y;
            Container cont = character.GetComponentInParent<Container>();
            float targetPosition;
            if (cont == null)
                targetPosition = character.transform.position.y + character.PolyCollBasePoint - currentCloth.GetComponent<PickController>().PolyCollBasePoint;
            else
            {//place it right above basePoint of the container it's been put into:
                var sr = this.GetComponentInChildren<SpriteRenderer>();
                targetPosition = cont.transform.position.y + cont.dropPoint.y;
            }
            // The lerp fraction is 1 - remaining*5: with 0.2 s left it is 0, with 0.1 s left 0.5,
            // and it nears 1 at the end; the final snap after the loop covers any shortfall.
            var endTime = Time.time + 0.2f;

            while (Time.time < endTime)
            {
                //movint the cloth to the point it should've been dropped from the character:
                currentCloth.transform.position = new Vector3(currentCloth.transform.position.x, Mathf.Lerp(startPosition, targetPosition, 1 - (endTime - Time.time) * 5),
                    currentCloth.transform.position.z);
                yield return null;
            }

            Vector2 colliderBasePoint = (Vector2)character.GetComponent<PolygonCollider2D>().bounds.center -
                                        new Vector2(0, character.GetComponent<PolygonCollider2D>().bounds.extents.y);
            // check the point where the collider base point is now, we'll see if it's sensing the freeze layout there
            Collider2D floorCol = Physics2D.OverlapPoint(colliderBasePoint, LayerMask.GetMask("L_FREEZE"));

            currentCloth.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            character.onFreezeLayer = true;
            //Finally:
            currentCloth.transform.position = new Vector3(currentCloth.transform.position.x, targetPosition, currentCloth.transform.position.z);
            currentCloth.GetComponent<PickController>().SetSortingOrderTo(sortOrder, "S_PICK");
            currentCloth.GetComponent<Rigidbody2D>().isKinematic = true;
            currentCloth.transform.localScale = new Vector3(1, 1, 1);
        }

        /// <summary>
        /// Any removal clears current_outfit, even if obj is not the worn item; onRemove fires
        /// first.
        /// </summary>
        public void HandleContainerRemovedOutfit(PickController obj)
        {
			if (onRemove!=null)
			{
				onRemove.Invoke();
			}
            if (current_outfit != null)
            {
                current_outfit = null;
            }
        }
    }



}///end of namespace
