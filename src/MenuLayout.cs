/*
 * Implements a horizontal strip of items that slides up from the bottom of the canvas. Show and
 * Hide animate the anchored y and the scale of ButtonRect; IsVisible changes at once, while
 * isHidden changes only when the animation ends. Items are MenuLayoutItem components kept left to
 * right in layoutItems. Add inserts each one beside its nearest neighbour by x, CalculateWidth
 * resizes the MenuLayoutScroll content, and Arrange gives each item a TargetPosition that the item
 * reaches in its own Update. GamesLayout opts out of all item handling, and horizontal scrolling
 * is turned off while EventsManager reports a character drag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zalmera
{
    [RequireComponent(typeof(RectTransform))]
    public class MenuLayout : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
    {
        public enum LayoutType : byte
        {
            CharactersLayout,
            ClothesLayout,
            GamesLayout,
        }

        public float SpaceBetwen = 10;
        /// <summary>
        /// True between a pointer press and its release on this layout.
        /// </summary>
        public bool LayoutDragged = false;
        public void OnPointerDown(PointerEventData eventData)
        {
            LayoutDragged = true;
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            LayoutDragged = false;
        }
        public List<MenuLayoutItem> layoutItems = new List<MenuLayoutItem>();
        public RectTransform ButtonRect;
        RectTransform rect;
        public LayoutType layoutType;
        [HideInInspector]
        public bool IsVisible;
        MenuLayoutScroll scroll;
        ScrollRect scrollRect;
        public Transform ItemsTransform;
        public bool IsMoving;
        public GameObject itemPrefab;
        /// <summary>
        /// Slot width in UI units. It is used in integer halves, so 190 gives 95.
        /// </summary>
        public int ItemWidth = 190;
        /// <summary>
        /// Height of the strip's rect. It also sets the shown y (Height/2) and the hidden y
        /// (-Height*2).
        /// </summary>
        public float Height = 240;
        public float AnimationSpeed = 4;
        public bool isHidden = true;
        
        void OnCharacterDragState(bool state)
        {
            if (state == true)
            {
                scrollRect.horizontal = false;
            }
            else
            {
                scrollRect.horizontal = true;
            }
        }

        /// <summary>
        /// Anchoring at the bottom centre makes anchoredPosition.y measure from the parent's bottom
        /// edge, which is what Show and Hide animate.
        /// </summary>
        void Awake()
        {

            Help.FillComponent<RectTransform>(gameObject, ref rect, Help.Fill.Default);
            Help.FillComponent<MenuLayoutScroll>(gameObject, ref scroll, Help.Fill.Child);
            Help.FillComponent<ScrollRect>(gameObject, ref scrollRect, Help.Fill.Default);
            rect.anchorMin = new Vector2(0.5f, 0);
            rect.anchorMax = new Vector2(0.5f, 0);
            EventsManager.Instance.OnCharacterDragState += OnCharacterDragState;
        }
        /// <summary>
        /// Subtracts twice the x offset so the margins stay even; for example, width 1280 with x 40
        /// gives 1200. The width is also stored as the scroll's default for when the items fit.
        /// </summary>
        public void SetWidth(float width)
        {
            rect.sizeDelta = new Vector2(width - rect.anchoredPosition.x * 2, Height);
            scroll.SetWidth(width);
            scroll.SetDefaultWidth(width);
        }
        /// <summary>
        /// Each frame the ButtonRect lerps from its current scale rather than a fixed start, so the
        /// scale eases out faster than the position moves. isHidden follows the sign of yPos. With
        /// Height 240, Show goes to y 120 at scale 1.2 and Hide goes to y -480 at scale 1; with
        /// AnimationSpeed 4, each takes about 0.25 s.
        /// </summary>
        IEnumerator AnimateRutine(float yPos, float scale)
        {
            IsMoving = true;
            float i = 0;
            Vector2 start = rect.anchoredPosition;
            Vector2 end = rect.anchoredPosition;
            end.y = yPos;
            while (i < 1)
            {
                i += Time.deltaTime * AnimationSpeed;
                if (i > 1) i = 1;
                rect.anchoredPosition = Vector2.Lerp(start, end, i);
                ButtonRect.localScale = Vector2.Lerp(ButtonRect.localScale, new Vector2(scale, scale), i);
                yield return null;
            }
            IsMoving = false;
            if (yPos < 0)
            {
                isHidden = true;
            }
            else
            {
                isHidden = false;
            }
        }
        public void Show()
        {
            IsVisible = true;
            StartCoroutine(AnimateRutine(Height / 2, 1.2f));

        }
        public void Hide()
        {
            IsVisible = false;
            StartCoroutine(AnimateRutine(-Height * 2, 1f));
        }
        /// <summary>
        /// Gives the content width the items need, or -1 for GamesLayout or an empty list, which
        /// callers treat as "fits". For example, 3 items of 190 with spacing 10 give 570 + 20 + 95
        /// = 685.
        /// </summary>
        public float CalculateWidth()
        {
            //Games has a custom a implementation, its full width
            if (layoutType == LayoutType.GamesLayout)
                return -1;

            if (layoutItems.Count == 0)
            {
                return -1;
            }
            return ((layoutItems.Count * ItemWidth) + SpaceBetwen * (layoutItems.Count - 1)) + ItemWidth / 2;
        }
        /// <summary>
        /// Centres the row inside the scroll content. With a 685-wide scroll, posVal = 342.5 - 95 -
        /// 10 = 237.5, so items 0, 1 and 2 target -247.5, -47.5 and 152.5, each 200 apart.
        /// </summary>
        void Arrange()
        {
            //Games has a custom a implementation
            if (layoutType == LayoutType.GamesLayout)
                return;

            var posVal = (scroll.rect.sizeDelta.x / 2) - (ItemWidth / 2) - SpaceBetwen;
            for (int i = 0; i < layoutItems.Count; i++)
            {
                var wValue = ItemWidth * (i) + SpaceBetwen * ((i) - 1);
                wValue = wValue - posVal;
                layoutItems[i].UpdatePosition = true;
                layoutItems[i].TargetPosition = wValue;
            }
        }

        /// <summary>
        /// Destroys the item's grandparent, which is the prefab root, and stops at the first match.
        /// It then resizes the scroll: a -1 or small width falls back to the stored default.
        /// </summary>
        public void Remove(GameObject itm)
        {
            //Games layout is an exception, do not remove items from it
            if (layoutType == LayoutType.GamesLayout)
                return;

            for (int i = 0; i < layoutItems.Count; i++)
            {
                if (layoutItems[i].worldObject == itm)
                {
                    Destroy(layoutItems[i].transform.parent.parent.gameObject);
                    layoutItems.RemoveAt(i);
                    float Needed = CalculateWidth();
                    if (Needed > rect.sizeDelta.x)
                    {
                        scroll.SetWidth(Needed);
                    }
                    else
                    {
                        scroll.SetDefaultWidth(0);
                    }
                    Arrange();
                    break;
                }
            }
        }
        /// <summary>
        /// Unlike the GameObject overload, this does not destroy anything; MenuLayoutItem.Click
        /// destroys its own object.
        /// </summary>
        public void Remove(MenuLayoutItem itm)
        {
            //Games layout is an exception, do not remove items from it
            if (layoutType == LayoutType.GamesLayout)
                return;

            layoutItems.Remove(itm);
            float Needed = CalculateWidth();
            if (Needed > rect.sizeDelta.x)
            {
                scroll.SetWidth(Needed);
            }
            else
            {
                scroll.SetDefaultWidth(0);
            }
            Arrange();
        }

        /// <summary>
        /// The first item keeps its current x and snaps there. Later items go beside their nearest
        /// neighbour by x. For example, with items at -247.5, -47.5 and 152.5, a new item at 0 is
        /// nearest index 1, and because 0 is greater than -47.5 it is inserted at index 2.
        /// </summary>
        void Add(MenuLayoutItem itm, bool toParent = true)
        {
            //Games layout is an exception, do not add items to it
            if (layoutType == LayoutType.GamesLayout)
                return;
            if (toParent == true)
            {
                itm.transform.parent.parent.SetParent(ItemsTransform);
                itm.transform.parent.parent.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                itm.transform.SetParent(ItemsTransform);
                itm.transform.localScale = new Vector3(1, 1, 1);
            }
            if (layoutItems.Count == 0)
            {
                layoutItems.Add(itm);
                layoutItems[0].TargetPosition = layoutItems[0].GetComponent<RectTransform>().anchoredPosition.x;
                layoutItems[0].GoDirectlyToPos();
            }
            else
            {
                itm.layout = this;
                itm.layoutType = layoutType;
                // Sentinel distance, so any item within 9999 units can become the nearest.
                float closestValue = 9999;
                int position = 0;
                for (int i = 0; i < layoutItems.Count; i++)
                {
                    if (itm == layoutItems[i]) continue;
                    float value = Mathf.Abs(itm.rect.anchoredPosition.x - layoutItems[i].rect.anchoredPosition.x);
                    if (value < closestValue)
                    {
                        position = i;
                        closestValue = value;
                    }
                }

                if (itm.rect.anchoredPosition.x > layoutItems[position].rect.anchoredPosition.x)
                    position++;
                // Items from the insertion index onward are removed and appended again after the
                // new item, which puts it into place without List.Insert.
                List<MenuLayoutItem> toRight = new List<MenuLayoutItem>();
                for (int i = position; i < layoutItems.Count; i++)
                {
                    toRight.Add(layoutItems[i]);
                }
                if (toRight.Count > 0)
                {
                    for (int i = 0; i < toRight.Count; i++)
                    {
                        layoutItems.Remove(toRight[i]);
                    }
                    layoutItems.Add(itm);
                    for (int i = 0; i < toRight.Count; i++)
                    {
                        layoutItems.Add(toRight[i]);
                    }
                }
                else
                {
                    layoutItems.Add(itm);
                }

                float Needed = CalculateWidth();
                if (Needed > rect.sizeDelta.x)
                {
                    scroll.SetWidth(Needed);
                }
                else
                {
                    scroll.SetDefaultWidth(0);
                }
                Arrange();
            }
        }

        /// <summary>
        /// Matches on the world object an entry stands for, not on the entry itself. GamesLayout
        /// always reports false.
        /// </summary>
        public bool ItemExists(GameObject ob)
        {
            //Games layout is an exception, do not add items to it
            if (layoutType == LayoutType.GamesLayout)
                return false;

            for (int i = 0; i < layoutItems.Count; i++)
            {
                if (ob == layoutItems[i].worldObject)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Instantiates an entry showing the captured texture and links it to the world object.
        /// With toMouse, the entry starts at the mouse so Add inserts it at the drop point;
        /// otherwise it starts at ItemsTransform. Snap jumps it straight to its slot instead of
        /// letting Update slide it there.
        /// </summary>
        public void AddPrefab(RenderTexture texture, GameObject pointer, bool Snap = true, bool toMouse = false)
        {
            //Games layout is an exception, do not add items to it
            if (layoutType == LayoutType.GamesLayout)
                return;

            GameObject i = Instantiate(itemPrefab, ItemsTransform.position, Quaternion.identity);
            i.GetComponentInChildren<RawImage>().texture = null;
            // The old texture reference is cleared and unused assets are unloaded before the new
            // texture is assigned.
            Resources.UnloadUnusedAssets();
            i.GetComponentInChildren<RawImage>().texture = texture;
            i.transform.SetParent(ItemsTransform);
            i.transform.localScale = new Vector3(1, 1, 1);
            var cpnt = i.GetComponentInChildren<MenuLayoutItem>();
            if (cpnt.rect == null)
            {
                Help.FillComponent<RectTransform>(i, ref cpnt.rect, Help.Fill.Default);
            }
            cpnt.layout = this;
            cpnt.layoutType = layoutType;
            cpnt.worldObject = pointer;
            if (toMouse == true)
            {
                Vector3 pos = InputManager.Instance.GetMousePosition;
                pos.z = 0;
                i.transform.position = pos;
                Add(cpnt);
            }
            else
            {
               Add(cpnt);
            }
            if (Snap)
                cpnt.GoDirectlyToPos();
        }


        /// <summary>
        /// Turns an existing UI object into an entry. It is parented directly to ItemsTransform
        /// (toParent false) rather than through a grandparent.
        /// </summary>
        public void AddPrefabDirectly(GameObject UiObject, bool snap)
        {

            //Games layout is an exception, do not add items to it
            if (layoutType == LayoutType.GamesLayout)
                return;

            var cpnt = UiObject.AddComponent<MenuLayoutItem>();
            Add(cpnt, false);
            if (snap)
                cpnt.GoDirectlyToPos();

        }
    }
}
