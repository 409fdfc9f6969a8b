using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera {
	/// <summary>
	/// Hides the drink's second child sprite while it is dragged over a character mouth and shows
	/// it again when the drag hits no container. Dropped more than 3 units below its release height
	/// onto a ground collider, it switches the first child to the shattered sprite. It then
	/// disables movement and its collider and fades out before SelfDestroy.
	/// </summary>
	public class SoftDrinkCap : MonoBehaviour {
		public Sprite shattered;

		PickController pc;
		/// <summary>
		/// Y of the last release, used as the drop start and 0 until the first release.
		/// </summary>
		float height;

		void Start () {
			pc = GetComponent<PickController>();
			pc.OnMouseDragCollHit += HandleDragCollHit;
			pc.OnMouseDragNoCollHit += HandleDragNoCollHit;
			pc.OnMouseUp += HandleMouseUp;
			pc.OnHitGround += HandleGroundHit;
		}
	
		void HandleDragCollHit(Container cont){
			if(cont.tagName == TagName.CharMouth){
				transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
			}
		}
	
		void HandleDragNoCollHit(){
			transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
		}
	
		void HandleMouseUp(){
			height = transform.position.y;
		}
	
		void HandleGroundHit(Collision2D col) {
			// The same rule as for plates: the drop must exceed 3 units, and the
			// NonGroundColliders layer is ignored.
			if(((height - transform.position.y) > 3) && col.gameObject.layer != LayerMask.NameToLayer("NonGroundColliders")){
				transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
				transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = shattered;
				// The shattered sprite is placed at a fixed local Y of -0.36.
				transform.GetChild(0).transform.localPosition = new Vector3(0,-0.36f,0);
				pc.disableMove = true;
				pc.GetComponent<BoxCollider2D>().enabled = false;
				StartCoroutine(FadeOut());
			}
		}
			
		IEnumerator FadeOut() {
			yield return new WaitForSeconds(2.0f);
			float endtime = Time.time + 2.0f;
			while (Time.time <= endtime) {
				foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>()) {
					// Only child 0 is faded, once for each child renderer in each frame; alpha
					// goes from 1 to 0 over 2 s after a 2 s wait.
					transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, (endtime - Time.time) / 2.0f);
				}
				yield return null;
			}
			pc.SelfDestroy();
		}
	}
}
