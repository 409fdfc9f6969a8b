/*
 * Switches a belt between its in-hand sprite and a waist sprite, widened to 1.2 on x. Which one
 * shows depends on whether it sits in a character accessory container, and PickController events
 * drive the switch.
 */
using UnityEngine;

namespace Zalmera
{
    public class Belt : MonoBehaviour
    {
        public Sprite onWaist;
        public AudioClip sound1;

        private PickController pc;
        private SpriteRenderer sr;
        private Sprite inHand;
        private AudioController ac;

        void Start()
        {
            pc = GetComponent<PickController>();
            sr = pc.MainSprite;
            pc.OnMouseDown += HandleMouseDown;
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnWasRemoved += HandleWasRemoved;
            pc.OnWasDiscarded += HandleWasDiscarded;
            // Captured before the waist sprite can replace it below, so mouse-down and discard can
            // restore the held look.
            inHand = sr.sprite;
            if (transform.parent != null && transform.parent.GetComponentInParent<CharController>() != null)
            {
                sr.sprite = onWaist;
                transform.localScale = new Vector3(1.2f, 1, 1);
            }
            // The audio controller exists only when a clip is assigned; the accept handler checks
            // for null before playing.
            if (sound1)
            {
                ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1, false, transform);
            }
        }

        void HandleMouseDown()
        {
            transform.localScale = Vector3.one;
            sr.sprite = inHand;
        }

        void HandleWasAccepted(Container con)
        {
            if (con.tagName == TagName.CharAccesory)
            {
                sr.sprite = onWaist;
                if (ac != null) ac.Play();
                transform.localScale = new Vector3(1.2f, 1, 1);
            }
        }

        /// <summary>
        /// Removal from an accessory slot resets only the scale, since the preceding mouse-down has
        /// already restored the in-hand sprite.
        /// </summary>
        void HandleWasRemoved(Container con)
        {
            if (con.tagName == TagName.CharAccesory)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
        void HandleWasDiscarded(Container con)
        {
            transform.localScale = new Vector3(1, 1, 1);
            sr.sprite = inHand;
        }
    }
}
