/*
 * Holds a Side value, set in the inspector, with no behaviour of its own.
 */
using UnityEngine;

namespace Zalmera
{
    public class PingPongContainer : MonoBehaviour
    {
        public Side side;
    }
}
