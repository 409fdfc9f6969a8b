/*
 * Animates a collected star to the menu stars counter while shrinking it, then adds one star,
 * saves, refreshes the counter and destroys the star.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class StarItem : MonoBehaviour
    {
        IEnumerator GoBar()
        {
            // go to bar.
            float timer = 0.0f;
            Vector3 startPosition = this.gameObject.transform.position;
            Vector3 endPosition = MenuCanvas.Instance.StarsImage.transform.position;
            while (timer < 1.0f)
            {
                // Doubling deltaTime makes the flight last about half a second, and Lerp clamps t,
                // so the final frame lands exactly on the counter at zero scale.
                timer += Time.deltaTime * 2.0f;
                this.transform.position = Vector3.Lerp(startPosition, endPosition, timer);
                this.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, timer);
                yield return null;
            }
            GameManager.Instance.StarsColected++; // save the new ammount of stars.
            SaveManager.Instance.SaveGame();
            MenuCanvas.Instance.UpdateStarsAmmount();
            Destroy(gameObject);
        }

        public void StarGo()
        {
            StartCoroutine(GoBar());
        }
    }

}
