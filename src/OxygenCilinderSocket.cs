/*
 * Declares a Unity component attachable to game objects; its Start method performs no work.
 */
using UnityEngine;

namespace Zalmera
{
    public class OxygenCilinderSocket : MonoBehaviour
    {
        void Start()
        {
        }
    }
}
