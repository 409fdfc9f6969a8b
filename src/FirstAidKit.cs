/*
 * Shows the kit's closed or opened sprite. Pressing the kit itself sets the closed sprite, and
 * pressing the separate opener PickController sets the opened one. When a container accepts the
 * kit, it snaps to local (0, -0.6) and keeps its own z.
 */
using UnityEngine;

namespace Zalmera
{
    public class FirstAidKit : MonoBehaviour
    {
        public Sprite closed;
        public Sprite opened;
        /// <summary>
        /// Must be assigned in the inspector, because Start subscribes to its press event.
        /// </summary>
        public PickController opener;

        private PickController pc;

        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;
            pc.OnWasAccepted += HandleWasAccepted;
            opener.OnMouseDown += HandleOpenerMouseDown;
        }

        void HandleMouseDown()
        {
            pc.MainSprite.sprite = closed;
        }

        void HandleWasAccepted(Container con)
        {
            transform.localPosition = new Vector3(0f , -0.6f , transform.localPosition.z);
        }

        void HandleOpenerMouseDown()
        {
            pc.MainSprite.sprite = opened;
        }
    }
}
