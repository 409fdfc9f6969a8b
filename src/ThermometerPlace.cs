/*
 * Has no behaviour: its only method, Start, is empty.
 */
using UnityEngine;

namespace Zalmera
{
    public class ThermometerPlace : MonoBehaviour
    {
        void Start()
        {
        }
    }
}
