/*
 * Straightens any object dropped into this container by resetting its rotation to zero and its
 * scale to one.
 */
using UnityEngine;

namespace Zalmera
{
    public class OxygenMaskReceive : MonoBehaviour
    {
        Container con;

        void Start()
        {
            con = GetComponent<Container>();
            con.OnReceivedObject += HandleReceivedObject;
        }

        void HandleReceivedObject(PickController pc)
        {
            pc.transform.eulerAngles = Vector3.zero;
            pc.transform.localScale = Vector3.one;
        }

    }
}
