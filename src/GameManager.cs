/*
 * Holds the game-wide lists and the player's counters. The lists are made with the object, so
 * registering works from any Start; containers, characters, scene buttons, gift places, hearts and
 * locked menu items add themselves. The counters are kept in PlayerPrefs by SaveManager, which
 * loads them as soon as both managers are awake (whichever wakes second asks for the load), so
 * they are in place before any Start reads them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
	public class GameManager : MonoBehaviour
	{
		public static GameManager Instance;

		public List<ButtonGoToScene> buttons = new List<ButtonGoToScene>();
		public List<Container> allContainers = new List<Container>();
		public List<CharController> allCharacters = new List<CharController>();
		public List<MenuLockItem> lockedItems = new List<MenuLockItem>();
		public List<HeartItem> heartsList = new List<HeartItem>();
		public List<GiftPlace> Places = new List<GiftPlace>();

		// Saved by SaveManager.
		public int HeartsCollected;
		public int StarsColected;
		public int IAPCollected;
		public int CurrentDay;
		public int LastDay;
		public int LastRecivied;
		public bool HeartsBarIsFull;
		public List<int> UnlockedItemsID = new List<int>();

		/// <summary>
		/// Cleared by StopGenerateHearts when no gift is left to win with hearts.
		/// </summary>
		public bool GenerateHearts = true;

		void Awake()
		{
			Instance = this;
			if (SaveManager.Instance != null)
				SaveManager.Instance.LoadGame();
		}

		public void AddLockItem(MenuLockItem item)
		{
			if (!lockedItems.Contains(item))
				lockedItems.Add(item);
		}

		public void AddHeart(HeartItem heart)
		{
			if (!heartsList.Contains(heart))
				heartsList.Add(heart);
		}

		public void StopGenerateHearts()
		{
			GenerateHearts = false;
		}

		/// <summary>
		/// The menu's Reset button: every registered menu item gets back the lock state it has in
		/// the scene (MenuLockItem.ResetToDefault walks all of them and saves).
		/// </summary>
		public void Reset()
		{
			if (lockedItems.Count > 0)
				lockedItems[0].ResetToDefault();
		}
	}
}
