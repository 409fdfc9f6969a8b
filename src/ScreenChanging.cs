/*
 * Lets left and right buttons step through mission pictures. Pressing a button hides its child 0
 * and shows child 1, moves numerator by one, and shows missions[numerator]. Releasing it restores
 * the two children. numerator wraps within 0 to 3, so missions needs at least four entries.
 * MissionButton reads numerator and writes garagePanel and garagePanelNumerator.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Zalmera
{
    public class ScreenChanging : MonoBehaviour
    {

        public PickController leftButton;
        public PickController rightButton;
        public SpriteRenderer picturesRenderer;

        public List<Sprite> missions;
        public List<Sprite> missionsRed;
        public List<Sprite> missionsGarage;
        public List<Sprite> missionsRedGarage;
        public List<Scene.Type> missionsScenes;

        /// <summary>
        /// Index of the selected mission, kept in 0 to 3 by the button handlers.
        /// </summary>
        public int numerator;
        public SpriteRenderer garagePanel;
        public int garagePanelNumerator;


        void Start()
        {
           
            leftButton.OnMouseDown += HandleMouseDownLeft;
            leftButton.OnMouseUp += HandleMouseUpLeft;
            rightButton.OnMouseDown += HandleMouseDownRight;
            rightButton.OnMouseUp += HandleMouseUpRight;
        }


        void HandleMouseDownLeft()
        {

            leftButton.transform.GetChild(0).gameObject.SetActive(false);
            leftButton.transform.GetChild(1).gameObject.SetActive(true);
            // Stepping left from 0 gives -1, which wraps to 3.
            numerator--;
            if (numerator < 0)
            {
                numerator = 3;
            }
            picturesRenderer.sprite = missions[numerator];
        }

        void HandleMouseUpLeft()
        {
            
            leftButton.transform.GetChild(0).gameObject.SetActive(true);
            leftButton.transform.GetChild(1).gameObject.SetActive(false);
        }

        void HandleMouseDownRight()
        {

            rightButton.transform.GetChild(0).gameObject.SetActive(false);
            rightButton.transform.GetChild(1).gameObject.SetActive(true);
            // Stepping right from 3 gives 4, which wraps to 0.
            numerator++;
            if (numerator > 3)
            {
                numerator = 0;
            }
            picturesRenderer.sprite = missions[numerator];
        }

        void HandleMouseUpRight()
        {

            rightButton.transform.GetChild(0).gameObject.SetActive(true);
            rightButton.transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
