/*
 * Holds inspector data for missions: the current vehicle type and an array of entries. Each entry
 * lists blinking sprites, a vehicle, a starting and a target scene type, and a house sprite and
 * position. Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class MissionControll : MonoBehaviour
    {
        public enum VehicleType { Chopper, Firetruck, Ambulance};

        [System.Serializable]
        public class Missions
        {
            public List<Sprite> blinkingSprites;
            public Transform vehicle;
            public Scene.Type startingRoom;
            public Scene.Type goToScene;
            public Sprite houseSprite;
            public Vector2 housePosition;
        }

        public VehicleType currentVehicle;
        public Missions[] missions;

        // Use this for initialization
        void Start()
        {




        }
    }
}
