/*
 * Sets each object the sibling Container receives to local position zero, so it sits at its
 * parent's origin.
 */
using UnityEngine;

namespace Zalmera
{
    public class TruckContainer : MonoBehaviour
    {
        private Container con;

        void Start()
        {
            con = GetComponent<Container>();
            con.OnReceivedObject += HandleReceivedObject;
        }

        void HandleReceivedObject(PickController pc)
        {
            pc.transform.localPosition = Vector3.zero;
        }

    }
}
