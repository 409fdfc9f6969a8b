/*
 * A UI button whose click plays a press sound and calls the MenuCanvas or GameManager action for
 * its ButtonType, unless input is disabled globally or on this button. Reset and GoHome buttons
 * also follow scene loads: Reset shows only in the main menu and GoHome only elsewhere.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zalmera {
	[RequireComponent(typeof(RectTransform))]
	public class MenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {
		/// <summary>
		/// Hover and press flags set by the pointer handlers below; the click path does not read
		/// them.
		/// </summary>
		public bool		PointerOverMenu			= false;
		public bool		PointerPressedMenu		= false;

		public ButtonType buttonType;

		public bool disableClick = false;
		
		public enum ButtonType : byte {
			Default,
			GoHome,
			Characters,
			Clothes,
			Reset,
			Games
		}
		
		private void Awake() {
			// Only these two types listen, as they are the only ones whose visibility changes with
			// the scene.
			if (buttonType == ButtonType.Reset || buttonType == ButtonType.GoHome) {
				EventsManager.Instance.OnLoadScene += SceneChanged;
			}
		}

		private void SceneChanged(Scene.Type typ) {
            // Unity's == reports a destroyed object as null, so the handler stops if it fires
            // after this button is gone.
            if (gameObject == null)
                return;
            
			if (typ == Scene.Type.MainMenu) {
				if (buttonType == ButtonType.Reset) {
					gameObject.SetActive(true);
				}

				if (buttonType == ButtonType.GoHome) {
					gameObject.SetActive(false);
				}
				
			}
			else {
				if (buttonType == ButtonType.Reset) {
					gameObject.SetActive(false);
				}

				if (buttonType == ButtonType.GoHome) {
					gameObject.SetActive(true);
				}
			}
		}

		public void OnPointerEnter(PointerEventData eventData) {
			PointerOverMenu = true;
		}

		public void OnPointerExit(PointerEventData eventData) {
			PointerOverMenu = false;
		}

		public void OnPointerDown(PointerEventData eventData) {
			PointerPressedMenu = true;
		}

		public void OnPointerUp(PointerEventData eventData) {
			PointerPressedMenu = false;
		}

		public void OnPointerClick(PointerEventData eventData) {
			if (Zalmera.InputManager.Instance.Disable)
				return;
			
			if (disableClick)
				return;
			
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Button Press");
			// Default has no case, so it only plays the sound.
			switch (buttonType) {
				case ButtonType.Characters: {
					MenuCanvas.Instance.PressedCharacters();

                    break;
				}

				case ButtonType.Clothes: {
					MenuCanvas.Instance.PressedClothes();

                    break;
				}

				case ButtonType.GoHome: {
					MenuCanvas.Instance.PressedHome();

                    break;
				}

				case ButtonType.Reset: {
					// The button hides itself before the game reset runs.
					gameObject.SetActive(false);
					GameManager.Instance.Reset();
                    break;
				}

				case ButtonType.Games: {
					MenuCanvas.Instance.PressedGames();
					break;
				}
			}
		}
	}
}
