/*
 * Cooks a barbecue item in two sprite stages and sets its pose inside different containers. Start
 * disables the FoodElement, remembers the raw sprite and subscribes to PickController placement
 * events and FoodElement consumption. StartAnimation uses Invoke to move from raw to half-cooked
 * to fully cooked in two-second steps. Full cooking re-enables the FoodElement, while removal from
 * a grill or microwave socket cancels pending steps and keeps the sprite already reached. The
 * FoodElement's currentState selects the placement and collider adjustments.
 */
using UnityEngine;

namespace Zalmera
{
    public class Bbq : MonoBehaviour
    {
        public Sprite halfCooked;
        public Sprite fullCooked;
        
        PickController pc;
        SpriteRenderer sr;
        Sprite firstSprite;
        FoodElement fe;


        void Start()
        {
            pc = GetComponent<PickController>();
            sr = GetComponentInChildren<SpriteRenderer>();
            fe = GetComponent<FoodElement>();
            fe.enabled = false;
            firstSprite = sr.sprite;
            pc.OnWasRemoved += HandleRemoved;
            pc.OnWasAccepted += HandleWasAccepted;
            fe.OnConsumed += HandleOnConsumed;

            // An item that starts inside a container is lifted to local y 0.405.
            if (transform.parent.GetComponent<Container>() != null)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, 0.405f, transform.localPosition.z);
            }

        }

        public void StartAnimation()
        {
            // Comparing with the remembered raw sprite lets cooking resume: a raw item takes 2 s
            // to reach half and 2 more to reach full, and a half-cooked item reaches full after 2
            // s.
            if (sr.sprite == firstSprite)
            {
                Invoke("ChangeSprite", 2);
            }
            else
            {
                Invoke("ChangeSprite1", 2);
            }
        }

        void ChangeSprite()
        {
            sr.sprite = halfCooked;
            Invoke("ChangeSprite1", 2);
        }

        void ChangeSprite1()
        {
            sr.sprite = fullCooked;
            fe.enabled = true;
        }

        void HandleRemoved(Container con)
        {
            if ((con.tagName == TagName.Grill) || (con.tagName == TagName.MicrowaveSocket))
            {
                StopCooking();
                CancelInvoke();
            }
        }

        /// <summary>
        /// CancelInvoke with no name already cancels every pending Invoke on this component,
        /// including both stages.
        /// </summary>
        public void StopCooking()
        {
            CancelInvoke();
            CancelInvoke("ChangeSprite1");
            CancelInvoke("ChangeSprite");
        }

        void HandleWasAccepted(Container con)
        {
            // Containers other than empty, right hand, trash and plate lay an item in state 0 or 1
            // low at y 0.05, tilted to -18 degrees.
            if (con.tagName != TagName.CharHandL && con.tagName != TagName.CharHandR && con.tagName != TagName.TrashCan && con.tagName != TagName.Plate)
            {
                if (fe.currentState <= 1)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, 0.05f, transform.localPosition.z);
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, -18);
                }
            }
            if (con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR)
            {
                // In an empty container or the right hand, a state 1 item sits at the fixed local
                // offset (0.15, -0.14).
                if (fe.currentState == 1)
                {
                    transform.localPosition = new Vector3(0.15f, -0.14f, transform.localPosition.z);
                }
            }
        }

        void HandleOnConsumed()
        {
            // After consumption reaches state 1, the colliders shrink, the PickController bounds
            // are recalculated, and RotateOnGroundHit rests the item at zero height adjustment and
            // -18 degrees.
            if (fe.currentState == 1)
            {
                GetComponent<PolygonCollider2D>().offset = new Vector2(GetComponent<PolygonCollider2D>().offset.x, -0.15f);
                GetComponent<BoxCollider2D>().size = new Vector2(0.86f, 0.6f);
                pc.RecalculateBounds();
                GetComponent<RotateOnGroundHit>().adjustHeight = 0f;
                GetComponent<RotateOnGroundHit>().angleOnGround = -18;
            }
        }

        void HandleWasDiscarded(Container con)
        {
        }
    }
}
