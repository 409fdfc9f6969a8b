/*
 * Holds a gift's screen slot plus a scale and an offset that SetScale and SetOffset apply and the
 * reset methods undo.
 */
using UnityEngine;

namespace Zalmera {
	public class GiftItem : MonoBehaviour {
		public GiftPosition position;
		
		public Vector3 offset = Vector3.zero;
		public float scale = 1.0f;
		
		public void SetScale() {
			transform.localScale = Vector3.one * scale;
		}

		public void ResetScale(float to = 1.0f) {
			transform.localScale = Vector3.one * to;
		}
		
		public void SetOffset() {
			// Additive, so each extra call without ResetOffset shifts the gift again.
			transform.localPosition += offset;
		}

		public void ResetOffset() {
			transform.localPosition -= offset;
		}

		public enum GiftPosition {
			Left,
			Center,
			Right
		}
	}
}
