/*
 * Changes a dumbbell's rotation, sprite and collider size as its PickController reports it being
 * placed in or taken out of containers. Start caches the starting sprite and collider size,
 * subscribes to the accept, remove and discard events, and treats a dumbbell that already sits
 * under a Container as just accepted. A hand container tilts it. A right hand also ties the tilt
 * to the holding character's stance until Reset unsubscribes. The Dumbbells container swaps in a
 * compact sprite with a per-type collider.
 */
using UnityEngine;
using Zalmera;

namespace Zalmera
{
    public class DumbbellController : MonoBehaviour
    {
        public enum WeightType
        {
            Dumbbell1, Dumbbell2
        }
        public WeightType type;
        public Sprite inDumbbellContainer;

        PickController pc;
        CharController currentChar;

        Sprite original;
        Vector2 originalBoxColSize;

        void Start()
        {
            pc = GetComponent<PickController>();

            original = pc.MainSprite.sprite;
            originalBoxColSize = GetComponent<BoxCollider2D>().size;

            // Removal and discard share Reset, so both restore the cached sprite, collider size
            // and zero rotation.
            pc.OnWasAccepted += HandleWasAccepted;

            pc.OnWasRemoved += Reset;
            pc.OnWasDiscarded += Reset;

            if (GetComponentInParent<Container>())
            {
                HandleWasAccepted(GetComponentInParent<Container>());
            }
        }

        /// <summary>
        /// A left hand gets a fixed +20°. A right hand sets -20°, then HandleChangeState at once
        /// applies the current stance, so SITTING gives -85° straight away. Only the right-hand
        /// path subscribes to stance changes.
        /// </summary>
        void HandleWasAccepted(Container cont)
        {
            if (cont.tagName == TagName.CharHandL)
            {
                transform.localRotation = Quaternion.Euler(0, 0, 20);
            }
            else if (cont.tagName == TagName.CharHandR)
            {
                transform.localRotation = Quaternion.Euler(0, 0, -20);

                currentChar = GetComponentInParent<CharController>();

                currentChar.OnChangeState += HandleChangeState;

                HandleChangeState(currentChar.CurrentStance);
            }

            // This check is separate from the hand checks, so a hand container never triggers the
            // sprite or collider swap.
            if (cont.tagName == TagName.Dumbbells)
            {
                pc.MainSprite.sprite = inDumbbellContainer;

                if (type == WeightType.Dumbbell1)
                {
                    GetComponent<BoxCollider2D>().size = new Vector2(1f, 1.9f);
                }
                if (type == WeightType.Dumbbell2)
                {
                    GetComponent<BoxCollider2D>().size = new Vector2(0.7f, 1.27f);
                }
            }
        }

        /// <summary>
        /// The handler is unsubscribed only when leaving a right hand, which is the one place it
        /// was added. Clearing currentChar means a repeated call cannot remove it twice.
        /// </summary>
        void Reset(Container con)
        {
            pc.MainSprite.sprite = original;
            GetComponent<BoxCollider2D>().size = originalBoxColSize;

            if (con.tagName == TagName.CharHandR)
            {
                if (currentChar != null)
                {
                    currentChar.OnChangeState -= HandleChangeState;
                    currentChar = null;
                }

            }

            transform.localEulerAngles = Vector3.zero;
        }

        /// <summary>
        /// Stances other than STANDING and SITTING leave the current rotation as it is.
        /// </summary>
        void HandleChangeState(CharController.StanceTypes stance)
        {
            if (stance == CharController.StanceTypes.STANDING)
            {
                transform.localRotation = Quaternion.Euler(0, 0, -20);
            }
            else if (stance == CharController.StanceTypes.SITTING)
            {
                transform.localRotation = Quaternion.Euler(0, 0, -85);
            }
        }
    }
}
