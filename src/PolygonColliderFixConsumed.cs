/*
 * Adjusts a food item's colliders and resting height as it is eaten. Each consumption step from
 * FoodElement may shift the polygon collider offset, resize the box collider and recalculate pick
 * bounds. On acceptance, a fridge shelf or cabinet applies yPosAdjust when the state is at or
 * below onStancePolyChange, and a plate applies yPushPlate.
 */
using UnityEngine;

namespace Zalmera { 
	public class PolygonColliderFixConsumed : MonoBehaviour {
		public int onStancePolyChange;
		public float polyYOffset;
		public Vector2 boxCollSize;
		public float yPosAdjust;
		public float yPushPlate;
		public bool isTomato;

		PickController pc;
		FoodElement fe;

		void Start (){
			pc = GetComponent<PickController> ();
			fe = GetComponent<FoodElement> ();
			pc.OnWasAccepted += HandleWasAccepted;
			fe.OnConsumed += HandleOnConsumed;
		}

		void HandleWasAccepted(Container con){
			if(con.tagName == TagName.FridgeShelf || con.tagName == TagName.Cabinet){
				if(fe.currentState <= onStancePolyChange){
					transform.localPosition = new Vector3(transform.localPosition.x, yPosAdjust, transform.localPosition.z);
				}
			}
			if (con.tagName == TagName.Plate) {
				transform.localPosition = new Vector3(transform.localPosition.x, yPushPlate, transform.localPosition.z);
			}
		}

		void HandleOnConsumed(){
			// Tomatoes use fixed offsets for states 2, 1 and 0 and overwrite yPosAdjust, so later
			// shelf placement uses the new height; for example, state 1 gives offset Y -0.21 and
			// height 0.19.
			if(isTomato){
				if(fe.currentState == 2){
					GetComponent<PolygonCollider2D>().offset = new Vector2(GetComponent<PolygonCollider2D>().offset.x, -0.31f);
					yPosAdjust = 0.28f;
				}
				if(fe.currentState == 1){
					GetComponent<PolygonCollider2D>().offset = new Vector2(GetComponent<PolygonCollider2D>().offset.x, -0.21f);
					yPosAdjust = 0.19f;
				}
				if(fe.currentState == 0){
					GetComponent<PolygonCollider2D>().offset = new Vector2(GetComponent<PolygonCollider2D>().offset.x, -0.17f);
					// Only state 0 resizes the tomato's box collider.
					GetComponent<BoxCollider2D>().size = boxCollSize;
					yPosAdjust = 0.12f;
				}
				pc.RecalculateBounds();
			} else if(fe.currentState == onStancePolyChange){
				GetComponent<PolygonCollider2D>().offset = new Vector2(GetComponent<PolygonCollider2D>().offset.x, polyYOffset);
				GetComponent<BoxCollider2D>().size = boxCollSize;
				pc.RecalculateBounds();
			}
		}
	}
}
