/*
 * When dropped on a character's outfit slot, the bandage covers the character: it locks the hat,
 * feet, hand, face and similar slots, discards items those slots hold, hides hair and feet, and
 * plays a sound. Discarding the bandage reverses most of this. Teen boy and teen girl characters
 * are refused at the outfit slot, and currentCharacter stays null for them, so HandleWasDiscarded
 * does nothing. HandleFeetAndHat and CheckForHatAndShoe both read currentCharacter, so it must be
 * set before either runs. A hand container only gives the bandage a local offset.
 */
using UnityEngine;
using Zalmera;

namespace Zalmera
{
    public class Bandage : MonoBehaviour
    {
        public AudioClip audio;

        private PickController pc;

        /// <summary>
        /// The character wearing the bandage as an outfit; null when the bandage is held elsewhere
        /// or was refused.
        /// </summary>
        private CharController currentCharacter;

        // Use this for initialization
        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnWasDiscarded += HandleWasDiscarded;
        }

        void HandleWasAccepted(Container con)
        {
            if (con.tagName == TagName.CharOutfit)
            {
                currentCharacter = con.GetComponentInParent<CharController>();

                if (currentCharacter.CharType != CharController.CharacterType.TEENBOY && currentCharacter.CharType != CharController.CharacterType.TEENGIRL)
                {
                    // Slots are locked first and then cleared. Note that false passed to
                    // CheckForHatAndShoe means hide, the opposite sense of the flag passed to
                    // HandleFeetAndHat.
                    HandleFeetAndHat(true);
                    CheckForHatAndShoe(false);

					// The clip's name is the sound key; when no clip is assigned, the literal
					// fallback text is passed instead.
					SoundManager.Instance.Play(SoundManager.SoundType.Effect, audio ? audio.name : "No sound", 1f, false,
											false, true,
											0f, null, false);
                }
                else
                {
                    currentCharacter = null;
                    return;
                }

                // Only the depth is forced; x and y stay where the container placed the bandage.
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -0.04f);
            }
            if (con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR)
            {
                transform.localPosition = new Vector3(0f, -0.45f, 0f);
            }
        }

        void HandleWasDiscarded(Container con)
        {
            if (currentCharacter != null)
            {
                // The hair container is always reactivated. The feet container is reactivated only
                // when no ProtectiveSuit is under the outfit container, so feet stay hidden while
                // a suit is worn.
                currentCharacter.Hair.container.gameObject.SetActive(true);

                if (currentCharacter.Outfit.container.GetComponentInChildren<ProtectiveSuit>() == null)
                {
                    currentCharacter.Feet.container.gameObject.SetActive(true);
                }

                HandleFeetAndHat(false);
                CheckForHatAndShoe(true);
                // Clearing the reference keeps a later discard from repeating the restore.
                currentCharacter = null;
            }
        }

        /// <summary>
        /// With enable true, each matching slot's BoxCollider2D is disabled and DoNotAcceptAnything
        /// is set, so the slot can neither be clicked nor receive items; false reverses both. Every
        /// matching container needs a BoxCollider2D.
        /// </summary>
        void HandleFeetAndHat(bool enable)
        {
            foreach (Container item in currentCharacter.GetComponentsInChildren<Container>())
            {
                if (item.tagName == TagName.CharHat || item.tagName == TagName.CharFeet || item.tagName == TagName.CharHandL
                    || item.tagName == TagName.CharHandR || item.tagName == TagName.CharAccesory || item.tagName == TagName.CharMask
                    || item.tagName == TagName.CharGlasses || item.tagName == TagName.Face || item.tagName == TagName.CharMouth
                    || item.tagName == TagName.OxygenCilinder)
                {
                    item.GetComponent<BoxCollider2D>().enabled = !enable;
                    item.DoNotAcceptAnything = enable;
                }
            }
        }

        /// <summary>
        /// enable false means the bandage is being put on: the boxing glove and leg casts under the
        /// character are discarded, and the neck towel moves to z 0. In both directions, filled
        /// hand, hat, mask, mouth and oxygen slots have their item discarded, and the hair sprite's
        /// visibility follows enable.
        /// </summary>
        void CheckForHatAndShoe(bool enable)
        {
            if (!enable)
            {
				if (pc.GetComponentInParent<CharController>().GetComponentInChildren<BoxingGlove>() != null)
				{
					// Only the first BoxingGlove found is discarded. Every LegCast below is
					// discarded, each one given the character.
					pc.GetComponentInParent<CharController>().GetComponentInChildren<BoxingGlove>().Discard();
				}

				if (pc.GetComponentInParent<CharController>().GetComponentInChildren<LegCast>() != null)
				{
					foreach (LegCast item in pc.GetComponentInParent<CharController>().GetComponentsInChildren<LegCast>())
					{
						item.Discard(pc.GetComponentInParent<CharController>());
					}
				}

				if (pc.GetComponentInParent<CharController>().GetComponentInChildren<NeckTowel>() != null)
				{
					pc.GetComponentInParent<CharController>().GetComponentInChildren<NeckTowel>().transform.localPosition = new Vector3(0f, 0f, 0f);
				}
            }

            foreach (Container item in currentCharacter.GetComponentsInChildren<Container>())
            {
                if (!item.IsEmpty)
                {
                    if (item.tagName == TagName.CharHandL || item.tagName == TagName.CharHandR || item.tagName == TagName.CharHat
                        || item.tagName == TagName.CharMask || item.tagName == TagName.CharMouth || item.tagName == TagName.OxygenCilinder)
                    {
                        item.Discard(item.GetComponentInChildren<PickController>());
                        continue;
                    }
                }

                if (item.tagName == TagName.CharHair)
                {
                    item.GetComponentInChildren<SpriteRenderer>().enabled = enable;
                }
                else if (item.tagName == TagName.CharNeck)
                {
                    if (enable)
                    {
                        if (item.GetComponentInChildren<NeckTowel>() != null)
                        {
                            // On removal, the towel returns to z 0.03, undoing the z 0 set when
                            // the bandage was applied.
                            item.GetComponentInChildren<NeckTowel>().transform.localPosition = new Vector3(0f, 0f, 0.03f);
                        }
                    }
                }
                else if (item.tagName == TagName.CharFeet && !enable)
                {
                    // This branch runs only while hiding. Reactivating the feet is left to
                    // HandleWasDiscarded.
                    item.transform.gameObject.SetActive(enable);
                }
            }
        }
    }
}
