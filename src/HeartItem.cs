/*
 * A pickable heart that registers with GameManager, remembers its start position and stays hidden
 * unless showAtStart is set. Clicking it flies it to the gift bar's button while it shrinks, then
 * adds one to HeartsCollected, saves and fires the heart-bar check. Finally it returns to its
 * start position, inactive, so ShowHeart can reveal it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Zalmera {
    public class HeartItem : MonoBehaviour {
        
        public int ID;
        
        public bool showAtStart;
        
        Vector3 StartPos;
        
        public bool Active
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }
        
        void Start()
        {
            GameManager.Instance.AddHeart(this);
            GetComponent<PickController>().OnMouseDown += StarGo;
            // Read before any movement; GoBar puts the heart back here.
            StartPos = transform.position;
            if (!showAtStart)
            {
                gameObject.SetActive(false);
            }

        }
        
		void OnDestroy()
		{
		}

        /// <summary>
        /// Reveals the heart only when heartID matches this heart's ID.
        /// </summary>
        private void HandleShowHeartItem(int heartID) {
            if (heartID == ID) {
                ShowHeart();
            }
        }

        IEnumerator 		GoBar() {
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "pick up heart");
            
            Giftbar.Instance.Show();
            
            {
                float i = 0.0f;

                transform.localScale = Vector3.one;
                				
                Vector3 pos = gameObject.transform.position;

                // Raises the sorting order to 9999 on the pick layer for the flight.
                GetComponent<PickController>().SetSortingOrderTo(9999, kSortingLayer.S_PICK);
				
                UnityEngine.UI.Button btn = Giftbar.Instance.GetComponentInChildren<UnityEngine.UI.Button>();
				
                gameObject.SetActive(true);
				
                while (i < 1.0f) {
                    i += Time.deltaTime;
                    transform.position = Vector3.Lerp(pos, btn.transform.position, i);
                    transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, i);
                    
                    yield return null;
                }
            }

            // The heart counts only after the flight ends, and the save and the check then see the
            // new total.
            GameManager.Instance.HeartsCollected++;
            SaveManager.Instance.SaveGame();
            EventsManager.Instance.TriggerCheckHeartBar();

            transform.position = StartPos;
            transform.localScale = Vector3.one;
			
            gameObject.SetActive(false);
        }

        IEnumerator Show() {
            transform.localScale = Vector3.zero;
			
            {
                float i = 0.0f;
                while (i < 1.0f) {
                    // Multiplying by 4 makes the grow take about a quarter second.
                    i += Time.deltaTime * 4;
                    transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i);
					
                    yield return null;
                }
            }
        }

        public void StarGo() {
            StartCoroutine(GoBar());
        }

        public void ShowHeart() {
            // Activated before StartCoroutine, since Unity cannot start a coroutine on an inactive
            // object.
            gameObject.SetActive(true);
            PickController pc = gameObject.GetComponent<PickController>();
            pc.onFreezeLayer = true;
            StartCoroutine(Show());
        }

        public void HideHeart() {
            gameObject.SetActive(false);
        }
    }
}
