/*
 * Keeps a towel's sprite and BoxCollider2D size in one of three looks (ground, hanger or hand),
 * chosen by where it lands or is dragged. Accepting onto a Towel slot gives the hanger look, onto
 * a hand the hand look, and onto anything else the ground look. Releasing it outside any container
 * also gives the ground look. Start runs the accept handler when the towel already sits under a
 * Container.
 */
using UnityEngine;
using UnityEngine.U2D;

namespace Zalmera {
	public class ShowerTowel : MonoBehaviour {
		public Sprite inHand, onHanger, onGround;
		[Tooltip ("The size of Boxcollider2D on ground")]
		public Vector2 sizeOnGround;
		[Tooltip ("The size of Boxcollider2D on hanger")]
		public Vector2 sizeOnHanger;
		[Tooltip ("The size of Boxcollider2D in hand")]
		public Vector2 sizeInHand;
		private PickController pc;
		private BoxCollider2D bc2d;
		private SpriteRenderer sr;

		void Start(){
			pc = GetComponent<PickController> ();
			bc2d = GetComponent<BoxCollider2D> ();
			sr = pc.MainSprite;
			pc.OnMouseUp += HandleMouseUp;
			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnWasRemoved += HandleWasRemoved;
			pc.OnMouseDragCollHit += HandleDragColHit;
			pc.OnMouseDragNoCollHit += HandleDragNoColHit;
			pc.OnWasDiscarded += HandleWasDiscarded;
			if (transform.parent && transform.parent.GetComponent<Container> ()) {
				HandleWasAccepted (transform.parent.GetComponent<Container> ());
			}
		}

		private void HandleMouseUp(){
			if (GetComponentInParent<Container> () == null) {
				sr.sprite = onGround;
				bc2d.size = sizeOnGround;
			}
		}

		private void HandleWasAccepted(Container con){
			if (con.tagName == TagName.Towel) {
				sr.sprite = onHanger;
				bc2d.size = sizeOnHanger;
			} else if (con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR) {
				sr.sprite = inHand;
				bc2d.size = sizeInHand;
			}else 
			{
				sr.sprite=onGround;
				bc2d.size=sizeOnGround;
			}
		}

		private void HandleWasRemoved(Container con){
			if (con.tagName == TagName.CharNeck) {
				// Only removal from a neck slot resets the scale.
				transform.localScale = new Vector3 (1f, 1f, 1f);
			}
		}

		private void HandleDragColHit(Container cont){
			if (cont.tagName == TagName.Towel) {
				// Drag preview over a hanger: sets localPosition to the slot's world position and
				// shows the hanger sprite without changing the collider size.
				transform.localPosition = cont.transform.position;
				sr.sprite = onHanger;
			}
		}

		/// <summary>
		/// Leaving all containers during a drag restores the hand look.
		/// </summary>
		private void HandleDragNoColHit(){
			sr.sprite = inHand;
			bc2d.size = sizeInHand;
		}
		private void HandleWasDiscarded(Container con){
			sr.sprite = onGround;
			bc2d.size = sizeOnGround;
		}
	}
}
