/*
 * Shrinks the child fire's particle scale by 0.03 on each particle hit and replays the smoke; once
 * the scale reaches zero, the next hit destroys the parent object. Starting from 1.0, that takes
 * about 34 hits.
 */
using UnityEngine;

namespace Zalmera
{
    public class ExtinguishHouseFire : MonoBehaviour
    {
        public ParticleSystem smoke;

        private void OnParticleCollision(GameObject coll)
        {
            if (GetComponentInChildren<ParticleScaler>())
            {
                if (GetComponentInChildren<ParticleScaler>().particleScale > 0.0f) //Message to fire to shring
                {
                    GetComponentInChildren<ParticleScaler>().particleScale -= 0.03f; 
                    smoke.Play();
                }
                else
                { 
                    Destroy(transform.parent.gameObject);
                }
            }
        }

    }
}
