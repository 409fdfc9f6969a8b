/*
 * Lets a piece of clothing hang on a support (a hook or rail) instead of falling folded to the floor.
 * While it is dragged, snapped tells whether it is within snapDistance of one of the supports; on
 * release it then moves onto that support (plus snapOffset) and stays there without falling.
 * ClothSetup reads snapped on release to keep the item hanging. Picking it up clears it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zalmera
{
	public class SnapToSupport : MonoBehaviour
	{
		public List<Transform> supports = new List<Transform> ();
		public float snapDistance = 1f;
		public Vector3 snapOffset;

		public bool snapped;

		PickController pc;
		Transform nearSupport;

		void Awake ()
		{
			pc = GetComponent<PickController> ();
			if (pc != null) {
				pc.OnMouseDown += HandleMouseDown;
				pc.OnMouseDrag += HandleMouseDrag;
				pc.OnMouseUp += HandleMouseUp;
			}
		}

		void HandleMouseDown ()
		{
			snapped = false;
			nearSupport = null;
		}

		void HandleMouseDrag ()
		{
			// Worked out during the drag, so snapped is right on release whichever release handler
			// runs first.
			nearSupport = NearestSupport ();
			snapped = nearSupport != null;
		}

		void HandleMouseUp ()
		{
			if (nearSupport == null) {
				snapped = false;
				return;
			}
			Vector3 p = nearSupport.position + snapOffset;
			transform.position = new Vector3 (p.x, p.y, transform.position.z);
			Rigidbody2D body = GetComponent<Rigidbody2D> ();
			if (body != null) {
				body.velocity = Vector2.zero;
				body.isKinematic = true;
			}
			snapped = true;
		}

		Transform NearestSupport ()
		{
			Transform best = null;
			float bestDistance = snapDistance;
			foreach (Transform support in supports) {
				if (support == null || !support.gameObject.activeInHierarchy)
					continue;
				float d = Vector2.Distance (support.position, transform.position);
				if (d <= bestDistance) {
					bestDistance = d;
					best = support;
				}
			}
			return best;
		}
	}
}
