using UnityEngine;
using Babysitter;

namespace Zalmera
{
    public class PingPongContainer : MonoBehaviour
    {
        public Side side;
    }
}
