/*
 * Wipes cake smut once. Dragging the unused tissue over a character mouth whose sibling CakeSmut
 * is on switches the tissue to its used sprite, turns the smut off and recalculates the sprite
 * bounds. A used tissue does nothing further.
 */
using UnityEngine;

namespace Zalmera
{
    public class Tissue : MonoBehaviour
    {
        public Sprite used;
        private SpriteRenderer sr;
        private PickController pc;

        private void Start()
        {
            pc = GetComponent<PickController>();
            sr = GetComponent<PickController>().MainSprite;
            pc.OnMouseDragCollHit += HandleDragCollHit;
        }

        private void HandleDragCollHit(Container cont)
        {
            if (cont.tagName == TagName.CharMouth && cont.transform.parent.GetComponentInChildren<CakeSmut>().IsOn && sr.sprite != used)
            {
                sr.sprite = used;
                cont.transform.parent.GetComponentInChildren<CakeSmut>().IsOn = false;
                pc.CalculateSpriteBound();
            }
        }
    }
}
