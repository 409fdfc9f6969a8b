/*
 * Shows faces on one character at a time. A caller picks the character with selectedCharacter,
 * PopulateEmotion takes that character's face sprites and renderers from its Emotion, and
 * ChangeFace(index) shows the eyes and mouth of that face index (LetGoToMission shows face 5 on the
 * character waiting for rescue).
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zalmera
{
	public class EmotionManager : MonoBehaviour
	{
		public static EmotionManager Instance;

		public CharController selectedCharacter;

		/// <summary>
		/// The selected character's faces, filled by PopulateEmotion.
		/// </summary>
		public List<Sprite> eyesFaces = new List<Sprite> ();
		public List<Sprite> mouthFaces = new List<Sprite> ();

		SpriteRenderer eyesRenderer;
		SpriteRenderer mouthRenderer;
		CharController populatedCharacter;

		void Awake ()
		{
			Instance = this;
		}

		public void PopulateEmotion ()
		{
			eyesFaces = new List<Sprite> ();
			mouthFaces = new List<Sprite> ();
			eyesRenderer = null;
			mouthRenderer = null;
			populatedCharacter = selectedCharacter;

			if (selectedCharacter == null)
				return;

			Emotion emotion = selectedCharacter.GetComponent<Emotion> ();
			if (emotion == null) {
				Debug.Log ("### EmotionManager: " + selectedCharacter.name + " has no Emotion");
				return;
			}

			eyesRenderer = emotion.eyes;
			if (eyesRenderer == null) {
				EyeBlinking blinking = selectedCharacter.GetComponentInChildren<EyeBlinking> (true);
				if (blinking != null)
					eyesRenderer = blinking.GetComponent<SpriteRenderer> ();
			}
			mouthRenderer = emotion.mouth;
			if (emotion.eyesFaces != null)
				eyesFaces.AddRange (emotion.eyesFaces);
			if (emotion.mouthFaces != null)
				mouthFaces.AddRange (emotion.mouthFaces);
		}

		public void ChangeFace (int face)
		{
			if (populatedCharacter != selectedCharacter)
				PopulateEmotion ();

			if (face >= 0 && face < eyesFaces.Count && eyesFaces [face] != null && eyesRenderer != null)
				eyesRenderer.sprite = eyesFaces [face];
			if (face >= 0 && face < mouthFaces.Count && mouthFaces [face] != null && mouthRenderer != null)
				mouthRenderer.sprite = mouthFaces [face];
		}
	}
}
