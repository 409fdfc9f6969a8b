/*
 * Runs a treadmill that holds one character in a child Container. Clicking the treadmill toggles
 * the running animation, the button light, the particles and a looping sound, but only while a
 * character is on it. A character carrying a Bandage, ProtectiveSuit or LegCast anywhere below it
 * is discarded instead of accepted. While a character is on, its feet container stops accepting
 * objects. Removing the character or clicking it stops the machine, restores the feet container
 * and removes the click handler.
 */
using UnityEngine;

namespace Zalmera
{
	public class ThreadMill : MonoBehaviour
	{

		public Animator Anim;

		public string AnimatinName1;

		public string AnimatinName2;

		public SpriteRenderer onButton;

		public ParticleSystem ps;

		public AudioClip sound1;

		AudioController ac1;



		PickController pc;

		Container cont;

		/// <summary>
		/// isOn tracks whether the machine runs, and charIn whether a character is currently held.
		/// Clicks do nothing while charIn is false.
		/// </summary>
		bool isOn;

		bool charIn;

		PickController currentChar;

		void Start ()
		{
			pc = GetComponent<PickController>();

			cont = GetComponentInChildren<Container>();

			if (Anim == null)
				Anim = GetComponent<Animator> ();

			pc.OnMouseDown += HandleMouseDown;
			cont.OnReceivedObject += HandleReceivedObject;
			cont.OnRemovedObject += HandleRemovedObject;

			if(sound1)
			{
				// The loop starts immediately but muted, so switching on and off only changes
				// Mute.
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, true, transform, true);
				ac1.Play();
				ac1.Mute = true;
			}
		}

		void HandleMouseDown()
		{
			if (charIn)
			{
				if (!isOn)
				{
					isOn = true;
					Anim.Play (AnimatinName1);
					onButton.enabled = true;
					ps.Play();
					if (ac1 != null) ac1.Mute = false;
				}
				else
				{
					isOn = false;
					Anim.Play (AnimatinName2);
					onButton.enabled = false;
					ps.Stop();
					if (ac1 != null) ac1.Mute = true;
				}
			}


		}

		void HandleReceivedObject(PickController pc)
		{
			if (pc.GetComponentInChildren<Bandage> () != null || pc.GetComponentInChildren<ProtectiveSuit> () != null
			    || pc.GetComponentInChildren<LegCast> () != null) 
			{
				cont.Discard (pc);
				return;
			}
			charIn = true;
			currentChar = pc;
			currentChar.OnMouseDown += HandleCharMouseDown;

			// Locking the feet container keeps footwear from being put on while the character is
			// on the treadmill.
			pc.GetComponentInParent<CharController>().Feet.container.DoNotAcceptAnything = true;
		}

		void HandleRemovedObject(PickController pc)
		{
			charIn = false;
			isOn = false;

			ps.Stop();

			Anim.Play (AnimatinName2);
			onButton.enabled = false;

			if (ac1 != null) ac1.Mute = true;

			pc.GetComponentInParent<CharController>().Feet.container.DoNotAcceptAnything = false;
			pc.OnMouseDown -= HandleCharMouseDown;
			currentChar = null;
		}

		/// <summary>
		/// Clicking the character is treated as taking it off. It does the same full reset as
		/// HandleRemovedObject, using the remembered currentChar.
		/// </summary>
		void HandleCharMouseDown()
		{
			charIn = false;
			isOn = false;

			ps.Stop();

			Anim.Play (AnimatinName2);
			onButton.enabled = false;

			if (ac1 != null) ac1.Mute = true;

			currentChar.GetComponent<CharController>().Feet.container.DoNotAcceptAnything = false;
			currentChar.OnMouseDown -= HandleCharMouseDown;
			currentChar = null;
		}
	}

}
