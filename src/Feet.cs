/*
 * Raises the character's collision outline by the height of the shoe held in this container and
 * restores the original outline when the shoe is removed.
 */
using UnityEngine;

namespace Zalmera
{
	public class Feet : MonoBehaviour {
		
		public float standingRightHeelPointX;
		public Vector2 sittingRightHeelPoint;
		public Vector2[] shoePolyPointsWorld;
		public Vector2[] charPolyPointsLocale;
		public PickController leftFootCast;
		public PickController rightFootCast ;
		private Container con;
		private PolygonCollider2D charPoly2d;
		private PolygonCollider2D shoePoly2d;
		private Vector2[] charPolyPointOnStart;
		
		void Start () {
			 
			con = GetComponent<Container>();
			con.OnReceivedObject += HandleReceivedObject;
			con.OnRemovedObject += HandleRemovedObject;
			charPoly2d= GetComponentInParent<CharController>().GetComponent<PolygonCollider2D>();
			// Start captures the unshod outline that HandleRemovedObject puts back.
			charPolyPointOnStart = charPoly2d.points;
			// A shoe that is already a child at start is applied immediately, so no receive event
			// is needed for it.
			if (transform.childCount > 0) 
			{
				SetPolyColl ();
				GetComponentInParent<CharController>().GetComponent<PickController>().CalculatePolyCollBasePoint();
			}
			
			leftFootCast = null;
			rightFootCast = null;
		}
		
		 
		void HandleReceivedObject (PickController pc)
		{
			SetPolyColl();
			GetComponentInParent<CharController>().GetComponent<PickController>().CalculatePolyCollBasePoint();
			GetComponentInParent<CharController>().GetComponent<PickController>().RecalculateBounds();
		}
		
		void HandleRemovedObject (PickController pc)
		{
			
			charPoly2d.SetPath(0, charPolyPointOnStart);	
			
		}

		public void SetPolyColl()
		{
			shoePoly2d = GetComponentInChildren<PolygonCollider2D>();
			shoePolyPointsWorld = GetComponentInChildren<PolygonCollider2D>().GetPath(0);
			charPolyPointsLocale = charPoly2d.GetPath(0);
			// Example: a shoe bottom at y -2.3 and a character bottom at -2.5 give height 0.2, so
			// path points 0 to 2 each gain 0.2 in y.
			float height = shoePoly2d.bounds.min.y - charPoly2d.bounds.min.y;
			// The character path must have at least three points.
			for (int i = 0; i <= 2; i++) 
			{
				charPolyPointsLocale[i] = new Vector2(charPolyPointsLocale[i].x, charPolyPointsLocale[i].y + height);
			}
			charPoly2d.SetPath(0, charPolyPointsLocale);
		}
	}
}
