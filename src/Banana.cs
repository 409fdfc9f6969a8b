/*
 * Adjusts a banana's pose from PickController events and the FoodElement eating state. A
 * right-hand container mirrors it, and a locker or the ground tilts it to -40 degrees once it is
 * no longer whole. Picking it up restores zero rotation and unit scale. Both cached components are
 * read by the handlers, so Start must run before any event arrives.
 */
using UnityEngine;
using Zalmera;

namespace Zalmera
{
    public class Banana : MonoBehaviour
    {
        private PickController pc;
        private FoodElement fe;

        // Use this for initialization
        void Start()
        {
            pc = GetComponent<PickController>();
            fe = GetComponent<FoodElement>();
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnMouseDown += HandleMouseDown;
            pc.OnHitGround += HandleOnGroundHit;
            pc.OnGround += HandleOnGround;
        }

        void HandleWasAccepted(Container con)
        {
            if (con.tagName == TagName.CharHandL)
            {
            }
            if (con.tagName == TagName.CharHandR)
            {
                // A negative x scale mirrors the banana for the right hand; HandleMouseDown undoes
                // it by resetting the scale to one.
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            if (con.tagName == TagName.Locker && fe.currentState != FoodElement.FoodState.Whole)
            {
                transform.localEulerAngles = new Vector3(0f, 0f, -40f);
            }
        }

        void HandleMouseDown()
        {
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }

        void HandleOnGround(Collider2D coll)
        {
            // Relies on the order of FoodState: any state declared after Whole counts as partly
            // eaten. Both ground events apply the same tilt.
            if (fe.currentState > FoodElement.FoodState.Whole)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, -40f);
            }
        }

        void HandleOnGroundHit(Collision2D coll)
        {
            if (fe.currentState > FoodElement.FoodState.Whole)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, -40f);
            }
        }
    }
}
