/*
 * Reacts to a click on a punch bag. It pushes the bag's Rigidbody2D away from the clicked side,
 * places a dent sprite near the click and plays a hit sound. The dent then fades out.
 */
using UnityEngine;
using System.Collections;

namespace Zalmera
{
	public class PunchBag : MonoBehaviour
	{
		public SpriteRenderer bagDent;

		public AudioClip sound1;
		AudioController ac1;

		void Start()
		{
			if(sound1)
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform, true);
		}

		void OnMouseDown()
		{
			// Cancelling a running fade and restoring full alpha lets each new hit start its own
			// full fade.
			StopAllCoroutines ();
			bagDent.color = new Vector4 (bagDent.color.r, bagDent.color.g, bagDent.color.b, 1f);
			float y = InputManager.Instance.GetMousePosition.y - 6.7f;
			float x = InputManager.Instance.GetMousePosition.x - 210.5f;
			// A click left of the bag's centre pushes it right with a 10 impulse and mirrors the
			// dent. A click on or right of the centre pushes it left.
			if (InputManager.Instance.GetMousePosition.x < transform.position.x)
			{
				GetComponent<Rigidbody2D> ().AddForce (new Vector2 (10f, 0f), ForceMode2D.Impulse);
				bagDent.transform.localScale = new Vector3 (-1f, 1f, 1f);
			}
			else
			{
				GetComponent<Rigidbody2D> ().AddForce (new Vector2 (-10f, 0f), ForceMode2D.Impulse);
				bagDent.transform.localScale = new Vector3 (1f, 1f, 1f);
			}
				

			// The dent is clamped to y ≥ -2.39 and -1.05 ≤ x ≤ 0.51. For example, a computed x of
			// 0.8 becomes 0.51.
			if (y < -2.39f)
				y = -2.39f;
			if (x < -1.05f)
				x = -1.05f;
			else if (x > 0.51f)
				x = 0.51f;
			bagDent.transform.localPosition = new Vector3 (x, y, bagDent.transform.localPosition.z);
			if (ac1 != null) ac1.Play ();

			bagDent.enabled = true;
			StartCoroutine (Fade ());
		}

		/// <summary>
		/// Holds the dent at full opacity for 1 s, then lowers alpha linearly over 1 s. Half a
		/// second into the fade, alpha is 0.5. The renderer is hidden at the end.
		/// </summary>
		IEnumerator Fade()
		{
			yield return new WaitForSeconds (1f);
			float DestroyTime = Time.time + 1f;
			float alpha = 1f;
			while (Time.time < DestroyTime)
			{
				alpha = (DestroyTime - Time.time) / 1f;
				bagDent.color = new Vector4 (bagDent.color.r, bagDent.color.g, bagDent.color.b, alpha);
				yield return null;
			}
			bagDent.enabled = false;
		}
	}
}
