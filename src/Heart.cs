/*
 * Makes a heart collectible: a click increments HeartsCollected unless the bar is full, saves,
 * plays the scale animation and 0.5 seconds later raises the move event. AnimGoToSlot then glides
 * the heart to a UI slot, shows the slot's image, asks for a bar check and deactivates the heart.
 */
using System.Collections;
using UnityEngine;
using Zalmera;

namespace Zalmera
{
    public class Heart : MonoBehaviour
    {
        private void OnMouseDown()
        {
            Collect();
        }

        private void CompleteAnim()
        {
            EventsManager.Instance.TriggerMoveHeart(gameObject);
        }

        public void Collect()
        {
            if (GameManager.Instance.HeartsBarIsFull) return;

            // Turning off the collider stops a second click from counting the same heart twice.
            GetComponent<BoxCollider2D>().enabled = false;
            GameManager.Instance.HeartsCollected++;
            SaveManager.Instance.SaveGame();

            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Get Heart");
            var sprite = GetComponentInChildren<SpriteRenderer>();
            sprite.sortingLayerName = "UI";
            sprite.sortingOrder = 10;
            GetComponent<Animator>().Play("scale");

            EventsManager.Instance.TriggerShowHeartsMenu();

            // Gives the scale animation time to play before the heart starts moving.
            Invoke("CompleteAnim", 0.5f);
        }

        public void AnimGoToSlot(Transform target)
        {
            StartCoroutine(YAnim(target));
        }

        IEnumerator YAnim(Transform target)
        {
            var counter = 0.0f;
            var from = transform.position;
            // Steps of 0.05 carry the heart to its target in about 20 frames, re-reading the
            // target's position each frame.
            while (counter < 1.0f)
            {
                counter += 0.05f;
                transform.position = Vector3.Lerp(from, target.transform.position, counter);
                yield return null;
            }

            target.GetComponent<UnityEngine.UI.Image>().enabled = true;
            EventsManager.Instance.TriggerCheckHeartBar();
            gameObject.SetActive(false);
        }
    }
}
