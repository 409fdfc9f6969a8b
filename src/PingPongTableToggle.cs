/*
 * Folds or unfolds one table half on click; the two halves together decide whether PingPongPlay
 * runs a rally between players or lets one player bounce the ball off a folded half. Each click
 * stops play, plays the matching animation and asks PingPongPlay to check again 0.5 s later.
 */
using UnityEngine;

namespace Zalmera
{
	public class PingPongTableToggle : MonoBehaviour
	{
		public Animator Anim;
		public string AnimatinName1;
		public string AnimatinName2;
		public PingPongPlay ppplay;
		public PingPongTableToggle otherSide;
		public SpriteRenderer net;

		public AudioClip noLoop;

		PickController pc;
		AudioController ac;

		public bool closed = true;

		void Start()
		{
			pc = GetComponent<PickController>();
			if (Anim == null)
			{
				Anim = GetComponent<Animator>();
			}
			pc.OnMouseDown += HandleMouseDown;

			if (noLoop != null)
			{
				ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, noLoop ? noLoop.name : "no sound", 1f, false, transform, true);
			}
            else
            {
				ac = null;
            }
		}

		/// <summary>
		/// Pending checks on both halves are cancelled so only the last click's check runs. The net
		/// hides once both halves are open and reappears as soon as either closes.
		/// </summary>
		void HandleMouseDown()
		{
			if (closed)
			{
				otherSide.CancelInvoke();
				CancelInvoke();
                if (ac)
                {
					ac.Play();
                }
				ppplay.StopPlaying();
				closed = false;
				Anim.Play(AnimatinName1);
				Invoke("CheckPlayable", 0.5f);
				if (!otherSide.closed)
				{
					net.enabled = false;
				}
			}
			else
			{
				otherSide.CancelInvoke();
				CancelInvoke();
				if (ac)
				{
					ac.Play();
				}
				ppplay.StopPlaying();
				closed = true;
				Anim.Play(AnimatinName2);
				Invoke("CheckPlayable", 0.5f);
				net.enabled = true;
			}
		}

		void CheckPlayable()
		{
			ppplay.CheckIfCanPlay();
		}
	}
}
