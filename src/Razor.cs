/*
 * While a razor is dragged, it looks for a face Container under its position. When it finds one,
 * it shows the nearHead sprite, turns toward the face and plays a looping sound. With no face
 * found, it restores the sprite, the scale and the silence. A face counts only if it accepts
 * objects and its character's glasses container is empty. Releasing the razor always resets the
 * sprite and stops the sound.
 */
using UnityEngine;

namespace Zalmera
{
	public class Razor : MonoBehaviour
	{
		public Sprite nearHead;

		public LayerMask rayCastFilter;

		public AudioClip loop;
		PickController pc;

		/// <summary>
		/// Holds the sprite shown at Start, restored whenever the razor leaves a face or is
		/// released.
		/// </summary>
		Sprite normal;

		Container currFace;

		AudioController ac;
		void Start ()
		{
			pc = GetComponent<PickController>();

			normal = pc.MainSprite.sprite;

			pc.OnMouseUp += HandleMouseUp;

			pc.OnMouseDrag += HandleDrag;

			if(loop != null)
			{
				ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, loop ? loop.name : "no sound", 1f, true, transform, true);
			}
			else
			{
				ac = null;
			}

		}

		void HandleDrag()
		{
			// A zero-length RaycastAll returns the colliders at the razor's position that pass
			// rayCastFilter.
			RaycastHit2D[] rch2 = Physics2D.RaycastAll (transform.position, Vector2.down, 0f, rayCastFilter);
			currFace = null;
			
			// The first qualifying hit wins. Face containers are expected to sit under a
			// CharController, since its Glasess field is read directly.
			foreach (RaycastHit2D hit in rch2)
			{
				if (hit.transform != null && hit.transform.GetComponent<Container> () != null 
				    && hit.transform.GetComponent<Container> ().tagName == TagName.Face
				    && !hit.transform.GetComponent<Container>().DoNotAcceptAnything
				    && hit.transform.GetComponentInParent<CharController>().Glasess.container.IsEmpty)
				{
					currFace = hit.transform.GetComponent<Container>();

					break;
				}
			}

			if (currFace != null) 
			{
				// The loop is started only when it is not already playing, so dragging across a
				// face does not restart it every frame.
				if (ac != null && !ac.IsPlaying)
				{
					ac.Play();
				}
				
				pc.MainSprite.sprite = nearHead;
				// A face to the right keeps scale 1. Otherwise the x scale of -1 mirrors the razor
				// to point left.
				if (currFace.transform.position.x > transform.position.x) 
				{
					transform.localScale = Vector3.one;
				} 
				else 
				{
					transform.localScale = new Vector3 (-1f, 1f, 1f);
				}

			}
			else if (currFace == null)
			{
				if (ac != null && ac.IsPlaying)
				{
					ac.Stop();
				}

				transform.localScale = Vector3.one;
				pc.MainSprite.sprite = normal;
			}
		}

		/// <summary>
		/// Applies the same sprite and mirroring rule as HandleDrag to a given Container. It does
		/// not check the glasses or touch the sound.
		/// </summary>
		void HandleDragCollHit(Container con)
		{
			if (con.tagName == TagName.Face && !con.DoNotAcceptAnything) 
			{
				pc.MainSprite.sprite = nearHead;
				if (con.transform.position.x > transform.position.x) 
				{
					transform.localScale = Vector3.one;
				} 
				else 
				{
					transform.localScale = new Vector3 (-1f, 1f, 1f);
				}
			}
			
		}

		void HandleDragNoCollHit()
		{
			transform.localScale = Vector3.one;
			pc.MainSprite.sprite = normal;
		}

		void HandleMouseUp()
		{
			transform.localScale = Vector3.one;
			pc.MainSprite.sprite = normal;

			if (ac != null && ac.IsPlaying)
			{
				ac.Stop();
			}
		}
	}
}
