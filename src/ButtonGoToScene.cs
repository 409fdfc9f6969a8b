/*
 * Loads a scene through ScreenManager when its PickController is released, or when Over is called
 * repeatedly for long enough, and runs OnButtonPress first. Presses are ignored while MenuCanvas
 * restores or is visible.
 */
using System;
using UnityEngine;

namespace Zalmera
{
    [RequireComponent(typeof(PickController))]
    public class ButtonGoToScene : MonoBehaviour
    {
        [Tooltip("If position is ( 0.5 ) = CENTER , ( 1.0 ) = FULL")]
        [Range(0.0f, 1.0f)]
        public float positionInPercent = 0.5f;

        // Props
        public Action OnButtonPress;

        [Tooltip("Scene to load")]
        public Scene.Type GoToScene;

        private PickController pc;

        private float OverTimer;
        private float CharacterOverDiference;
        void Start()
        {
            GameManager.Instance.buttons.Add(this);
            pc = GetComponent<PickController>();
            pc.OnMouseUp += HandleMouseUp;
        }

        void HandleMouseUp()
        {
            // Restore is always called first, and IsVisible is only checked when it returns false.
            if (MenuCanvas.Instance.Restore() || MenuCanvas.Instance.IsVisible)
                return;

            if (OnButtonPress != null)
                OnButtonPress();

            GoToNextScene();
        }

        public void GoToNextScene()
        {
            ScreenManager.Instance.GoToScene(GoToScene, positionInPercent);
        }


        /// <summary>
        /// Works as a dwell press: a gap of over 0.5 s between calls restarts the count, so at 60
        /// calls a second the button fires after about 48 frames. It never counts while this
        /// button's PickController is TopMost.
        /// </summary>
        public void Over()
        {
            if (InputManager.Instance.TopMost == pc)
                return;

            if (Time.time - CharacterOverDiference > 0.5f)
                OverTimer = 0.0f;

            CharacterOverDiference = Time.time;

            OverTimer += Time.deltaTime;
            if (OverTimer >= 0.8f) // This is 0.8 seconds of delay before pressing the button.
            {
                OverTimer = 0.0f;
                HandleMouseUp();
            }
        }
    }
}
