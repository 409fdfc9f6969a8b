/*
 * Price popup for locked menu items, hidden by scaling it to zero. TryToUnlock shows it with the
 * item's texture and price and remembers the item. Close hides it and forgets the item, while
 * BuyThis hides it but keeps the reference so UnlockLastItem can unlock that item afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalmera;
using UnityEngine.Events;

namespace Zalmera
{
    public class CharacterUnlocker : MonoBehaviour
    {
        public static CharacterUnlocker Instance;
        private GameObject locked;
        public RawImage raw;
        public Text Price;

        void Awake()
        {
            Instance = this;
            transform.localScale = Vector3.zero;
        }

        public void UnlockLastItem()
        {
            // Does nothing after Close or before any TryToUnlock call, because locked is null.
            if (locked != null)
            {
                MenuLockItem.SetLockState(locked, false);
            }
        }

        public void UnlockAllChars()
        {
            // Unlocks only locked items that also carry a CharController; other locked items are
            // left alone.
            foreach (MenuLockItem l in GameManager.Instance.lockedItems)
            {
                if (l.GetComponent<CharController>())
                {
                    if (l.IsLocked)
                    {
                        l.SetLockState(false);
                    }
                }
            }
        }

        public void Close()
        {
            transform.localScale = Vector3.zero;
            locked = null;
        }

        public void BuyThis()
        {
            transform.localScale = Vector3.zero;
        }
        public void TryToUnlock(GameObject lo, Texture txt, float price)
        {
            transform.localScale = Vector3.one;
            raw.texture = txt;
            locked = lo;
            Price.text = price.ToString() + "$";
        }
    }
}
