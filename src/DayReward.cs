/*
 * Runs the daily reward popup. On each scene load other than the main menu it works out the day
 * index from GameManager, and when its checks pass it scales the panel in, marks earlier days and
 * spins the current day's image. GetDayReward advances and saves the day counters and plays that
 * day's reward: hearts flown to the gift bar, or a gift from BubbleManager. It then shrinks the
 * panel and re-enables blocked input. isShowing, wasClicked and the panel's scale stop a second
 * popup from opening and stop a reward from being collected twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zalmera {
	public class DayReward : MonoBehaviour {
		/// <summary>
		/// Index into the per-day arrays. SceneChanged sets it from GameManager.CurrentDay capped
		/// at 6, or to 7 when item 104 is unlocked, and 7 keeps the popup from opening.
		/// </summary>
		public int currentDay;
		
		public MenuLayout[] menuLayouts;
		
		public Sprite Day;
		public Sprite Today;
		public GameObject[] coverToHide;
		public GameObject[] prizeToShow;
		public GameObject[] Checked;

		public BubbleManager bubbles;
		public Image[] DayImages;
		public Image[] ThisDayImages;
		public GameObject particle;

		public GameObject Star;
		public GameObject Heart;
		
		public CharController chUnlock;
		
		public bool isShowing;
		/// <summary>
		/// Sprite that the current day's ThisDayImages slot held before Today replaced it, kept so
		/// the next SelectCurrentDay call can restore it on the previous day's slot.
		/// </summary>
		private Sprite Ex;
		
		public bool wasClicked;

		/// <summary>
		/// Shared by all instances and rebuilt in Awake; every entry gets EnableClick when the
		/// popup closes or when a scene loads on a day already handled.
		/// </summary>
		public static List<DisableClickOnDayReward> disableClickList;
		public bool showDayChangerGUI;

		private void Awake() {
			disableClickList = new List<DisableClickOnDayReward>();
		}

		private void Start() {
			EventsManager.Instance.OnLoadScene += SceneChanged;

			// Zero scale is the hidden state that CheckIfVisible reads.
			gameObject.transform.localScale = Vector3.zero;
		}

		private void OnDestroy() {
			EventsManager.Instance.OnLoadScene -= SceneChanged;
		}

		/// <summary>
		/// Sets the BoxCollider2D of every scene button to enable; each button is activated for the
		/// call and deactivated again if it was inactive, so its active state ends where it began.
		/// </summary>
		private void HandleGoToSceneButtons(bool enable) {
			bool oldState = false;

			foreach (ButtonGoToScene goToScene in GameManager.Instance.buttons) {
				oldState = goToScene.gameObject.activeSelf;
				goToScene.gameObject.SetActive(true);
				goToScene.GetComponent<BoxCollider2D>().enabled = enable;
				if (!oldState) {
					goToScene.gameObject.SetActive(false);
				}
 			}
		}

		/// <summary>
		/// Returns at once if a popup is already running or the panel has any scale. Otherwise it
		/// blocks scene buttons, updates the day marks and waits 1 s. It then grows the panel,
		/// doubles the current day image while turning it one full circle, and shrinks that image
		/// back after 1.4 s. isShowing stays true until HideRewardMenu ends.
		/// </summary>
		private IEnumerator BeginDay() {
			if (isShowing)
				yield break;

			if (CheckIfVisible())
				yield break;

			isShowing = true;

			HandleGoToSceneButtons(false);
			
			SelectCurrentDay();

			yield return new WaitForSeconds(1.0f);

			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "daily bonus pop up window");
            
			{
				float i = 0.0f;
				// Lerping from the current scale with a rising t eases toward the target;
				// Vector3.Lerp clamps t, so the frame where i passes 1 lands exactly on it.
				while (i < 1.0f) {
					i += Time.deltaTime;
					gameObject.transform.localScale =
						Vector3.Lerp(gameObject.transform.localScale, Vector3.one, i);

					yield return null;
				}
			}
			
			{
				float i = 0.0f;
				// The last sibling draws last among its UI siblings, so the enlarged image sits on
				// top.
				DayImages[currentDay].transform.SetAsLastSibling();
				while (i < 1.0f) {
					i += Time.deltaTime;
					if (i > 1.0f)
						i = 1.0f;

					DayImages[currentDay].transform.localScale =
						Vector3.Lerp(DayImages[currentDay].transform.localScale, Vector3.one * 2.0f, i);

					DayImages[currentDay].transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (i) * 360);

					yield return null;
				}
			}
            
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "daily bonus - select gift");
			
			yield return new WaitForSeconds(1.4f);
		
			{
				float i = 0.0f;
				while (i < 1.0f) {
					i += Time.deltaTime;
					DayImages[currentDay].transform.localScale =
						Vector3.Lerp(DayImages[currentDay].transform.localScale, Vector3.one, i);

					yield return null;
				}
			}
		}

		/// <summary>
		/// For currentDay 2, covers 0–2 hide, prizes 0–2 show and checks 0 and 1 appear. The loop
		/// leaves indexes 6 and up untouched, while DayImages and ThisDayImages below use
		/// currentDay directly.
		/// </summary>
		private void SelectCurrentDay() {
			for (int i = 0; i <= currentDay; i++) {
				if (i < 6) {
					coverToHide[i].SetActive(false);
					prizeToShow[i].SetActive(true);
					if (i < currentDay) {
						Checked[i].SetActive(true);
					}
				}
			}
			
			DayImages[currentDay].sprite = Day;
			if (Ex != null && currentDay > 0) {
				ThisDayImages[currentDay-1].sprite = Ex;
			}

			// Ex is captured before Today overwrites the slot; swapping these two lines would
			// store Today instead.
			Ex = ThisDayImages[currentDay].sprite;
			
			ThisDayImages[currentDay].sprite = Today;
		}

		/// <summary>
		/// Spawns a Heart copy at the current day's image, opens the gift bar and flies the copy
		/// from pos toward the bar's first Button while shrinking it over about one second.
		/// HeartsCollected is raised, saved and the heart-bar check fired only after arrival, so
		/// each copy adds one heart.
		/// </summary>
		private IEnumerator HeartToBar(Vector3 pos) {
			yield return null;
			
			GameObject ob =
				Instantiate(Heart, DayImages[currentDay].transform.position, Quaternion.identity);
			
			ob.SetActive(true);
			
			Giftbar.Instance.Show();
            
			{
				float i = 0.0f;
				
				ob.GetComponent<PickController>().SetSortingOrderTo(1011, kSortingLayer.S_PICK);
				
				Button btn = Giftbar.Instance.GetComponentInChildren<Button>();
				
				while (i < 1.0f) {
					i += Time.deltaTime;
					ob.transform.position = Vector3.Lerp(pos, btn.transform.position, i);
					ob.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, i);
                    
					yield return null;
				}
			}

			GameManager.Instance.HeartsCollected++;
			SaveManager.Instance.SaveGame();
			EventsManager.Instance.TriggerCheckHeartBar();
			
			Destroy(ob.gameObject);
		}
		
		/// <summary>
		/// The collect path first updates and saves the counters, then plays the reward for the
		/// index the popup opened with and starts HideRewardMenu. Days 0, 2 and 4 send 7, 5 and 5
		/// hearts, 0.2 s apart; days 1 and 3 open the bubble doors and give one gift after 0.5 s;
		/// days 5 and 6 give a gift at once. Any other index gives nothing and leaves the panel
		/// shown.
		/// </summary>
		private IEnumerator GetDay() {
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "daily bonus - collect button");
			
			GameManager.Instance.CurrentDay++;
			GameManager.Instance.LastDay = DateTime.Now.Day;
			// LastRecivied is one past the collected index, e.g. collecting index 2 stores 3;
			// LastDay keeps only the day of the month.
			GameManager.Instance.LastRecivied = currentDay + 1;
			
			SaveManager.Instance.SaveGame();
			
			// Switches on the field, which the CurrentDay increment above does not change.
			switch (currentDay) {
				case 0:
				{
					for (int i = 0; i < 7; i++) {
						yield return new WaitForSeconds(0.2f);
						StartCoroutine(HeartToBar(DayImages[0].transform.position));
					}
					
					SoundManager.Instance.Play(SoundManager.SoundType.Effect, "collect all hearts");
					
					yield return new WaitForSeconds(1.0f);
					
					StartCoroutine(HideRewardMenu());
					break;
				}
				case 1:
				{
					bubbles.OpenDoors();
					
					yield return new WaitForSeconds(0.5f);
					
					bubbles.GetOneGift(DayImages[1].transform);
					
					StartCoroutine(HideRewardMenu());
					break;
				}
				case 2:
				{
					for (int i = 0; i < 5; i++) {
						yield return new WaitForSeconds(0.2f);
						StartCoroutine(HeartToBar(DayImages[2].transform.position));
					}
					
					SoundManager.Instance.Play(SoundManager.SoundType.Effect, "collect all hearts");
					
					yield return new WaitForSeconds(1.0f);
					
					StartCoroutine(HideRewardMenu());
					break;
				}
				case 3:
				{
					bubbles.OpenDoors();
					
					yield return new WaitForSeconds(0.5f);
					
					bubbles.GetOneGift(DayImages[3].transform);
					
					StartCoroutine(HideRewardMenu());
					break;
				}
				case 4:
				{
					for (int i = 0; i < 5; i++) {
						yield return new WaitForSeconds(0.2f);
						StartCoroutine(HeartToBar(DayImages[4].transform.position));
					}
					
					SoundManager.Instance.Play(SoundManager.SoundType.Effect, "collect all hearts");
					
					yield return new WaitForSeconds(1.0f);
					StartCoroutine(HideRewardMenu());
					break;
				}
				case 5:
				{
					bubbles.GetOneGift(DayImages[5].transform);
					
					StartCoroutine(HideRewardMenu());
					break;
				}
				case 6:
				{
					bubbles.GetOneGift(DayImages[6].transform);
					
					StartCoroutine(HideRewardMenu());
					break;
				}
			}

			foreach (MenuLayout ml in menuLayouts) {
				ml.Hide();
			}
			
			// wasClicked stays set for 1.5 s after the reward starts, blocking a second collect
			// while the panel closes.
			yield return new WaitForSeconds(1.5f);

			wasClicked = false;
		}

		/// <summary>
		/// Shrinks the panel to zero over about one second. It then returns every day image to unit
		/// scale with no rotation, re-enables the scene-button colliders and the listed clicks, and
		/// clears isShowing so BeginDay can run again.
		/// </summary>
		private IEnumerator HideRewardMenu() {
			float i = 0.0f;
			while (i < 1.0f) {
				i += Time.deltaTime;
				gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, Vector3.zero, i);
				yield return null;
			}
			
			ResetBubbleScaleAndRotation();

			HandleGoToSceneButtons(true);
            
			foreach (DisableClickOnDayReward click in disableClickList) {
				click.EnableClick();
			}
			
			isShowing = false;
		}

        /// <summary>
        /// Ignored while a collect is in progress; wasClicked is cleared at the end of GetDay or by
        /// the debug buttons.
        /// </summary>
        public void GetDayReward()
        {
            if (!wasClicked)
            {
                wasClicked = true;
                MenuCanvas.Instance.SetButtonsState(true);
                StartCoroutine(GetDay());
            }
        }

		/// <summary>
		/// The popup opens only when the stored day of the month differs from today's, LastRecivied
		/// + 1 differs from currentDay, currentDay is at most 6 and the panel is hidden. On the
		/// same day it only re-enables the listed clicks.
		/// </summary>
		private void SceneChanged(Scene.Type type) {
			if (type == Scene.Type.MainMenu) {
				return;
			}
			
			currentDay = GameManager.Instance.CurrentDay;
			if (currentDay > 6)
				currentDay = 6;

			if (GameManager.Instance.UnlockedItemsID.Contains(104))
				currentDay = 7;

			// Only the day of the month is compared, so the 5th of one month matches the 5th of
			// the next.
			if (System.DateTime.Now.Day != GameManager.Instance.LastDay) {
				if (GameManager.Instance.LastRecivied + 1 != currentDay) {
					// In these cases the panel scale is forced to zero and nothing starts.
					if (currentDay > 6 || CheckIfVisible()) {
						gameObject.transform.localScale = Vector3.zero;
						
                        return;
                    }
					
					MenuCanvas.Instance.SetButtonsState(false);
					
					StartCoroutine(BeginDay());
				}
			} else {
				foreach (DisableClickOnDayReward click in disableClickList) {
					click.EnableClick();
				}
			}
		}

		/// <summary>
		/// Any positive x scale counts as visible; zero or negative counts as hidden.
		/// </summary>
		public bool CheckIfVisible() {
			return transform.localScale.x <= 0.0f ? false : true;
		}

		private void ResetBubbleScaleAndRotation() {
			foreach (var bubble in DayImages) {
				bubble.transform.localRotation = Quaternion.Euler(Vector3.zero);
				bubble.transform.localScale = Vector3.one;
			}
		}
		
		/// <summary>
		/// When showDayChangerGUI is set, draws buttons 0–6 down the screen and sets CurrentDay to
		/// the one pressed. LastDay −2 never equals a day of the month, and LastRecivied −1 makes
		/// the second check pass for every index above 0.
		/// </summary>
		private void OnGUI() {
			if (showDayChangerGUI) {
				for (int i = 0; i < 7; i++) {
					if (GUI.Button(new Rect(100, 50 * i, 50, 50), i.ToString())) {
						GameManager.Instance.LastDay = -2;
						GameManager.Instance.LastRecivied = -1;

						GameManager.Instance.CurrentDay = i;
						currentDay = GameManager.Instance.CurrentDay;
						
						wasClicked = false;
					}
				}
				
			}
		}
	}
}
