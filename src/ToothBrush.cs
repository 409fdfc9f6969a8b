/*
 * Brushing tool. While it is dragged within one unit of an accepting character mouth, it plays a
 * looping sound, tilts to rotation and is held at mouth height with x clamped to a range around
 * the mouth. Away from mouths, and on release, the sound stops. Grabbing resets rotation and
 * scale, which undoes the mirrored scale a left-hand slot applies.
 */
using UnityEngine;

namespace Zalmera {
	public class ToothBrush : MonoBehaviour
	{
		/// <summary>
		/// x and y are the low and high x offsets from the mouth, not a point.
		/// </summary>
		public Vector2 offset;
		public Vector3 rotation;
		public AudioClip loop;
		private PickController pc;
		private Container currmouth;
		private AudioController ac;

		private void Start ()
		{
			pc = GetComponent<PickController> ();
			pc.OnMouseDrag += HandleDrag;
			pc.OnMouseUp += HandleMouseUp;
			pc.OnMouseDown += HandleMouseDown;
			pc.OnWasAccepted += HandleWasAccepted;
			if (loop != null) {
				ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, 
					loop ? loop.name : "no sound", 1f, true, transform, true);
			} else {
				ac = null;
			}
		}

		private void HandleMouseUp(){
			if (ac != null && ac.IsPlaying) {
				ac.Stop ();
			}
		}

		private void HandleMouseDown(){
			transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			transform.localScale = Vector3.one;
			pc.RecalculateBounds ();
		}

		private void HandleDrag ()
        {
			currmouth = null;
			// If several mouths are in range, the last one in allCharacters wins.
			foreach (CharController c in GameManager.Instance.allCharacters) {
				if (Vector2.Distance(transform.position, c.Mouth.container.transform.position)<1f) {
					currmouth = c.Mouth.container;
				}
			}

			if (currmouth != null && !currmouth.DoNotAcceptAnything ) {
				if (ac != null && !ac.IsPlaying) {
					ac.Play ();
				}
				transform.localEulerAngles = rotation;
				// Characters of types other than the four listed get the brush 0.136 above the
				// mouth. In both branches x is clamped: for a mouth at x 2 and offset (-0.2, 0.3),
				// the brush x stays within 1.8..2.3.
				if(currmouth.GetComponentInParent<CharController>().CharType != CharController.CharacterType.TEENBOY
					&& currmouth.GetComponentInParent<CharController>().CharType != CharController.CharacterType.TEENGIRL
					&& currmouth.GetComponentInParent<CharController>().CharType != CharController.CharacterType.BOY
					&& currmouth.GetComponentInParent<CharController>().CharType != CharController.CharacterType.GIRL)
				transform.position = new Vector3 (Mathf.Clamp (transform.position.x, (currmouth.transform.position.x + offset.x), currmouth.transform.position.x + offset.y), currmouth.transform.position.y+0.136f, transform.position.z);
				else
					transform.position = new Vector3 (Mathf.Clamp (transform.position.x, (currmouth.transform.position.x + offset.x), currmouth.transform.position.x + offset.y), currmouth.transform.position.y, transform.position.z);
			}
			else {
				if (ac != null && ac.IsPlaying) {
					ac.Stop ();
				}
				transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			}
		}
			
		private void HandleWasAccepted(Container con){
			// Storage slots reset rotation; hand slots place the brush 0.24 above the hand,
			// mirrored on the left hand.
			if (con.tagName == TagName.Cabinet || con.tagName == TagName.Locker || con.tagName == TagName.BathroomGlass) {
				transform.localEulerAngles = Vector3.zero;
			}
			if (con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR) {
				transform.localPosition = new Vector3 (0f, 0.24f, 0f);
				if (con.tagName == TagName.CharHandL) {
					transform.localScale = new Vector3(-1f, 1f, 1f);
				}
			}
		}
	}
}
