/*
 * Drives a trash can. Pressing it toggles isClosed, playing AnimatinName1 with sound1 to open or
 * AnimatinName2 with sound2 to close. An object dropped into the child Container is scaled to half
 * size, and if the can is closed it plays open, then close, one second apart; this sequence leaves
 * isClosed unchanged.
 */
using System.Collections;
using UnityEngine;

namespace Zalmera
{
    public class TrashCanOnMission : MonoBehaviour
    {
        public Animator Anim;
        public string AnimatinName1;
        public string AnimatinName2;
        public AudioClip sound1;
        public AudioClip sound2;

        private PickController pc;
        private Container con;
        private AudioController ac1;
        private AudioController ac2;

        private bool isClosed = true;

        void Start()
        {
            pc = GetComponent<PickController>();
            con = GetComponentInChildren<Container>();
            // Falls back to this object's Animator when none is assigned.
            if (Anim == null)
            {
                Anim = GetComponent<Animator>();
            }
            con.OnReceivedObject += HandleReceivedObject;
            pc.OnMouseDown += HandleMouseDown;
            // Both clips must be set for either controller to be created; otherwise presses
            // animate without sound.
            if (sound1 && sound2)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform, true);
                ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1f, false, transform, true);
            }
        }

        void HandleReceivedObject(PickController pck)
        {
            // The received object is scaled to 0.5 whether the can is open or closed.
            pck.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            if (isClosed)
            {
                StartCoroutine(OpenCloseTrashCan());
            }
        }

        void HandleMouseDown()
        {
            if (isClosed)
            {
                // Both branches disable the collider; within this class, only the end of
                // OpenCloseTrashCan turns it back on.
                GetComponent<BoxCollider2D>().enabled = false;
                isClosed = false;
                if (ac1 != null) ac1.Play();
                Anim.Play(AnimatinName1);
            }
            else
            {
                GetComponent<BoxCollider2D>().enabled = false;
                isClosed = true;
                if (ac2 != null) ac2.Play();
                Anim.Play(AnimatinName2);
            }
        }

		/// <summary>
		/// Plays open, waits 1 s, plays close, then re-enables the collider.
		/// </summary>
		private IEnumerator OpenCloseTrashCan ()
		{
            GetComponent<BoxCollider2D>().enabled = false;
            Anim.Play(AnimatinName1);
            yield return new WaitForSeconds(1f);
            Anim.Play(AnimatinName2);
            GetComponent<BoxCollider2D>().enabled = true;
		}
    }
}
