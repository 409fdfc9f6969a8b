/*
 * Keeps a menu item's lock flag in PlayerPrefs keyed by the GameObject's name, so items sharing a
 * name share one saved state. Awake captures the inspector value as the default, seeds the key on
 * first run and loads the saved value. Start then registers the item with GameManager, and the
 * static SetLockState and ResetToDefault walk GameManager's lockedItems list. Each change saves
 * PlayerPrefs, then calls onStateChanged, then EventsManager. The static currency helpers read and
 * spend balances held on GameManager.
 */
using UnityEngine;

namespace Zalmera
{
    public class MenuLockItem : MonoBehaviour
    {
        public enum CurrencyType : byte { Stars, Hearts, Iap }
        public CurrencyType currency;

        public bool IsLocked;
        public int Price;
        public float SecondaryPrice = 1.9f;

        /// <summary>
        /// Receives the new IsLocked value after PlayerPrefs is saved and before the EventsManager
        /// notification.
        /// </summary>
        public System.Action<bool> onStateChanged;

        /// <summary>
        /// Inspector value of IsLocked; ResetToDefault writes it back.
        /// </summary>
        private bool Default = false;

        /// <summary>
        /// Returns whether the chosen GameManager balance is at least Ammount, so a zero Ammount
        /// always passes. With Substract set, a passing check also deducts Ammount and saves
        /// through SaveManager. Example: 5 hearts with Ammount 3 and Substract true returns true
        /// and leaves 2, while Ammount 6 returns false and changes nothing.
        /// </summary>
        public static bool CheckIfCurrencyIsEnough(CurrencyType type, int Ammount, bool Substract)
        {
            switch (type)
            {
                case CurrencyType.Hearts:
                    if (GameManager.Instance.HeartsCollected >= Ammount)
                    {
                        if (Substract)
                        {
                            GameManager.Instance.HeartsCollected -= Ammount;
                            SaveManager.Instance.SaveGame();
                        }
                        return true;
                    }
                    return false;
                case CurrencyType.Iap:
                    if (GameManager.Instance.IAPCollected >= Ammount)
                    {
                        if (Substract)
                        {
                            GameManager.Instance.IAPCollected -= Ammount;
                            SaveManager.Instance.SaveGame();
                        }
                        return true;
                    }
                    return false;
                case CurrencyType.Stars:
                    if (GameManager.Instance.StarsColected >= Ammount)
                    {
                        if (Substract)
                        {
                            GameManager.Instance.StarsColected -= Ammount;
                            SaveManager.Instance.SaveGame();
                        }
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        public static int GetCurrency(CurrencyType type)
        {
            switch (type)
            {
                case CurrencyType.Hearts:
                    return GameManager.Instance.HeartsCollected;
                case CurrencyType.Iap:
                    return GameManager.Instance.IAPCollected;
                case CurrencyType.Stars:
                    return GameManager.Instance.StarsColected;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Leaves IsLocked as it is when no key exists; otherwise any stored value other than 0
        /// counts as unlocked.
        /// </summary>
        public void UpdateStatus()
        {
            if (PlayerPrefs.HasKey(this.gameObject.name))
            {
                int val = PlayerPrefs.GetInt(this.gameObject.name);
                if (val == 0)
                    IsLocked = true;
                else
                    IsLocked = false;
            }
        }

        /// <summary>
        /// Acts on every item in GameManager.lockedItems, not just this one. Unlike SetLockState it
        /// raises neither onStateChanged nor the EventsManager event, so listeners are not told of
        /// the reset.
        /// </summary>
        public void ResetToDefault()
        {
            foreach (var item in GameManager.Instance.lockedItems)
            {
                item.IsLocked = item.Default;
                if (item.IsLocked)
                    PlayerPrefs.SetInt(item.gameObject.name, 0);
                else
                    PlayerPrefs.SetInt(item.gameObject.name, 1);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Default must be captured before UpdateStatus, which replaces IsLocked with the saved
        /// value.
        /// </summary>
        void Awake()
        {
            // sets the default state for this item
            Default = IsLocked;

            // In case is the first time playing just set default state
            if (!PlayerPrefs.HasKey(this.gameObject.name))
            {
                if (IsLocked)
                    PlayerPrefs.SetInt(this.gameObject.name, 0);
                else
                    PlayerPrefs.SetInt(this.gameObject.name, 1);
                PlayerPrefs.Save();
            }

            // Update lock status from PlayerPref => 0 = Locked  ,  1 = NotLocked
            UpdateStatus();
        }

        void Start()
        {
            // Add this character to the gameManager so we can manage it from GameManager, like "Buying" and so on...
            GameManager.Instance.AddLockItem(this);
        }

        public void SetLockState(bool LockItem)
        {
            IsLocked = LockItem;
            if (IsLocked)
                PlayerPrefs.SetInt(this.gameObject.name, 0);
            else
                PlayerPrefs.SetInt(this.gameObject.name, 1);
            PlayerPrefs.Save();

            if (onStateChanged != null)
                onStateChanged(LockItem);

            EventsManager.Instance.TriggerOnItemLockStateChanged(this.gameObject);
        }

        /// <summary>
        /// Finds the first registered item whose name equals obj.name and applies the same save and
        /// notify steps as the instance overload; if nothing matches, nothing is saved or raised.
        /// The EventsManager call receives obj rather than the matched item's GameObject.
        /// </summary>
        public static void SetLockState(GameObject obj, bool LockItem)
        {
            foreach (MenuLockItem item in GameManager.Instance.lockedItems)
            {
                if (item.name == obj.name)
                {
                    item.IsLocked = LockItem;
                    if (item.IsLocked)
                        PlayerPrefs.SetInt(item.gameObject.name, 0);
                    else
                        PlayerPrefs.SetInt(item.gameObject.name, 1);
                    PlayerPrefs.Save();

                    if (item.onStateChanged != null)
                        item.onStateChanged(LockItem);

                    EventsManager.Instance.TriggerOnItemLockStateChanged(obj);
                    break;
                }
            }
        }
    }

}
