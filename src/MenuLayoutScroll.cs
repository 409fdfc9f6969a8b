/*
 * Holds the scrolling content width of a layout. The rect is centred horizontally and stretched
 * vertically, and it remembers a default width to fall back to when the items fit.
 */
using UnityEngine;

namespace Zalmera
{
    [RequireComponent(typeof(RectTransform))]
    public class MenuLayoutScroll : MonoBehaviour
    {
        [HideInInspector]
        public RectTransform rect;
        float DefaultWidth;
        void Awake()
        {
            Help.FillComponent<RectTransform>(gameObject, ref rect, Help.Fill.Default);
            rect.anchorMin = new Vector2(0.5f, 0);
            rect.anchorMax = new Vector2(0.5f, 1);


        }

        /// <summary>
        /// A non-zero width is stored as the default. Zero applies the stored default instead,
        /// which is how MenuLayout resets the content.
        /// </summary>
        public void SetDefaultWidth(float width = 0)
        {
            if (width != 0)
            {
                DefaultWidth = width;
            }
            else
            {
                SetWidth(DefaultWidth);
            }
        }
        public void SetWidth(float width)
        {
            // A height delta of 0 with vertical stretch anchors makes the content exactly as tall
            // as its parent.
            rect.sizeDelta = new Vector2(width, 0);
        }
    }
}
