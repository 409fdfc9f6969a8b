/*
 * Lets a bar be dragged up and down between a fixed list of slot transforms. It moves one slot
 * each time the pointer moves more than 0.75 units vertically from a reference height. The
 * PickController's mouse-down event records that height and raises both lock sprites above the
 * bar. Drag events compare the live pointer height with it and reparent the bar. Mouse-up restores
 * the lower sorting order.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Zalmera
{
    public class BarPolygonCollider : MonoBehaviour
    {
        /// <summary>
        /// Ordered slots: a downward drag moves the bar to the next index, an upward drag to the
        /// previous one.
        /// </summary>
        public List<Transform> barPositions; 
        public SpriteRenderer leftLock, rightLock;

        private PickController pc;
        private float tapMousePositionY;

        private void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;
            pc.OnMouseUp += HandleMouseUp;  
            pc.OnMouseDrag += HandleMouseDrag;
        }

        private void HandleMouseDown()
        {
            tapMousePositionY = InputManager.Instance.GetMousePosition.y;
            leftLock.sortingOrder = 18;
            rightLock.sortingOrder = 18;
        }

        private void HandleMouseUp()
        {
            tapMousePositionY = 0;
            leftLock.sortingOrder = 16;
            rightLock.sortingOrder = 16;
        }

        private void HandleMouseDrag()
        {
            float currentMousePositionY = InputManager.Instance.GetMousePosition.y;

            // True when the pointer is more than 0.75 below the reference, e.g. reference 2.0 and
            // current 1.2 gives 0.8. The first slot holding a BarPolygonCollider that has a
            // following slot wins. Resetting the reference after the move means another 0.75 of
            // travel is needed for the next step, and it keeps the upward check below from firing
            // in the same call.
            if (Mathf.Abs(tapMousePositionY - currentMousePositionY) > 0.75f && tapMousePositionY - currentMousePositionY > 0)
            {
                for (int i = 0; i < barPositions.Count; ++i)
                {
                    if (barPositions[i].GetComponentInChildren<BarPolygonCollider>() == null || (i + 1) >= barPositions.Count)
                        continue;

                    transform.SetParent(barPositions[i + 1]);
                    transform.localPosition = Vector3.zero;

                    tapMousePositionY = currentMousePositionY;
                    break;
                }
            }

            if (Mathf.Abs(tapMousePositionY - currentMousePositionY) > 0.75f && tapMousePositionY - currentMousePositionY < 0)
            {
                // Mirror of the downward case, scanning from the end so the last occupied slot
                // with a predecessor is the one left.
                for (int i = barPositions.Count - 1; i >= 0; --i)
                {
                    if (barPositions[i].GetComponentInChildren<BarPolygonCollider>() == null || (i - 1) < 0)
                        continue;

                    transform.SetParent(barPositions[i - 1]);
                    transform.localPosition = Vector3.zero;

                    tapMousePositionY = currentMousePositionY;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the flag on every Container under this bar, so passing false makes them all refuse
        /// objects.
        /// </summary>
        void ContainersAcceptEnable(bool enable)
        {
            Container[] containers = GetComponentsInChildren<Container>();
            foreach (Container con in containers)
            {
                con.DoNotAcceptAnything = !enable;
            }
        }
    }
}
