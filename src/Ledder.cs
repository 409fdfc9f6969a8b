/*
 * Toggles a clickable ladder between raised and lowered. Each click disables this object's
 * BoxCollider2D, plays one of two animator states, and starts a one-second coroutine. The
 * coroutine turns the ladder's first child and a nested grandchild in opposite directions and
 * moves the bucket container's drop point. The collider comes back 0.2 seconds after the motion
 * ends. Only the `closed` flag decides which way the next click goes.
 */
using UnityEngine;
using System.Collections;

namespace Zalmera
{
	public class Ledder : MonoBehaviour
	{
		public Animator Anim;
		public string AnimatinName1;
		public string AnimatinName2;
		public Transform ledder;
		public BoxCollider2D bucketContainer;
		public bool closed = true;

		public AudioClip sound1;

		PickController pc;
		private AudioController ac1;

		private void Start ()
		{
			pc = GetComponent<PickController> ();
			if (Anim == null) {
				Anim = this.GetComponent<Animator> ();
			}
			pc.OnMouseDown += HandleMouseDown;

			if (sound1) {
				// The clip is only initialised when sound1 is assigned, so ac1 stays null
				// otherwise; both coroutines check for that before playing.
				ac1 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1, false, transform);
			}
		}

		public void HandleMouseDown ()
		{
			if (closed) {
				// The collider stays off until enableBoxCollider runs, so a click during the
				// motion cannot start a second coroutine.
				GetComponent<BoxCollider2D> ().enabled = false;
				closed = false;
				Anim.Play (AnimatinName1);
				StartCoroutine (LederAnimationUp ());

			} else {
				GetComponent<BoxCollider2D> ().enabled = false;
				closed = true;
				Anim.Play (AnimatinName2);
				StartCoroutine (LederAnimationDown ());
			}
		}

		IEnumerator LederAnimationUp ()
		{
			bucketContainer.enabled = false;
			Vector3 start = new Vector3 (0, 0, 0);
			Vector3 endPos = new Vector3 (0, 0, 6);
			float endTime = Time.time + 1;
			if (ac1 != null) {
				ac1.Play ();
			}
			// The up move lowers the drop point by 1.71662 and the down move raises it by the same
			// amount, so the two moves cancel out.
			bucketContainer.GetComponent<Container> ().dropPoint -= new Vector2 (0, 1.71662f);
			while (endTime > Time.time) {
				// t is 1 minus the seconds left. At 0.25 s in, t is 0.25, the child's z angle is
				// 1.5 and the grandchild's is -1.5.
				ledder.GetChild (0).localEulerAngles = Vector3.Lerp (start, endPos, 1 - (endTime - Time.time));
				ledder.GetChild (0).GetChild (0).GetChild (0).localEulerAngles = Vector3.Lerp (start, -endPos, 1 - (endTime - Time.time));
				yield return null;
			}
			bucketContainer.enabled = true;
			Invoke ("enableBoxCollider", 0.2f);
		}

		IEnumerator LederAnimationDown ()
		{
			Vector3 start = new Vector3 (0, 0, 6);
			Vector3 endPos = new Vector3 (0, 0, 0);
			float endTime = Time.time + 1;
			if (ac1 != null) {
				ac1.Play ();
			}

			bucketContainer.GetComponent<Container> ().dropPoint += new Vector2 (0, 1.71662f);
			while (endTime > Time.time) {
				ledder.GetChild (0).localEulerAngles = Vector3.Lerp (start, endPos, 1 - (endTime - Time.time));
				ledder.GetChild (0).GetChild (0).GetChild (0).localEulerAngles = Vector3.Lerp (-start, endPos, 1 - (endTime - Time.time));
				yield return null;
			}
			Invoke ("enableBoxCollider", 0.2f);
		}

		void enableBoxCollider ()
		{
			GetComponent<BoxCollider2D> ().enabled = true;
		}
	}
}
