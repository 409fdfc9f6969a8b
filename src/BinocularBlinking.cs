/*
 * Runs a repeating blink on the eyes sprite with Invoke timers. StartBlinking cancels any pending
 * timer and schedules the eyes to close after 4 or 5 seconds. Closing swaps in the closed sprite,
 * plays the sound if one was set up, and schedules reopening one second later. Reopening schedules
 * the next close, so the loop continues until StopBlinking cancels it. The open sprite is whatever
 * the eyes showed at Start.
 */
using UnityEngine;


namespace Zalmera

{
    //######### CLASS DESCRIPTION  ########
    /// <summary>
    /// Binocular blinking class.
    /// </summary>
    public class BinocularBlinking : MonoBehaviour
    {

        public SpriteRenderer eyes;
        public Sprite closedEyes;
        public AudioClip sound1;

        AudioController ac1;
        Sprite opened;

       

        private int rndSeconds;

        //######### UNITY CALLBACK METHODS ########

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            opened = eyes.sprite;

            if (sound1)
            {
                // ac1 stays null without a clip, which is why the play call checks it.
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform, true);
            }


        }

        //######### MAIN METHODS ########
        public void StartBlinking()
        {
            StopBlinking();
            // Random.Range with integers excludes the maximum, so the delay is 4 or 5 seconds.
            Invoke("enableClosedEyes", Random.Range(4, 6));
        }


        public void StopBlinking()
        {
            eyes.transform.localPosition = new Vector3(eyes.transform.localPosition.x, eyes.transform.localPosition.y, 0f);
            eyes.sprite = opened;
            // CancelInvoke with no arguments cancels both pending callbacks and ends the loop.
            CancelInvoke();
        }

        private void enableClosedEyes()
        {
            // Sets z to -0.01 while the eyes are closed. Every other path sets it back to 0.
            eyes.transform.localPosition = new Vector3(eyes.transform.localPosition.x, eyes.transform.localPosition.y, -0.01f);
            eyes.sprite = closedEyes;
            if (ac1 != null) ac1.Play();
            Invoke("enableOpenedEyes", 1f);
        }

        private void enableOpenedEyes()
        {
            eyes.transform.localPosition = new Vector3(eyes.transform.localPosition.x, eyes.transform.localPosition.y, 0f);
            eyes.sprite = opened;
            Invoke("enableClosedEyes", Random.Range(4, 6));
        }



    }
}
