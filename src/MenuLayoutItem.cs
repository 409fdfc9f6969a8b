/*
 * Represents one entry in a MenuLayout strip. When the entry sits inside a prefab, it moves its
 * grandparent RectTransform; when it has no parent, it moves its own and counts as Simple. Update
 * slides the rect toward the TargetPosition set by MenuLayout.Arrange. A pointer press starts
 * tracking: a release cancels it, and a pointer y above 0 counts as a click. A Simple entry then
 * raises onClicked; otherwise the linked world object is activated at the pointer, handed to its
 * PickController for dragging, and the entry is removed and destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zalmera
{
    public class MenuLayoutItem : MonoBehaviour, IEventSystemHandler, IPointerDownHandler
    {
        [HideInInspector]
        public RectTransform rect;
        [HideInInspector]
        public MenuLayout layout;
        [HideInInspector]
        public MenuLayout.LayoutType layoutType;
        public GameObject worldObject;
        [HideInInspector]
        public bool UpdatePosition;
        [HideInInspector]
        public float TargetPosition;

        /// <summary>
        /// Fixed anchored y that every position update writes along with the x.
        /// </summary>
        public float ItemHeight = 80;
        
        public System.Action<MenuLayoutItem> onClicked;

        public Animator animator;

        void Awake()
        {
            if (transform.parent == null)
            {
                rect = transform.GetComponent<RectTransform>();
                Simple = true;
            }
            else
            {
                rect = transform.parent.parent.GetComponent<RectTransform>();
            }

        }
        [HideInInspector]
        public bool Simple;

        /// <summary>
        /// Jumps to TargetPosition without animating and leaves UpdatePosition unchanged.
        /// </summary>
        public void GoDirectlyToPos()
        {
            rect.anchoredPosition = new Vector2(TargetPosition, ItemHeight);
        }
        bool Done = false;
        bool Track = false;
        /// <summary>
        /// Plays the "Buy" animation and unlocks the world object after 0.8 seconds.
        /// </summary>
        IEnumerator WaitToEvent()
        {
            animator.Play("Buy");
            yield return new WaitForSeconds(0.8f);
            MenuLockItem.SetLockState(worldObject, false);
        }


        /// <summary>
        /// Scales the parent toward the given size at a rate of 14 per second, so it finishes in
        /// about 0.07 s.
        /// </summary>
        IEnumerator scale(float scale)
        {
            float i = 0;
            var start = transform.parent.gameObject.transform.localScale;
            while (i < 1)
            {
                i += Time.deltaTime * 14;
                if (i > 1) i = 1;
                transform.parent.gameObject.transform.localScale = Vector3.Lerp(start, Vector3.one * scale, i);
                yield return null;
            }
        }

        void Update()
        {
            if (Track == true)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    Track = false;
                    if (Simple == false)
                    {
                        StartCoroutine(scale(1));
                    }
                }
                else if (InputManager.Instance.GetMousePosition.y > 0)
                {
                    Track = false;
                    Click();
                }
            }
            if (UpdatePosition)
            {
                float dist = Mathf.Abs(TargetPosition - rect.anchoredPosition.x);
                // The lerp factor of 10*deltaTime, about 0.17 per frame at 60 fps, never reaches
                // the target exactly, so updates stop within 0.2 units.
                if (dist > 0.2f)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                    rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, new Vector2(TargetPosition, ItemHeight), 10 * Time.deltaTime);
                }
                else
                {
                    UpdatePosition = false;
                }
            }
        }

        /// <summary>
        /// Press feedback enlarges non-Simple entries to 1.1; Update undoes this on release.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            Track = true;
            if (Simple == false)
            {
                StartCoroutine(scale(1.1f));
            }
        }
        void Click()
        {
            if (Simple == true)
            {
                if (onClicked != null)
                    onClicked(this);
            }
            else
            {
                var charComponent = worldObject.GetComponent<CharController>();
                var pickComponent = worldObject.GetComponent<PickController>();
                
                if (charComponent != null)
                {
                    // The line collider is looked up from the character's visibility object and
                    // passed to the picker before dragging starts.
                    var lineCollider = charComponent.visibilityObject.GetComponentInParent<Dollhouse.Core.DHLineCollider>();
                    pickComponent.UpdateCollider(lineCollider);

                }

                if (charComponent != null)
                {
                    charComponent.ResetVis();
                }
                

                if (!worldObject.activeInHierarchy)
                {
                    worldObject.SetActive(true);
                }
                Vector3 pos = InputManager.Instance.GetMousePosition;
                // The object is placed at the pointer with z at -999.
                pos.z = -999;
                worldObject.transform.position = pos;
                pickComponent.MouseDown();
                // Dragging is handed to the picker: it is marked as the top input target and given
                // a drag sorting order.
                InputManager.Instance.TopMost = pickComponent;
                pickComponent.SetSortingOrderTo(1011, "S_DRAG");
                // The entry is removed from the layout first so the layout can rearrange, and then
                // its parent object is destroyed.
                layout.Remove(this);
                Destroy(transform.parent.gameObject);
            }
        }
    }
}
