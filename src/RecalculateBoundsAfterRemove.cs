/*
 * Recalculates the bounds of each object removed or discarded from this Container, 0.1 seconds
 * after the event.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class RecalculateBoundsAfterRemove : MonoBehaviour
    {
        private Container con;
        private Queue<PickController> removedChars = new Queue<PickController>();

        private void Start()
        {
            con = GetComponent<Container>();

            con.OnRemovedObject += HandleRemoveddObject;
            con.OnDiscardObject += HandleRemoveddObject;
        }

        void HandleRemoveddObject(PickController pc)
        {
            // Each event queues its controller and schedules one Recalc, so calls pair up with
            // entries and are served oldest first.
            removedChars.Enqueue(pc);

            Invoke("Recalc", 0.1f);

        }

        void Recalc()
        {
            removedChars.Dequeue().RecalculateBounds();
        }

    }
}
