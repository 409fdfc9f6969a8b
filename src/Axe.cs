/*
 * Sets the rotation and position of a picked axe in response to PickController events. It lies at
 * 105 degrees when released outside any Container, stands upright while held, and takes a fixed
 * pose when an Axe-tagged container accepts it. Start subscribes all four handlers, so none of
 * them runs before Start has found the PickController on the same object.
 */
using UnityEngine;
using Zalmera;
namespace Zalmera
{
    public class Axe : MonoBehaviour
    {
        private PickController pc;

        // Use this for initialization
        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseUp += HandleMouseUp;
            pc.OnMouseDown += HandleMouseDown;
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnWasDiscarded += HandleWasDiscarded;
        }

        void HandleMouseUp()
        {
            // The axe is tilted only when no Container sits above it in the hierarchy; inside a
            // container, the container's pose is kept.
            if (transform.GetComponentInParent<Container>() == null)
            {
                transform.localEulerAngles = new Vector3(0f, 0f, 105f);
            }
        }

        void HandleMouseDown()
        {
            transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }

        void HandleWasAccepted(Container con)
        {
            if (con.tagName == TagName.Axe)
            {
                transform.localPosition = new Vector3(-0.1f, 1.25f, transform.localPosition.z);
                transform.localEulerAngles = new Vector3(0f, 0f, 18f);
            }
        }

        void HandleWasDiscarded(Container con)
        {
            transform.localEulerAngles = new Vector3(0f, 0f, 105f);
            // Discarding clears any horizontal flip on the child sprite, as well as restoring the
            // resting tilt.
            GetComponentInChildren<SpriteRenderer>().flipX = false;
        }
    }
}
