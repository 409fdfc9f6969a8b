/*
 * Only stores a reference to a TakeOffButton and has no behaviour of its own.
 */
using UnityEngine;

namespace Zalmera
{
    public class Helicopater : MonoBehaviour
    {
        public TakeOffButton flyButton;
    }
}
