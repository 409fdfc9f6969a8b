/*
 * A clickable light pillar that breaks after a set number of clicks and repairs itself 25 seconds
 * later. Each click while working lowers the counter and plays a switch sound. On reaching zero it
 * shows the broken sprite, hides the light, spawns the effect at the pointer with a break sound,
 * and toggles the animation off 0.1 s later.
 */
using UnityEngine;

namespace Zalmera
{
    public class LightPillar : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;
        public SpriteRenderer lightSr;
        public ParticleSystem effect;
        public AudioClip switchSound;
        public AudioClip brakeSound;
        public float xRotation;

        PickController pc;
        ToggleAnimation ta;

        /// <summary>
        /// Copied at Start and restored by WorkingAgain. With a value of 3, the first two clicks
        /// play the switch sound and the third breaks the pillar.
        /// </summary>
        public int clickCount;
        int clickCountOnStart;
        bool isWorking = true;

        // Use this for initialization
        void Start()
        {
            ta = GetComponent<ToggleAnimation>();
            clickCountOnStart = clickCount;
            // Replaces the inspector value with the first SpriteRenderer found on this object or
            // its children.
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;
        }

        void HandleMouseDown()
        {
            if (isWorking)
            {
                clickCount--;
                if (clickCount == 0)
                {
                    spriteRenderer.enabled = true;
                    isWorking = false;
                    lightSr.enabled = false;
                    Invoke("WorkingAgain", 25);

                    if (null != effect)
                    {
                        // Draws the effect on the pillar's layer, one order above the pillar
                        // sprite.
                        effect.GetComponent<ParticleSystemRenderer>().sortingOrder = spriteRenderer.sortingOrder + 1;
                        effect.GetComponent<ParticleSystemRenderer>().sortingLayerName = spriteRenderer.sortingLayerName;

                        // Spawned as a child of this object at the pointer position, tilted by
                        // xRotation.
                        var o = Instantiate(effect, new Vector3(InputManager.Instance.GetMousePosition.x, InputManager.Instance.GetMousePosition.y, 0),
                            Quaternion.Euler(xRotation, 0, 0), transform);

                        SoundManager.Instance.Play(SoundManager.SoundType.Effect, brakeSound.name, 1.0f, false, false, true);
                    }

                    Invoke("TurnOff", 0.1f);
                }
                else
                {
                    SoundManager.Instance.Play(SoundManager.SoundType.Effect, switchSound.name, 1.0f, false, false, true);
                }
            }
        }

        void WorkingAgain()
        {
            isWorking = true;
            lightSr.enabled = true;
            clickCount = clickCountOnStart;
            spriteRenderer.enabled = false;
        }

        void TurnOff()
        {
            if (!ta.closed)
            {
                ta.HandleMouseDown();
            }
        }
    }
}
