/*
 * Cycles a helicopter through three colour variants by swapping the sprites on its doors, body,
 * rear rotor and four top-rotor renderers. Each click while the linked TakeOffButton is not in the
 * air plays a sound and advances from red to orange to yellow, then back to red. Writes to the
 * currentChopper property go through SetChopperTo, so the stored value and the shown sprites stay
 * in step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class ColorChopper : MonoBehaviour
    {
        public enum ChopperType
        {
            RedChopper,
            OrangeChopper,
            YellowChopper
        }

        [System.Serializable]
        public class ChopperParts
        {
            public Sprite doorClosed;
            public Sprite doorOpened;
            public Sprite body;
            public Sprite rotorBack;
            public List<Sprite> topRotors;
        }

        /// <summary>
        /// Indexed by the ChopperType value, so entries must follow enum order and there must be at
        /// least three of them.
        /// </summary>
        public ChopperParts[] choppers;

        [Header("Chopper components")]
        public SpriteRenderer doorClosed;
        public SpriteRenderer doorOpened;
        public SpriteRenderer bodyRenderer;

        public SpriteRenderer rotorBackRender;

        public List<SpriteRenderer> rotorsTop;

        public AudioClip sound1;

        public TakeOffButton inAir;

        /// <summary>
        /// Starts as orange; Start applies it so the renderers match from the first frame.
        /// </summary>
        private ChopperType _currentChoper = ChopperType.OrangeChopper;
        private PickController pc;
        private AudioController ac1;

        public ChopperType currentChopper
        {
            get
            {
                return _currentChoper;
            }

            set
            {
                SetChopperTo(value);
            }
        }

        // Use this for initialization
        void Start()
        {
            SetChopperTo(_currentChoper);
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;
            if (sound1)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false,
                    transform, true);
            }
        }

        private void SetChopperTo(ChopperType thisChopper)
        {
            doorClosed.sprite = choppers[(int)thisChopper].doorClosed;
            doorOpened.sprite = choppers[(int)thisChopper].doorOpened;
            bodyRenderer.sprite = choppers[(int)thisChopper].body;
            rotorBackRender.sprite = choppers[(int)thisChopper].rotorBack;
            // Exactly four top rotors are copied, so rotorsTop and each topRotors list need at
            // least four entries.
            for (int i = 0; i < 4; i++)
            {
                rotorsTop[i].sprite = choppers[(int)thisChopper].topRotors[i];
            }
            _currentChoper = thisChopper;
        }

        void HandleMouseDown()
        {
            if (!inAir.isInAir)
            {

            
            if (ac1 != null) ac1.Play();

            int temp = (int)_currentChoper;
            temp++;
            // Wraps after the last value: from YellowChopper (2), temp becomes 3 and is reset to
            // 0, which is RedChopper. The literal 2 must match the last enum index.
            if (temp > 2)
            {
                temp = 0;
            }
            SetChopperTo((ChopperType)temp);
            }
        }
    }
}
