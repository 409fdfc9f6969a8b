/*
 * Keeps GameManager's counters in PlayerPrefs, one key a value, named as the GameManager member:
 * HeartsCollected, StarsColected, IAPCollected, CurrentDay, LastDay, LastRecivied (ints),
 * HeartsBarIsFull (int 0/1) and UnlockedItemsID (string "1|2|" from Utils.ConvertIntListToString).
 * A missing key loads as 0, false or an empty list. LoadGame runs once both this and GameManager
 * are awake, whichever wakes second, so the values are there before any Start reads them.
 */
using UnityEngine;

namespace Zalmera
{
	public class SaveManager : MonoBehaviour
	{
		public static SaveManager Instance;

		const string HeartsKey = "HeartsCollected";
		const string StarsKey = "StarsColected";
		const string IAPKey = "IAPCollected";
		const string CurrentDayKey = "CurrentDay";
		const string LastDayKey = "LastDay";
		const string LastReciviedKey = "LastRecivied";
		const string HeartsBarIsFullKey = "HeartsBarIsFull";
		const string UnlockedItemsKey = "UnlockedItemsID";

		void Awake()
		{
			Instance = this;
			if (GameManager.Instance != null)
				LoadGame();
		}

		public void LoadGame()
		{
			GameManager gm = GameManager.Instance;
			if (gm == null)
				return;

			gm.HeartsCollected = PlayerPrefs.GetInt(HeartsKey, 0);
			gm.StarsColected = PlayerPrefs.GetInt(StarsKey, 0);
			gm.IAPCollected = PlayerPrefs.GetInt(IAPKey, 0);
			gm.CurrentDay = PlayerPrefs.GetInt(CurrentDayKey, 0);
			gm.LastDay = PlayerPrefs.GetInt(LastDayKey, 0);
			gm.LastRecivied = PlayerPrefs.GetInt(LastReciviedKey, 0);
			gm.HeartsBarIsFull = PlayerPrefs.GetInt(HeartsBarIsFullKey, 0) == 1;
			gm.UnlockedItemsID = Utils.ConvertStringToIntList(PlayerPrefs.GetString(UnlockedItemsKey, string.Empty));
		}

		public void SaveGame()
		{
			GameManager gm = GameManager.Instance;
			if (gm == null)
				return;

			PlayerPrefs.SetInt(HeartsKey, gm.HeartsCollected);
			PlayerPrefs.SetInt(StarsKey, gm.StarsColected);
			PlayerPrefs.SetInt(IAPKey, gm.IAPCollected);
			PlayerPrefs.SetInt(CurrentDayKey, gm.CurrentDay);
			PlayerPrefs.SetInt(LastDayKey, gm.LastDay);
			PlayerPrefs.SetInt(LastReciviedKey, gm.LastRecivied);
			PlayerPrefs.SetInt(HeartsBarIsFullKey, gm.HeartsBarIsFull ? 1 : 0);
			PlayerPrefs.SetString(UnlockedItemsKey, Utils.ConvertIntListToString(gm.UnlockedItemsID));
			PlayerPrefs.Save();
		}
	}
}
