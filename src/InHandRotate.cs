/*
 * Poses an item for whichever hand holds it, using separate right-hand and left-hand settings.
 * Dragging over a hand sets the holding offset, and acceptance applies flips, angle and scale. A
 * mouse down clears flips and scale again, because the flip methods only ever set flags to true.
 */
using UnityEngine;

namespace Zalmera
{
	public class InHandRotate : MonoBehaviour {
		
		private PickController pc;

        [Header("Right Hand")]
		public Vector3 angleRightHand;
		public Vector2 holdingOffsetRightHand;

        public Vector3 scaleRightHand;
		public bool flipXRight;
		public bool flipYRight;

        [Header("Left Hand")]
        public Vector3 angleLeftHand;
        public Vector2 holdingOffsetLeftHand;
        public Vector3 scaleLeftHand;
        public bool flipXLeft;
        public bool flipYLeft;
        public float defaultAngle;

        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;
            pc.OnMouseDragCollHit += HandleMouseDragCollHit;
            pc.OnWasAccepted += HandleWasAccepted;
            pc.OnWasDiscarded += HandleWasDiscarded;
			GetStartInfo ();
        }

		/// <summary>
		/// Shoes keep their flips and scale; bounds are recalculated for every item.
		/// </summary>
		private void HandleMouseDown()
		{
			if (GetComponent<Shoe>() == null) {
				transform.GetChild (0).GetComponent<SpriteRenderer> ().flipX = false;
				transform.GetChild (0).GetComponent<SpriteRenderer> ().flipY = false;
				pc.transform.localScale = Vector3.one;
			}
			transform.GetComponent<PickController>().RecalculateBounds();
		}

		private void HandleMouseDragCollHit(Container con)
		{
			// If either offset is set, both hands use their own value. Example: right (0.2, -0.1)
			// with left zero puts a right hand at 0.2, -0.1 and a left hand at 0, 0.
			if (holdingOffsetRightHand != Vector2.zero || holdingOffsetLeftHand != Vector2.zero) {
				if (con.tagName == TagName.CharHandR) {
					pc.HoldingOffsetX = holdingOffsetRightHand.x;
					pc.HoldingOffsetY = holdingOffsetRightHand.y;
				}
				else if (con.tagName == TagName.CharHandL) {
					pc.HoldingOffsetX = holdingOffsetLeftHand.x;
					pc.HoldingOffsetY = holdingOffsetLeftHand.y;
				}
			}
		}

		private void HandleWasAccepted(Container con)
		{
			if (con.tagName == TagName.CharHandR) {
				FlipRight();
				// A zero vector means keep the current value, so an angle or scale of exactly zero
				// cannot be configured.
				if (angleRightHand != Vector3.zero) {
					transform.eulerAngles = angleRightHand;
				}
                if (scaleRightHand!= Vector3.zero) {
                    transform.localScale = scaleRightHand;
				}
			}
			
			if (con.tagName == TagName.CharHandL) {
				Flipleft();	
				if (angleLeftHand != Vector3.zero) {
					transform.eulerAngles = angleLeftHand;
				}
                if (scaleLeftHand!= Vector3.zero) {
					transform.localScale = scaleLeftHand;
				}
			}
		}

		/// <summary>
		/// Discarding resets only the scale; rotation and flips remain.
		/// </summary>
		private void HandleWasDiscarded(Container con)
		{
			pc.transform.localScale = Vector3.one;
		}

		private void FlipRight()
		{
			if (flipXRight) {
				transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
			}	
			if (flipYRight) {
				transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
			}		
		}

		private void Flipleft()
		{
			if (flipXLeft) {
				transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
			}	
			if (flipYLeft) {
				transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
			}		
		}

		/// <summary>
		/// defaultAngle is read from the child's z rotation only when it is unset. DefaultSettings
		/// then applies it to this object, not to the child.
		/// </summary>
		public void GetStartInfo()
		{
			if (defaultAngle == 0f) {
				defaultAngle = transform.GetChild(0).eulerAngles.z;
			}
		}
		
		public void DefaultSettings()
		{
			transform.eulerAngles = new Vector3(0,0,defaultAngle);
		}
	}
}
