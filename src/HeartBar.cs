/*
 * The same sliding heart bar, also opened by the show-hearts event. When seven or more hearts are
 * held it steps through the Animations sprites, then generates bubbles and resets the saved heart
 * count to zero. MoveHeart sends a heart object to the slot matching the current count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zalmera {
	public class HeartBar : MonoBehaviour {

		RectTransform					rect;
        
		public Image					img;
		public Sprite[]				Animations;
		public float					SwapTime				= 0.1f;

		public static HeartBar			Instance;

		public BubbleManager			bubbles;

		bool							IsAnimating				= false;

		bool							Visible					= false;
		public float					Distance				= 0.0f;
		bool							IsMoving				= false;

		public Transform				heartsTransform;

		/// <summary>
		/// Each sprite shows for SwapTime seconds, e.g. 6 sprites at 0.1 s take about 0.6 s. The
		/// first sprite is restored before the reward, and IsAnimating blocks repeats until the
		/// end.
		/// </summary>
		IEnumerator Animation() {
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Win Gift Effect");
			
			IsAnimating = true;

			int Count = Animations.Length;

			for (int i = 0; i < Count; i++) {
				img.sprite = Animations[i];

				yield return new WaitForSeconds(SwapTime);
			}

			img.sprite = Animations[0];

			bubbles.Generate();
			// The count is reset and saved only after Generate, so the next CheckHeartBar shows an
			// empty bar.
			GameManager.Instance.HeartsCollected = 0;
			SaveManager.Instance.SaveGame();
			
			IsAnimating = false;
		}

		public void Animate() {
			if (IsAnimating)
				return;
			
			StartCoroutine(Animation());
		}

		IEnumerator Move() {
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Button Press");
			
			IsMoving = true;
			
			// Visible true moves by +Distance, false by −Distance; Visible is flipped before the
			// slide, so Show and Hide see the new state.
			Vector2 target = rect.anchoredPosition + new Vector2(Visible ? Distance : -Distance, 0);
			Visible = !Visible; // just set it right here
			
			
			Vector2 pos = rect.anchoredPosition;
			{
				float i = 0.0f;
				while (i < 1.0f) {
					i += 2 * Time.deltaTime;
					rect.anchoredPosition = Vector2.Lerp(pos, target, i);
					yield return null;
				}
			}

			IsMoving = false;
			
			Invoke("Hide", 5.0f);
		}

		public void Hide() {
			if (Visible)
				StartCoroutine(Move());
		}

		public void Show() {
			if (IsMoving)
				return;
			
			if (Visible == false)
				StartCoroutine(Move());
			else {
				CancelInvoke("Hide");
				Invoke("Hide", 5.0f);
			}
		}

		public void Pressed() {
			if (!IsMoving) {
				CancelInvoke("Hide");
				StartCoroutine(Move());  
			}
		}

		public void UpdateHearts() {
			int count = GameManager.Instance.HeartsCollected;

			count--;
			
			if (count > 7)
				count = 7;
			
			for (int i = 0; i < 7; i++) {
				if (i <= count) {
					heartsTransform.GetChild(i).GetComponent<Image>().enabled = true;
				}
				else {
					heartsTransform.GetChild(i).GetComponent<Image>().enabled = false;
				}
			}
		}

		void SceneWasChanged(Scene.Type ty) {
			if (ty == Scene.Type.MainMenu) {
				transform.localScale = Vector3.zero;
			}
			else {
				transform.localScale = new Vector3(1, 1, 1);
			}
		}
		
		void Awake() {
			Instance = this;

			Help.FillComponent(gameObject, ref rect);

			EventsManager.Instance.OnLoadScene += SceneWasChanged;
			EventsManager.Instance.OnShowHeartsMenu += Show;
			EventsManager.Instance.OnMoveHeart += MoveHeart;
			EventsManager.Instance.OnCheckHeartBar += CheckHeartBar;
		}

		void MoveHeart(GameObject heart) {
			// With 3 hearts the target is child 2; counts above 7 still use child 6.
			heart.GetComponent<Heart>().AnimGoToSlot(heartsTransform.GetChild(Mathf.Min(GameManager.Instance.HeartsCollected, 7) - 1));
		}

		void CheckHeartBar() {
			// Slots refresh before the animation starts, so the full bar shows while it plays.
			UpdateHearts();
			if (GameManager.Instance.HeartsCollected >= 7)
				Animate();
		}

		IEnumerator Start() {
			UpdateHearts();
			
			yield return new WaitForSeconds(0.1f);
			
			bubbles.Begin();
		}
	}
}
