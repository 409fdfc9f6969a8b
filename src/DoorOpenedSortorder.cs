/*
 * Each click on the PickController toggles a door between opened and closed. Each switch plays the
 * matching animation and sound, and sets Sprite1 and any object in iceWaterContainer to the
 * sorting order for that state.
 */
using UnityEngine;

namespace Zalmera
{
	public class DoorOpenedSortorder : MonoBehaviour
	{

		public Animator Anim;
		PickController pc;
		public string AnimatinName1, AnimatinName2;

		public SpriteRenderer Sprite1;
		public int orderOpened, orderClosed;

		public Container iceWaterContainer;

		public bool closed = true;

		public AudioClip sound1, sound2;
		AudioController ac1, ac2;
	
		void Start ()
		{
			pc = GetComponent<PickController> ();

			if (Anim == null) {
				Anim = GetComponent<Animator> ();
			}

			pc.OnMouseDown += HandleMouseDown;

			// Both clips must be assigned before either AudioController is created. Otherwise ac1
			// and ac2 stay null, and the null checks below skip playback.
			if (sound1 && sound2) {
				ac1 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, (sound1) ? sound1.name : "no sound", 1.0f, false, transform, true);
				ac2 = SoundManager.Instance.Init (SoundManager.SoundType.Effect, (sound2) ? sound2.name : "no sound", 1.0f, false, transform, true);
			}

		}

		void HandleMouseDown ()
		{
			if (closed) {
				closed = false;
				Anim.Play (AnimatinName1);

				if (ac1 != null) ac1.Play ();

				// The contained object is drawn one order above the door. For example, orderOpened
				// 3 puts it at 4, so it shows in front.
				if (!iceWaterContainer.IsEmpty)
					iceWaterContainer.GetComponentInChildren<PickController> ().SetSortingOrderTo (orderOpened + 1, "S_PICK");

				if (Sprite1 != null)
					Sprite1.sortingOrder = orderOpened;
			} else {
				closed = true;
				Anim.Play (AnimatinName2);

				if (ac2 != null) ac2.Play ();

				if (!iceWaterContainer.IsEmpty)
					iceWaterContainer.GetComponentInChildren<PickController> ().SetSortingOrderTo (orderClosed + 1, "S_PICK");

				if (Sprite1 != null)
					Sprite1.sortingOrder = orderClosed;
			}
		}
	}
}
