/*
 * Poses a hand-held speaker for wherever it sits and plays a voice clip when it lands in a real
 * character's hand. Start subscribes to the pick events, and if the speaker already starts inside
 * a container it runs the accept handler at once, so the pose matches from the beginning. Picking
 * the speaker up sets it upright at -90 degrees with unit scale, which also clears the left-hand
 * flip. Dropping it outside any container leaves it tilted at -53 degrees.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Zalmera
{
    public class HandSpeaker : MonoBehaviour
    {

        public List<AudioClip> handSounds;

        PickController pc;

        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;
            pc.OnMouseUp += HandleMouseUp;
            pc.OnWasAccepted += HandleWasAccepted;
            if (GetComponentInParent<Container>() != null)
            {
                HandleWasAccepted(GetComponentInParent<Container>());
            }
        }

        void HandleMouseUp()
        {		
            if (GetComponentInParent<Container>() == null)
                pc.transform.localEulerAngles = new Vector3(0f, 0f, -53f);
        }

        void HandleMouseDown()
        {		
            pc.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
            pc.transform.localScale = Vector3.one;
        }

        void HandleWasAccepted(Container cont)
        {
            // Accessory slots on real characters and on dummies use the same zero rotation but
            // different heights, -0.33 versus -0.14.
            if (GetComponentInParent<CharController>() != null && !GetComponentInParent<CharController>().isDummy && cont.tagName == TagName.CharAccesory) {//walkers new speaker clips

			    pc.transform.localEulerAngles = new Vector3 (0, 0, 0);
				pc.transform.localPosition = new Vector3 (-.72f, -0.33f, pc.transform.localPosition.z);

			}  else if (GetComponentInParent<CharController> () != null && GetComponentInParent<CharController> ().isDummy && cont.tagName == TagName.CharAccesory) {

				pc.transform.localEulerAngles = new Vector3 (0, 0, 0);
				pc.transform.localPosition = new Vector3 (-.72f, -0.14f, pc.transform.localPosition.z);

			}

            if (cont.tagName == TagName.CharHandL || cont.tagName == TagName.CharHandR)
            {
                if (!cont.GetComponentInParent<CharController>().isDummy)
                {
                    // The backpack child, teen boy and boy get clip index 0, 1 or 2, because the
                    // integer Random.Range excludes its upper bound. All other types get index 4,
                    // 5 or 6, so handSounds must hold at least seven clips.
                    if (cont.GetComponentInParent<CharController>().CharType == CharController.CharacterType.BOYGIRLWITHBACKPACK || cont.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENBOY || cont.GetComponentInParent<CharController>().CharType == CharController.CharacterType.BOY)
                    {
                        SoundManager.Instance.Play(SoundManager.SoundType.Effect, handSounds[UnityEngine.Random.Range(0, 3)].name, 1f, false, false, true, 0f, transform, true);
                    }
                    else
                    {
                        SoundManager.Instance.Play(SoundManager.SoundType.Effect, handSounds[UnityEngine.Random.Range(4, 7)].name, 1f, false, false, true, 0f, transform, true);
                    }
                }

                if (cont.tagName == TagName.CharHandL)
                {		
                    pc.transform.localPosition = new Vector3(0.62f, 0.26f, pc.transform.localPosition.z);
                    // In the left hand the speaker is mirrored vertically and angled at -120
                    // degrees. In the right hand it keeps its scale and is angled at -60 degrees.
                    pc.transform.localScale = new Vector3(pc.transform.localScale.x, -1f, pc.transform.localScale.z);
                    pc.transform.localEulerAngles = new Vector3(0f, 0f, -120f);		
                }
                else if (cont.tagName == TagName.CharHandR)
                {
                    pc.transform.localPosition = new Vector3(-0.62f, 0.26f, pc.transform.localPosition.z);		
                    pc.transform.localEulerAngles = new Vector3(0f, 0f, -60f);
                }
            }
        }
    }
}
