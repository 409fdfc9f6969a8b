/*
 * Sets an item's rotation according to where it is. It is upright when picked up. It is tilted by
 * angleOnGround and lowered by adjustHeight when it lands. It is rotated by angleInHand, negated
 * for the left hand, when a hand Container accepts it. After landing it is pulled back from the
 * selected scene's right edge and its sorting orders are refreshed.
 */
using UnityEngine;

namespace Zalmera
{
	public class RotateOnGroundHit : MonoBehaviour
	{

		public float angleOnGround;
		public float angleInHand;
		public float adjustHeight;
		PickController pc;

		bool asdd;
		void Start ()
		{
			pc = GetComponent<PickController> ();
			pc.OnMouseDown += HandleMouseDown;
			pc.OnGround += HandleOnGround;
			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnHitGround += HandleOnGroundHit;
		}

		void HandleMouseDown ()
		{
			PolygonCollider2D polyColl = GetComponent<PolygonCollider2D>();
			// Picking up raises the polygon collider by 1 unit for 0.2 s. setPolyNorm subtracts
			// the same amount, so both offsets must stay equal.
			polyColl.offset = polyColl.offset + new Vector2(0f, 1f);
			Invoke ("setPolyNorm", 0.2f);
			// The rotation is reset before RecalculateBounds so the bounds are computed for the
			// upright pose.
			transform.rotation = Quaternion.Euler (0f, 0f, 0f);
			pc.RecalculateBounds ();
		}

		void HandleOnGround(Collider2D coll)
		{
			transform.rotation = Quaternion.Euler (0f, 0f, angleOnGround);
			transform.localPosition -= new Vector3 (0f, adjustHeight, 0f);

			CheckIfOutOfScene ();
		}

		void HandleOnGroundHit(Collision2D coll)
		{
			transform.rotation = Quaternion.Euler (0f, 0f, angleOnGround);
			transform.localPosition -= new Vector3 (0f, adjustHeight, 0f);

			CheckIfOutOfScene ();
		}

		void HandleWasAccepted (Container con)
		{
			if (con.tagName == TagName.CharHandL)
			{
				transform.rotation = Quaternion.Euler (0f, 0f, - angleInHand);				
			}
			else
			if (con.tagName == TagName.CharHandR)
			{				
				transform.rotation = Quaternion.Euler (0f, 0f, angleInHand);
			}
		}

		void CheckIfOutOfScene ()
		{
			foreach (Scene sc in ScreenManager.Instance.Scenes)
			{
				if (sc.currentScene == ScreenManager.Instance.SelectedScene)
				{
					// Within 1.045 of the right edge, the item moves left by |right − x + 0.1|.
					// For example, right at 10 and x at 9.5 gives a 0.6 shift, ending at x 8.9.
					if (sc.Right.position.x - transform.position.x <= 1.045f)
					{
						transform.position -= new Vector3 (Mathf.Abs (sc.Right.position.x - transform.position.x + 0.1f), 0f, 0f);
						break;
					}
				}
			}
			pc.SetSpritesSortingOrders ();
		}
		void setPolyNorm()
		{
			PolygonCollider2D polyColl = GetComponent<PolygonCollider2D>();
			polyColl.offset = polyColl.offset - new Vector2(0f, 1f);
		}
	}

}
