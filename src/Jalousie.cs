/*
 * Opens and closes a blind and lets the user raise or lower its slats by dragging. The first
 * release while closed hides the closed sprite and shows the open object. While open, vertical
 * drags that start between Y 7.7 and 13 move every slat sprite and the lace together, each within
 * fixed local limits. A later release closes the blind only once the first slat has been lowered
 * below -0.245. Sounds are created only when both clips are set.
 */
using UnityEngine;

namespace Zalmera { 
	public class Jalousie : MonoBehaviour {
		public SpriteRenderer jalousieClosedSprite;
		public GameObject jalousieOpen;
		public GameObject sprites;
		public Transform jalousieLace;
		public AudioClip sound1;
		public AudioClip sound2;

		private PickController pc;
		private Sprite defaultSprite;
		private bool isOpen;
		private float tapMousePositionY, lastMousePositionY;
		private float distance, percentage;
		private float amountAdjust, amountAdjustZ;
		/// <summary>
		/// The press point must lie strictly between bottomLimitY and topLimitY, or drags move
		/// nothing.
		/// </summary>
		private float topLimitY = 13.0f;
		private float bottomLimitY = 7.7f;
		private AudioController ac1, ac2;

		void Start() {
			pc = GetComponent<PickController>();
			pc.OnMouseDown += HandleMouseDown;
			pc.OnMouseUp += HandleMouseUp;
			pc.OnMouseDrag += HandleMouseDrag;
			// With either clip missing, ac1 and ac2 stay null, and the null checks in
			// HandleMouseUp skip playback.
			if(sound1 && sound2){
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform);
				ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1f, false, transform);
			}
		}

		void HandleMouseDown(){
			tapMousePositionY = InputManager.Instance.GetMousePosition.y;
			// lastMousePositionY is the reference for each drag step and moves only when a step is
			// applied.
			lastMousePositionY = tapMousePositionY;
		}

		void HandleMouseUp(){
			if(!isOpen){
				jalousieClosedSprite.enabled = false;
				jalousieOpen.SetActive(true);
				if (ac1 != null) ac1.Play ();
				isOpen = !isOpen;
			}else if(isOpen){
				// Closing needs the slats near their lower limit of -0.250, so a release while
				// they are raised leaves the blind open.
				if(sprites.transform.GetChild (0).localPosition.y < -0.245f){
					jalousieOpen.SetActive(false);
					jalousieClosedSprite.enabled = true;
					if (ac2 != null) ac2.Play ();
					isOpen = !isOpen;
				}
			}
		}

		void HandleMouseDrag(){
			float vertical = InputManager.Instance.GetMousePosition.y;
			if(isOpen && (tapMousePositionY > bottomLimitY && tapMousePositionY < topLimitY)){
				if(vertical > lastMousePositionY){
					distance = vertical - lastMousePositionY;
					// Drag distance is scaled so 4 units equal 100 percent; a 1-unit drag gives
					// 25, a slat step of 0.0475, a lace Y step of 0.95 and a lace Z step of
					// 0.2525.
					percentage = (100.0f * distance) / 4.0f;
					amountAdjust = percentage * 0.19f / 100;
					if (vertical != lastMousePositionY){
						// If the first slat is already at its upper limit, lastMousePositionY is
						// not updated, so the distance keeps growing from the old point.
						if(sprites.transform.GetChild (0).localPosition.y < -0.066f){
							lastMousePositionY = vertical;
							foreach (SpriteRenderer sr in sprites.GetComponentsInChildren<SpriteRenderer>()){
								// Each slat is checked on its own, so slats near -0.066 stop while
								// lower ones keep moving.
								if(sr.transform.localPosition.y + amountAdjust < -0.066f){
									sr.transform.localPosition = new Vector3(sr.transform.localPosition.x, sr.transform.localPosition.y + amountAdjust, sr.transform.localPosition.z);
								}
							}
							amountAdjust = percentage * 3.8f / 100;
							amountAdjustZ = percentage * 1.01f / 100;
							// The lace moves only if both its new Y stays under 6.77 and its new Z
							// under 1.02; otherwise it stays put for this step.
							if(jalousieLace.localPosition.y + amountAdjust < 6.77f){
								if(jalousieLace.localPosition.z + amountAdjustZ < 1.02f){
									jalousieLace.localPosition = new Vector3(jalousieLace.localPosition.x, jalousieLace.localPosition.y + amountAdjust, jalousieLace.localPosition.z + amountAdjustZ);
								}
							}
						}
					}
				}
				// Downward drags mirror the upward case, with a slat floor of -0.250 and lace
				// floors of 2.97 in Y and 0.01 in Z.
				if(vertical < lastMousePositionY){
					distance = lastMousePositionY - vertical;
					percentage = (100.0f * distance) / 4.0f;
					amountAdjust = percentage * 0.19f / 100;
					if (vertical != lastMousePositionY){
						if(sprites.transform.GetChild (0).localPosition.y > -0.250f){
							lastMousePositionY = vertical;
							foreach (SpriteRenderer sr in sprites.GetComponentsInChildren<SpriteRenderer>()){
								if(sr.transform.localPosition.y - amountAdjust > -0.250f){
									sr.transform.localPosition = new Vector3(sr.transform.localPosition.x, sr.transform.localPosition.y - amountAdjust, sr.transform.localPosition.z);
								}
							}
							amountAdjust = percentage * 3.8f / 100;
							amountAdjustZ = percentage * 1.01f / 100;
							if(jalousieLace.localPosition.y - amountAdjust > 2.97f){
								if(jalousieLace.localPosition.z - amountAdjustZ > 0.01f){
									jalousieLace.localPosition = new Vector3(jalousieLace.localPosition.x, jalousieLace.localPosition.y - amountAdjust, jalousieLace.localPosition.z - amountAdjustZ);
								}
							}
						}
					}
				}
			}
		}
	}
}
