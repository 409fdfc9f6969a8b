/*
 * Scales the particle systems under it by particleScale, relative to the value it starts with (the
 * authored look): start size and start speed follow the ratio. The fire uses 1.5 for a full fire;
 * the extinguisher and the hose lower it step by step, and at 0 or below the systems stop emitting
 * (they play again if the scale rises above 0).
 */
using UnityEngine;

namespace Zalmera
{
	public class ParticleScaler : MonoBehaviour
	{
		public float particleScale = 1f;

		ParticleSystem[] systems;
		float[] baseSizes;
		float[] baseSpeeds;
		float referenceScale;
		float appliedScale;
		bool stoppedByScale;

		void Awake ()
		{
			systems = GetComponentsInChildren<ParticleSystem> (true);
			baseSizes = new float[systems.Length];
			baseSpeeds = new float[systems.Length];
			for (int i = 0; i < systems.Length; i++) {
				baseSizes [i] = systems [i].startSize;
				baseSpeeds [i] = systems [i].startSpeed;
			}
			referenceScale = particleScale > 0f ? particleScale : 1f;
			appliedScale = referenceScale;
		}

		void Update ()
		{
			if (particleScale != appliedScale)
				ApplyScale ();
		}

		void ApplyScale ()
		{
			appliedScale = particleScale;
			float ratio = Mathf.Max (0f, particleScale) / referenceScale;

			for (int i = 0; i < systems.Length; i++) {
				if (systems [i] == null)
					continue;
				systems [i].startSize = baseSizes [i] * ratio;
				systems [i].startSpeed = baseSpeeds [i] * ratio;
			}

			if (ratio <= 0f && !stoppedByScale) {
				stoppedByScale = true;
				foreach (ParticleSystem ps in systems) {
					if (ps != null)
						ps.Stop ();
				}
			} else if (ratio > 0f && stoppedByScale) {
				stoppedByScale = false;
				foreach (ParticleSystem ps in systems) {
					if (ps != null)
						ps.Play ();
				}
			}
		}
	}
}
