/*
 * Plays the door animation on click only while the linked container holds something. When no
 * Animator is assigned, it falls back to the one on the same object.
 */
using UnityEngine;
using Zalmera;

namespace Zalmera
{
	public class ToggleVendingMachineDoor : MonoBehaviour
	{
		public Animator Anim;
		public string AnimatinName1;
		public Container cont;

		private PickController pc;

		// Use this for initialization
		void Start()
		{
			pc = GetComponent<PickController>();
			if (Anim == null)
			{
				Anim = GetComponent<Animator>();
			}
			pc.OnMouseDown += HandleMouseDown;
		}

		void HandleMouseDown()
		{
			if (!cont.IsEmpty)
			{
				Anim.Play(AnimatinName1);
			}
		}
	}
}
