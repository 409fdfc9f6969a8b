/*
 * Has no behaviour: its only method, Start, is empty.
 */
using UnityEngine;

namespace Zalmera
{
    public class FaceOnChar : MonoBehaviour
    {
        void Start()
        {
        }
    }
}
