/* This script is intended to be added to pick controller component in Inspector */

using UnityEngine;
using UnityEngine.U2D;

namespace Zalmera {
	/// <summary>
	/// Changes a cap's sprite, scale and position as it moves between a character's head slot,
	/// other containers and the drag cursor, and hides or shows that character's hair. Once the
	/// sprite is set to used, the head preview and head placement no longer run.
	/// </summary>
	public class ShowerCap : MonoBehaviour {
		public Sprite onHead;
		public Sprite used;
		private PickController pc;
		private SpriteRenderer sr;
		/// <summary>
		/// Sprite the renderer shows at Start, restored when a drag leaves a head slot.
		/// </summary>
		private Sprite original;
		void Start(){
			// The PickController's MainSprite is the renderer every handler swaps, and original is
			// read from it, so Start must run before any event fires.
			sr = GetComponent<PickController> ().MainSprite;
			pc = GetComponent<PickController> ();
			original = sr.sprite;
			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnWasRemoved += HandleWasRemoved;
			pc.OnWasDiscarded += HandleWasDiscarded;
			pc.OnMouseDragCollHit += HandeDragCollHit;
			pc.OnMouseDragNoCollHit += HandeDragNoCollHit;
		}

		/// <summary>
		/// On a CharHat it clears any bubbles under the character, shows the on-head sprite and
		/// hides the hair unless the character is a dummy; teen characters also get a 0.9 scale and
		/// a 0.05 raise. A used cap placed in a Locker is instead lowered by 0.22.
		/// </summary>
		private void HandleWasAccepted(Container cont){
			if (sr.sprite != used) {
				if (cont.tagName == TagName.CharHat) {
					if(cont.GetComponentInParent<CharController>().GetComponentInChildren<BubbleEmiting>()!=null)
						cont.GetComponentInParent<CharController>().GetComponentInChildren<BubbleEmiting>().ClearOnWater();
					sr.sprite = onHead;
					if(!cont.GetComponentInParent<CharController>().isDummy)
						cont.GetComponentInParent<CharController>().Hair.container.gameObject.SetActive (false);
					if (cont.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENBOY || cont.GetComponentInParent<CharController> ().CharType == CharController.CharacterType.TEENGIRL) {
						transform.localScale = new Vector3(0.9f, 0.9f, 1f);
						transform.localPosition = new Vector3 (0f, 0.05f, transform.localPosition.z);
					}
				}
			} else if (sr.sprite == used && cont.tagName == TagName.Locker) {
				transform.localPosition -= new Vector3 (0f, 0.22f, 0f);
			}
		}

		/// <summary>
		/// Taking the cap off a head marks it used and drops the last entry of targetContainers; an
		/// empty list gives index -1 and throws. It then sets the collider offset to (0, -0.39) and
		/// recalculates bounds.
		/// </summary>
		private void HandleWasRemoved(Container cont){
			if (cont.tagName == TagName.CharHat) {
				sr.sprite = used;
				pc.targetContainers.Remove(pc.targetContainers[pc.targetContainers.Count - 1]);
				if(!cont.GetComponentInParent<CharController>().isDummy)
					cont.GetComponentInParent<CharController>().Hair.container.gameObject.SetActive (true);
				GetComponent<PolygonCollider2D>().offset=new Vector2(0f,-0.39f);
				pc.RecalculateBounds ();
			}
		}

		/// <summary>
		/// Same as removal, except the hair comes back only when the character has no Bandage
		/// child, whatever isDummy is.
		/// </summary>
		private void HandleWasDiscarded(Container cont){
			if (cont.tagName == TagName.CharHat) {
				sr.sprite = used;
				pc.targetContainers.Remove(pc.targetContainers[pc.targetContainers.Count - 1]);
				if(!cont.GetComponentInParent<CharController>().GetComponentInChildren<Bandage>())
					cont.GetComponentInParent<CharController>().Hair.container.gameObject.SetActive (true);
				GetComponent<PolygonCollider2D>().offset=new Vector2(0f,-0.39f);
				pc.RecalculateBounds ();
			}
		}

		/// <summary>
		/// While dragging over a head slot that accepts items, it snaps to the slot and shows the
		/// on-head sprite as a preview; any other container restores the original sprite. A teen
		/// scale set here is undone only by the no-hit handler.
		/// </summary>
		private void HandeDragCollHit(Container con){
			if (sr.sprite != used) {
				if (con.tagName == TagName.CharHat && !con.DoNotAcceptAnything) {
					pc.transform.position = con.transform.position;
					sr.sprite = onHead;
					if (con.GetComponentInParent<CharController> ().CharType == CharController.CharacterType.TEENBOY || con.GetComponentInParent<CharController> ().CharType == CharController.CharacterType.TEENGIRL) {
						transform.localScale = new Vector3(0.9f, 0.9f, 1f);
						transform.position = con.transform.position + new Vector3 (0f, 0.05f, 0f);
					}
				}
				else
					sr.sprite = original;
			}
		}

		/// <summary>
		/// Leaving all containers undoes the preview, unless the cap is already used.
		/// </summary>
		private void HandeDragNoCollHit(){
			if (sr.sprite != used) {
				sr.sprite = original;
				transform.localScale = Vector3.one;
			}
		}
	}
}
