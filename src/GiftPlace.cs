/*
 * Registers with GameManager and stays hidden until Bring is called. Bring activates the place,
 * hides its currently enabled child sprites and jumps the main camera to the x matching ob's
 * GiftItem slot. It optionally waits 0.7 s for particles, then slides obj onto the place over
 * about one second. On arrival the bubble doors close, obj is destroyed and, if o is ob, the
 * hidden sprites reappear.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Zalmera {
	public class GiftPlace : MonoBehaviour {
		public GameObject ob;
		
		List<SpriteRenderer> activeSprites;
		
		// Use this for initialization
		private void Start() {
			GameManager.Instance.Places.Add(this);

			gameObject.SetActive(false);
			activeSprites = new List<SpriteRenderer>();
		}

		private IEnumerator BringAnim(GameObject obj, GameObject o, bool wait = false) {
			Vector3 cameraStartPosition = Camera.main.transform.position;
			Vector3 endPosition = Vector3.zero;

			// The slot comes from ob, this place's own gift, not from obj.
			endPosition = new Vector3(GetMaxPosition(ob.GetComponent<GiftItem>().position), Camera.main.transform.position.y, Camera.main.transform.position.z);
			

			Camera.main.transform.position = endPosition;
			
			Vector3 start = obj.transform.position;

			if (wait) {
				yield return new WaitForSeconds(0.7f);
				
				BubbleManager.Instance.PlayParticles(transform);
			}
			
			StartCoroutine(GoToPostion(obj.transform, start, transform.position, true, obj, o));

			yield return null;
		}

		public void Bring(GameObject obj, GameObject o, bool wait = false) {
			gameObject.SetActive(true);

			SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();

			foreach (SpriteRenderer sprite in sprites) {
				// Only sprites enabled now are recorded, so ones already disabled stay off after
				// Unlocked.
				if (sprite.enabled) {
					activeSprites.Add(sprite);
					sprite.enabled = false;
				}
			}
			
			StartCoroutine(BringAnim(obj, o, wait));
		}

		private IEnumerator GoToPostion(Transform what, Vector3 start, Vector3 to, bool destroy = false, GameObject obj = null, GameObject o = null) {
			{
				float i = 0.0f;
				while (i < 1.0f) {
					i += Time.deltaTime;
					// t grows by frame time without a cap; Vector3.Lerp clamps it, so the last
					// frame lands on to.
					what.position = Vector3.Lerp(start, to, i);
					
					yield return null;
				}
			}
			
			BubbleManager.Instance.CloseDoors();
			
			if (destroy) {
				Unlocked(o);
				Destroy(obj);
			}
		}

		public void Unlocked(GameObject obj) {
			if (this.ob == obj) {
				transform.localScale = Vector3.one;
				
				foreach (var sprite in activeSprites) {
					sprite.enabled = true;
				}
				
				gameObject.SetActive(true);
			}
		}

		private float GetMaxPosition(GiftItem.GiftPosition position) {
			float left = 0.0f;
			float right = 0.0f;

			foreach (Scene s in ScreenManager.Instance.Scenes) {
				if (ScreenManager.Instance.SelectedScene == s.currentScene) {
					left = s.Left.transform.position.x;
					right = s.Right.transform.position.x;
				}
			}
			
			// With left 0, right 20 and camSize.x 10, Left gives 5.1, Center 10 and Right 14.9; if
			// no scene matches, both bounds stay 0.
			switch (position) {
				case GiftItem.GiftPosition.Left:
					return left + 0.1f + ScreenManager.Instance.camSize.x / 2;
				case GiftItem.GiftPosition.Center:
					return right - ScreenManager.Instance.camSize.x;
				case GiftItem.GiftPosition.Right:
					return right - 0.1f - ScreenManager.Instance.camSize.x / 2;
				default:
					return 0.0f;
			}
		}
		
		public Action done;
	}
}
