/*
 * Brews coffee into the pot in the sibling container. A click when the container holds a pot below
 * level 3 plays sound and particles, swaps to the powered sprite, disables both colliders and
 * tells the pot to start filling. After 3 seconds the sprite, the maker's collider and the sound
 * are restored, and the pot re-enables its own collider once full. Removing an object from the
 * container stops the particles and the sound.
 */
using UnityEngine;

namespace Zalmera{
	public class CoffeeMaker : MonoBehaviour {
		public ParticleSystem ps;
		public Sprite coffeeMachineOn;
		public AudioClip sound1;

		PickController pc;
		Container con;
		Sprite original;
		AudioController ac1;
		void Start () {
			pc = GetComponent<PickController> ();
			// The container is looked up under the parent, so the maker and the container must
			// share that parent.
			con = transform.parent.GetComponentInChildren<Container> ();
			original = GetComponentInChildren<SpriteRenderer> ().sprite;
			con.OnRemovedObject += HandleRemovedObject;
			pc.OnMouseDown += HandleMouseDown;
			if(sound1){
				ac1 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, sound1?sound1.name:"no sound", 1, true,transform,true);
			}
		}

		void HandleMouseDown(){
			if (!con.IsEmpty && con.GetComponentInChildren<CoffeeGlass>().liquidState < 3) {
				if (ac1 != null) ac1.Play();
				GetComponent<BoxCollider2D> ().enabled = false;
				con.GetComponentInChildren<PickController> ().GetComponent<BoxCollider2D> ().enabled = false;
				ps.Play ();
				GetComponentInChildren<SpriteRenderer> ().sprite = coffeeMachineOn;
				con.GetComponentInChildren<CoffeeGlass> ().StartFilling ();
				// The sprite reverts after a fixed 3 s, while the pot's fill from level 0 takes
				// about 3 s at one step per second.
				Invoke ("ChangeBackPowerSprite" , 3);
			}
		}

		void HandleRemovedObject(PickController pc){
			ps.Pause ();
			ps.Clear ();
			if (ac1 != null) ac1.Stop ();
		}

		void ChangeBackPowerSprite(){
			GetComponentInChildren<SpriteRenderer> ().sprite = original;
			GetComponent<BoxCollider2D> ().enabled = true;
			if (ac1 != null) ac1.Stop ();
		}
	}
}
