/*
 * Toggles a shower door open or shut on each click of this object's PickController. Opening plays
 * the first animation, sound and particles, and closing plays the second. Closing while the shower
 * socket holds something locks every child Container of that occupant's CharController that was
 * still accepting objects. It records those containers in trueDoNot and starts listening for a
 * click on the occupant. Reopening the door or clicking the occupant unlocks exactly those
 * containers and removes the click handler.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zalmera
{
	public class BathroomDoorToggle : MonoBehaviour
	{

		PickController pc;
		AudioController ac1;
		AudioController ac2;
		PickController currentChar;
		/// <summary>
		/// Holds only the containers this script switched to DoNotAcceptAnything. Containers that
		/// were already locked are never added here, so they stay locked when this list is
		/// restored.
		/// </summary>
		List<Container> trueDoNot = new List<Container>();
		public ParticleSystem particleEffect;
		public Animator Anim;

		public string AnimatinName1;
		public string AnimatinName2;

		public bool closed = true;

		public AudioClip sound1;
		public AudioClip sound2;

		public Container showerSocket;

		void Start ()
		{
			pc = GetComponent<PickController>();

			if (Anim == null)
				Anim = GetComponent<Animator> ();

			pc.OnMouseDown += HandleMouseDown;

			// Both audio controllers are created only when both clips are assigned. Otherwise ac1
			// and ac2 stay null and every Play call is skipped.
			if(sound1 && sound2)
			{
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform, true);
				ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1f, false, transform, true);
			}
		}

		public void HandleMouseDown ()
		{
			if (closed)
			{
				closed = false;
				if(particleEffect != null)
				{
					particleEffect.Play ();
				}
				Anim.Play (AnimatinName1);
				if (ac1 != null) ac1.Play ();

				// Reopening releases the occupant's containers and its click subscription before
				// forgetting it.
				if (!showerSocket.IsEmpty)
				{
					foreach(Container c in trueDoNot)
					{
						c.DoNotAcceptAnything = false;
					}
					trueDoNot.Clear();
					if (currentChar != null) currentChar.OnMouseDown -= HandleCharMouseDown;
					currentChar = null;
				}

			} 
			else 
			{
				if(particleEffect != null)
				{
					particleEffect.Stop ();
				}
				closed = true;
				Anim.Play (AnimatinName2);
				if (ac2 != null) ac2.Play ();

				if (!showerSocket.IsEmpty)
				{
					// The occupant is remembered so the click handler can be removed later,
					// whichever way the lock is released.
					currentChar = showerSocket.GetComponentInChildren<PickController>();
					foreach(Container c in showerSocket.GetComponentInChildren<CharController>().GetComponentsInChildren<Container>())
					{
						if(c.DoNotAcceptAnything == false)
						{
							trueDoNot.Add (c);
							c.DoNotAcceptAnything = true;
						}
					}
					currentChar.OnMouseDown += HandleCharMouseDown;
				}
			}
		}

		/// <summary>
		/// Clicking the occupant while the door is shut unlocks its containers the same way
		/// reopening does. It also unsubscribes, so the handler fires at most once per closing.
		/// </summary>
		void HandleCharMouseDown()
		{
			foreach(Container c in trueDoNot)
			{
				c.DoNotAcceptAnything = false;
			}
			trueDoNot.Clear();
			currentChar.OnMouseDown -= HandleCharMouseDown;
			currentChar = null;
		}
	}
}
