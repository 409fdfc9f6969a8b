/*
 * Toggles an alarm between on and off whenever any of four room computers is clicked, with all of
 * them sharing one isOn flag. Turning it on picks one radar dot, line and button and starts a loop
 * in which turnOnBlinking and turnOffBlinking schedule each other every half second. Turning it
 * off cancels that loop, hides those picks and resets the bells, the speaker and the eyes of
 * sleeping characters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class AlarmButton : MonoBehaviour
    {
        public List<GameObject> switchOn, switchOff;
        public List<SpriteRenderer> alarmBlink;
        public List<Animator> anims;
        public GameObject radarDots, radarLines, radarButtons;
        public PickController controlRoomPc, restRoomPc, hallwayPc, garagePc;
        public Animator garageSpeaker;
        public bool isOn;
        /// <summary>
        /// Set in Awake, so if several instances exist, the last one to wake is kept.
        /// </summary>
        public static AlarmButton Instance;

        private int rndRedDot, rndGreenLine, rndGreenButton;

        #region METHODS
        private void Awake() { Instance = this; }

        private void Start()
        {
            // All four computers call the same handler, so a click on any of them flips the one
            // shared state.
            controlRoomPc.OnMouseDown += HandleMouseDown;
            restRoomPc.OnMouseDown += HandleMouseDown;
            hallwayPc.OnMouseDown += HandleMouseDown;
            garagePc.OnMouseDown += HandleMouseDown;
        }

        public void HandleMouseDown()
        {
            if (isOn)
            {
                isOn = !isOn;

                foreach (var obj in switchOn)
                {
                    obj.SetActive(false);
                }

                foreach (var obj in switchOff)
                {
                    obj.SetActive(true);
                }

                // This cancels every pending Invoke on this component, which stops the blink loop
                // whichever half it is in.
                CancelInvoke();

                // The loop may have stopped while these were shown, so they are hidden here
                // explicitly.
                radarDots.transform.GetChild(rndRedDot).gameObject.SetActive(false);
                radarLines.transform.GetChild(rndGreenLine).gameObject.SetActive(false);
                radarButtons.transform.GetChild(rndGreenButton).gameObject.SetActive(false);

                foreach (var sr in alarmBlink)
                {
                    sr.enabled = false;
                }

                foreach (var anim in anims)
                {
                    anim.Play("Default");
                    anim.GetComponent<AlarmBellSound>().StopSound();
                }
                
                garageSpeaker.Play("Default");                
                garageSpeaker.transform.GetChild(0).localScale = Vector3.one;

                // Only characters asleep at the moment of the toggle are changed.
                foreach (var npc in GameManager.Instance.allCharacters)
                {
                    if(npc.CurrentStance == CharController.StanceTypes.SLEEPING)
                    {
                        npc.GetComponentInChildren<EyeBlinking>().Disable();
                        npc.GetComponentInChildren<EyeBlinking>().GetComponent<SpriteRenderer>().sprite = npc.GetComponentInChildren<EyeBlinking>().ClosedEyes;
                    }
                }
            }
            else
            {
                isOn = !isOn;

                foreach (var obj in switchOn)
                {
                    obj.SetActive(true);
                }

                foreach (var obj in switchOff)
                {
                    obj.SetActive(false);
                }

                // The integer Range excludes its maximum, so the picks are 0–7, 0–6 and 0–2. The
                // radar objects therefore need at least 8, 7 and 3 children. The picks stay fixed
                // until the alarm is turned on again.
                rndRedDot = Random.Range(0, 8);
                rndGreenLine = Random.Range(0, 7);
                rndGreenButton = Random.Range(0, 3);

                turnOnBlinking();

                foreach (var anim in anims)
                {
                    anim.Play("AlarmBell");
                    anim.GetComponent<AlarmBellSound>().StartSound();
                }

                garageSpeaker.Play("On");

                foreach (var npc in GameManager.Instance.allCharacters)
                {
                    if (npc.CurrentStance == CharController.StanceTypes.SLEEPING)
                    {
                        // Sleeping characters are shown with open eyes and blinking while the
                        // alarm rings.
                        npc.GetComponentInChildren<EyeBlinking>().GetComponent<SpriteRenderer>().sprite = npc.GetComponent<Emotion>().NormalEyes;
                        npc.GetComponentInChildren<EyeBlinking>().Enable();
                    }
                }
            }
        }

        private void turnOnBlinking()
        {
            foreach (var sr in alarmBlink)
            {
                sr.enabled = true;
            }
            radarDots.transform.GetChild(rndRedDot).gameObject.SetActive(true);
            radarLines.transform.GetChild(rndGreenLine).gameObject.SetActive(true);
            radarButtons.transform.GetChild(rndGreenButton).gameObject.SetActive(true);
            // The blink cycle is 0.5 seconds on and 0.5 seconds off, one second in all, and it
            // repeats until CancelInvoke.
            Invoke("turnOffBlinking", .5f);
        }

        private void turnOffBlinking()
        {
            foreach (var sr in alarmBlink)
            {
                sr.enabled = false;
            }
            radarDots.transform.GetChild(rndRedDot).gameObject.SetActive(false);
            radarLines.transform.GetChild(rndGreenLine).gameObject.SetActive(false);
            radarButtons.transform.GetChild(rndGreenButton).gameObject.SetActive(false);
            Invoke("turnOnBlinking", .5f);
        }
        #endregion
    }
}
