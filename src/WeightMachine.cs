/*
 * Animates a scale's arrow when a character lands on this Container. The arrow turns from 0 to a
 * random negative angle over 1 s. Removing the character, or clicking it, cancels the animation
 * and sets the arrow back to 0.
 */
using UnityEngine;
using System.Collections;


namespace Zalmera
{
	public class WeightMachine : MonoBehaviour
	{
		public Transform machineArrow;

		float randomAngle;

		Container cont;

		PickController character;
		void Start ()
		{

			cont = GetComponent<Container> ();
			cont.OnReceivedObject += HandleReceivedObject;
			cont.OnRemovedObject += HandleRemovedObject;
		}

		void HandleReceivedObject (PickController pc)
		{
			// Picks a float between 13.3 and 217 and negates it, so the arrow turns to a negative
			// z angle.
			randomAngle = Random.Range (13.30f, 217f);
			StartCoroutine (ArrowAnimation (-randomAngle));
			character = pc;
			// The character's click handler is kept until removal or the first click, which then
			// unsubscribes it.
			character.OnMouseDown += CharMouseDown;
		}

		void HandleRemovedObject (PickController pc)
		{
			character.OnMouseDown -= CharMouseDown;
			StopAllCoroutines ();
			machineArrow.localEulerAngles = new Vector3 (0f, 0f, 0f);
		}

		IEnumerator ArrowAnimation (float gotToAngle)
		{
			Vector3 start = new Vector3 (0f, 0f, 0f);
			Vector3 endPos = new Vector3 (0f, 0f, gotToAngle);
			float endTime = Time.time + 1f;

			while (endTime > Time.time) 
			{
				// The interpolation factor is 1 minus the time left. With 0.25 s left and a target
				// of -100, the arrow is at -75.
				machineArrow.localEulerAngles = Vector3.Lerp (start, endPos, (1.0f - ((endTime - Time.time))));
				yield return null;
			}
		}

		void CharMouseDown ()
		{
			character.OnMouseDown -= CharMouseDown;
			StopAllCoroutines ();
			machineArrow.localEulerAngles = new Vector3 (0f, 0f, 0f);
		}
	}
}
