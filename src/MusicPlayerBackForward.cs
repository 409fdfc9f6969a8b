/*
 * Hooks a click handler to its PickController's OnMouseDown, but the handler is empty, so clicks
 * do nothing here. The type field is not read in this class.
 */
using UnityEngine;

namespace Zalmera
{
    public class MusicPlayerBackForward : MonoBehaviour
    {
        public enum ButtonType
        {
            Forward, Back
        }

        public ButtonType type;

        PickController pc;

        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;
        }

        void HandleMouseDown()
        {
        }
    }
}
