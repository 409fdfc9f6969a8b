/*
 * Animates a bar meter made of child sprites. Enable lights one child every 0.1 s up to a random
 * height, then hands over to Disable, which turns them off in reverse order. When all are off and
 * the player's on-indicator is still lit, it picks a new height and climbs again. Each step
 * cancels the opposite Invoke, so only one chain runs. MusicPlayerStopped just lets the meter
 * drain.
 */
using UnityEngine;

namespace Zalmera
{
    public class Equalizer : MonoBehaviour
    {
        int i;
        int rnd;

        void Start()
        {
            // The integer Range excludes its upper bound, so the height is 1 to 6. The object
            // needs at least that many children.
            rnd = Random.Range(1, 7);
        }

        public void MusicPlayerStopped()
        {
            CancelInvoke("Enable");

            Invoke("Disable", 0.1f);
        }

        public void Enable()
        {
            if (i < 0)
                i = 0;

            if (i < rnd)
            {
                transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;

                i++;

                CancelInvoke("Disable");
                Invoke("Enable", 0.1f);
            }
            else
            {
                i = rnd;
                CancelInvoke("Enable");
                Invoke("Disable", 0.1f);
            }
        }

        void Disable()
        {
            if (i > 0)
            {
                i--;

                transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = false;

                CancelInvoke("Enable");
                Invoke("Disable", 0.1f);
            }
            else
            {
                // With every bar off, the cycle restarts only while MusicPlayer's indicator is
                // enabled. Otherwise it ends here.
                if (MusicPlayer.Instance.indicatorOn.enabled)
                {
                    i = 0;
                    rnd = Random.Range(1, 7);

                    CancelInvoke("Disable");
                    Invoke("Enable", 0.1f);
                }
            }
        }
    }
}
