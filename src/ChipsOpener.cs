/*
 * Opens a chips bag on the first click: it swaps to the opened sprite, plays the sound and
 * activates the child spawner, which is found even while inactive.
 */
using UnityEngine;

namespace Zalmera{
	public class ChipsOpener : MonoBehaviour {
		public Sprite openedSprite;
		public Sprite trashSprite;
		public AudioClip sound1;

		PickController pc;
		SpriteRenderer sr;
		ObjectSpawner oj;
		bool isOpen;
		AudioController ac1;
		void Start () {
			pc = GetComponent<PickController> ();
			sr = GetComponentInChildren<SpriteRenderer> ();
			// The true argument lets this find the spawner while its object is still inactive.
			oj = GetComponentInChildren<ObjectSpawner> (true);
			oj.OnObjSpawn += HandleObjectSpawn;
			pc.OnMouseDown += HandleMouseDown;
			if(sound1){
				ac1 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, sound1?sound1.name:"no sound", 1, false,transform,true);
			}
		}

		void HandleMouseDown(){
			if (!isOpen) {
				if (ac1 != null) ac1.Play ();
				sr.sprite = openedSprite;
				isOpen = true;
				oj.gameObject.SetActive (true);
			}
		}

		void HandleObjectSpawn(GameObject go){
			// After each spawn, once the spawner's remaining count drops to zero or below, the bag
			// shows the trash sprite.
			if (oj.nrOfSpawns <= 0) {
				sr.sprite = trashSprite;
			}
		}
	}
}
