/*
 * Blinks a character's eyes: on the eyes' SpriteRenderer, a child of the character. While blinking
 * is on, every few seconds (random between minInterval and maxInterval) the eyes show ClosedEyes
 * for closedTime and then the open eyes again. Disable stops blinking and Enable starts it with the
 * eyes open. The character's stance (CharController.OnChangeState, also called by
 * HandleSleepingCharacter) closes the eyes while SLEEPING and opens them again on any other stance.
 */
using UnityEngine;
using System.Collections;

namespace Zalmera
{
	public class EyeBlinking : MonoBehaviour
	{
		public Sprite ClosedEyes;

		public float minInterval = 2f;
		public float maxInterval = 5f;
		public float closedTime = 0.15f;

		SpriteRenderer sr;
		CharController character;
		/// <summary>
		/// The open eyes shown before the last close; an emotion may have changed them.
		/// </summary>
		Sprite openEyes;
		bool blinkingOn = true;
		bool sleeping;
		bool blinkClosed;
		Coroutine blinkRoutine;

		void Awake ()
		{
			sr = GetComponent<SpriteRenderer> ();
			if (sr != null && sr.sprite != ClosedEyes)
				openEyes = sr.sprite;
		}

		void Start ()
		{
			character = GetComponentInParent<CharController> ();
			if (character != null) {
				character.OnChangeState += HandleOnStateChange;
				HandleOnStateChange (character.CurrentStance);
			}
		}

		void OnDestroy ()
		{
			if (character != null)
				character.OnChangeState -= HandleOnStateChange;
		}

		void OnEnable ()
		{
			StartBlinking ();
		}

		void OnDisable ()
		{
			StopBlinking ();
		}

		public void Enable ()
		{
			blinkingOn = true;
			OpenEyes ();
			StartBlinking ();
		}

		public void Disable ()
		{
			blinkingOn = false;
			StopBlinking ();
		}

		public void HandleOnStateChange (CharController.StanceTypes stance)
		{
			if (stance == CharController.StanceTypes.SLEEPING) {
				sleeping = true;
				StopBlinking ();
				CloseEyes ();
			} else {
				bool wasSleeping = sleeping;
				sleeping = false;
				if (wasSleeping)
					OpenEyes ();
				StartBlinking ();
			}
		}

		void StartBlinking ()
		{
			// A sleeper woken by the alarm blinks too: Enable turns blinking on whatever the stance.
			if (!blinkingOn || blinkRoutine != null || !gameObject.activeInHierarchy)
				return;
			if (sleeping && EyesClosed ())
				return;
			blinkRoutine = StartCoroutine (Blink ());
		}

		bool EyesClosed ()
		{
			return sr == null || sr.sprite == ClosedEyes;
		}

		void StopBlinking ()
		{
			if (blinkRoutine != null) {
				StopCoroutine (blinkRoutine);
				blinkRoutine = null;
			}
			if (blinkClosed) {
				blinkClosed = false;
				OpenEyes ();
			}
		}

		void CloseEyes ()
		{
			if (sr == null)
				return;
			if (sr.sprite != ClosedEyes && sr.sprite != null)
				openEyes = sr.sprite;
			if (ClosedEyes != null)
				sr.sprite = ClosedEyes;
		}

		void OpenEyes ()
		{
			if (sr == null || sr.sprite != ClosedEyes)
				return;
			Sprite open = openEyes;
			if (open == null) {
				Emotion emotion = GetComponentInParent<Emotion> ();
				if (emotion != null)
					open = emotion.NormalEyes;
			}
			if (open != null)
				sr.sprite = open;
		}

		IEnumerator Blink ()
		{
			while (true) {
				yield return new WaitForSeconds (Random.Range (minInterval, maxInterval));
				if (sr == null || ClosedEyes == null || sr.sprite == ClosedEyes)
					continue;
				CloseEyes ();
				blinkClosed = true;
				yield return new WaitForSeconds (closedTime);
				blinkClosed = false;
				OpenEyes ();
			}
		}
	}
}
