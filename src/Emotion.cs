/*
 * The faces of one character, on the character's root beside its CharController. NormalEyes are
 * the open eyes (AlarmButton puts them back on a sleeper it wakes); eyesFaces and mouthFaces hold
 * one sprite per face index, which EmotionManager.ChangeFace shows on the eyes and mouth renderers.
 * The eyes renderer defaults to the EyeBlinking's SpriteRenderer in the children.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zalmera
{
	public class Emotion : MonoBehaviour
	{
		public Sprite NormalEyes;

		public SpriteRenderer eyes;
		public SpriteRenderer mouth;

		/// <summary>
		/// One sprite per face index; a missing or null entry leaves that part as it is.
		/// </summary>
		public List<Sprite> eyesFaces = new List<Sprite> ();
		public List<Sprite> mouthFaces = new List<Sprite> ();

		void Awake ()
		{
			if (eyes == null) {
				EyeBlinking blinking = GetComponentInChildren<EyeBlinking> (true);
				if (blinking != null)
					eyes = blinking.GetComponent<SpriteRenderer> ();
			}
		}
	}
}
