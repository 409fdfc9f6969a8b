/*
 * A side bar that shows up to seven collected hearts, slides in and out, and plays a gift-box
 * animation with sounds once seven or more hearts are held. Move slides the bar by Distance, flips
 * Visible at the start and schedules Hide after 5 s. Show and Hide start Move only when the bar is
 * idle and in the opposite state. Pressing the bar with seven or more hearts generates bubbles and
 * resets the animation. Awake publishes the static Instance and subscribes to scene-load and
 * heart-check events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zalmera {
	public class Giftbar : MonoBehaviour {

		RectTransform					rect;
        
		public Image					img;
		public Sprite[]				Animations;
		public float					SwapTime				= 0.1f;

		public static Giftbar			Instance;

		public BubbleManager			bubbles;
		
		AudioController audioControllerWin1;
		AudioController audioControllerWin2;
		
		bool							IsAnimating				= false;

		bool							Visible					= false;
		public float					Distance				= 0.0f;
		bool							IsMoving				= false;

		public Transform				heartsTransform;
		

		/// <summary>
		/// Sets IsAnimating, waits for end of frame, then plays only if BubbleManager holds
		/// objects. Pressed or StopAnimation clears IsAnimating, not this method, so Animate does
		/// nothing until then.
		/// </summary>
		IEnumerator Animation() {
			IsAnimating = true;

			yield return new WaitForEndOfFrame();

			if (BubbleManager.Instance.objects.Count > 0) {
				GetComponent<Animator>().Play("GiftBarBoxAnimation");
				// Start sets these controllers only after a 0.1 s wait, so an earlier call plays
				// no sound.
				if (audioControllerWin1 != null && audioControllerWin2 != null) {
					audioControllerWin1.Play();
					audioControllerWin2.Play();
				}
			}
			
			yield return null;
		}

		public void Animate() {
			if (IsAnimating)
				return;
			
			StartCoroutine(Animation());
		}

		IEnumerator Move() {
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Button Press");
            
            IsMoving = true;
			
			// Visible true moves by +Distance and hides the bar; false moves by −Distance. i rises
			// at twice frame time, so the slide takes about half a second.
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
			if (IsMoving)
				return;
			
			if (Visible)
				StartCoroutine(Move());
		}

		public void Show() {
			if (IsMoving)
				return;
			
			if (Visible == false)
				StartCoroutine(Move());
			else {
				// Already visible, so the 5 s auto-hide timer is restarted.
				CancelInvoke("Hide");
				Invoke("Hide", 5.0f);
			}
		}

		public void Pressed() {
			
			if (!IsMoving) {
				CancelInvoke("Hide");
				StartCoroutine(Move());  
			} 
			
			if (GameManager.Instance.HeartsCollected >= 7) {

				if (MenuCanvas.Instance.getActiveLayout() != null) {
					MenuCanvas.Instance.SwapToLayout(MenuCanvas.Instance.getActiveLayout().layoutType);
				}
				
				bubbles.Generate();
				IsAnimating = false;
				GetComponent<Animator>().Play("GiftBarBoxDefaultAnimation");
			} else{

				Debug.Log(GameManager.Instance.HeartsCollected);
			}
		}

		/// <summary>
		/// Slot i is lit when i &lt;= HeartsCollected − 1, so 3 hearts light slots 0–2, 0 hearts
		/// light none, and counts above 7 light all seven. heartsTransform needs at least seven
		/// children with an Image.
		/// </summary>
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
			EventsManager.Instance.OnCheckHeartBar += CheckHeartBar;
		}

		void CheckHeartBar() {
			if (GameManager.Instance.HeartsCollected >= 7)
				Animate();
			UpdateHearts();
		}

		IEnumerator Start() {
			UpdateHearts();
			
			yield return new WaitForSeconds(0.1f);
			
			bubbles.Begin();

			audioControllerWin1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "collect all hearts");
			audioControllerWin2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Win Gift Effect");

			if (BubbleManager.Instance.objects.Count == 0) {
				StopAnimation();
			}
		}

		private void StopAnimation() {
			IsAnimating = false;
			GetComponent<Animator>().Stop();
			img.sprite = Animations[0];
			audioControllerWin1.Stop();
			audioControllerWin2.Stop();
		}
	}
}
