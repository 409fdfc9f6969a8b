/*
 * Exposes a PickController mouse-down as the onClick UnityEvent, and ignores clicks while this
 * component is disabled.
 */
using UnityEngine;
using Zalmera;
using UnityEngine.Events;

namespace Zalmera
{
    public class Clicked : MonoBehaviour
    {
        PickController pc;
        public UnityEvent onClick;
        private void Click()
        {
            // The handler stays subscribed while the component is disabled, so this check is what
            // silences it.
            if (!enabled)
            {
                return;
            }
            if(onClick != null)
            {
                onClick.Invoke();
            }
        }
        void Awake()
        {
            Help.FillComponent<PickController>(gameObject, ref pc, Help.Fill.Default);
            pc.OnMouseDown += Click;
        }
    }
}
