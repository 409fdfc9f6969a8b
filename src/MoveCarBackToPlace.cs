/*
 * Returns the mission vehicle to the garage when this PickController is pressed. The press blocks
 * input with dummyPick, hides the back/reset button and the menu, stops a running water cannon and
 * plays "GoHome". After 0.1 s, SetCamera moves the camera, and after 1 s, changeScene switches to
 * the Garage scene. changeScene then reparents the truck found under carAnimation to
 * garageCarPlace, applies the garage hose limits, resets the rope and ladder, destroys spawned
 * mission objects and restores input.
 */
using UnityEngine;

namespace Zalmera
{
    public class MoveCarBackToPlace : MonoBehaviour
    {
        public Animator carAnimation;
        public FireAmbulanceTruck fireTruck;
        public FireAmbulanceTruck ambulanceTruck;
        public Transform garageCarPlace;
        public MissionButton limits;
        public Transform ledder;
        public Transform came;
        public LetGoToMission objects;
        public Animator animationCarParking;
        public GameObject dummyPick;
        public GameObject backResetButton;

        private PickController pc;

        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;
        }

        void HandleMouseDown()
        {
            // dummyPick stays active until the end of changeScene, which covers the one-second
            // delay.
            dummyPick.SetActive(true);
            backResetButton.SetActive(false);
            // The truck is identified by comparing the first FireAmbulanceTruck under carAnimation
            // with the two assigned references.
            if (carAnimation.GetComponentInChildren<FireAmbulanceTruck>() == fireTruck)
            {
                if (fireTruck.GetComponentInChildren<WaterCanon>().isCalled)
                {
                    fireTruck.GetComponentInChildren<WaterCanon>().NoWater();
                }
            }
            MenuCanvas.Instance.HideMenu();
            carAnimation.Play("GoHome");
            // Invoke finds methods by name, so renaming SetCamera or changeScene silently stops
            // these calls.
            Invoke("SetCamera", 0.1f);
            Invoke("changeScene", 1f);
        }

        private void changeScene()
        {
            carAnimation.GetComponentInChildren<EnableLightsAndSiren>().GoHomeWithoutSirens();
            ScreenManager.Instance.GoToScene(Scene.Type.Garage, 1f);
            if (carAnimation.GetComponentInChildren<FireAmbulanceTruck>() == fireTruck)
            {
                fireTruck.transform.SetParent(garageCarPlace);
                fireTruck.transform.localPosition = Vector3.zero;
                if (fireTruck.GetComponentInChildren<WaterCanon>().isCalled)
                {
                    fireTruck.GetComponentInChildren<WaterCanon>().NoWater();
                }
                // MissionButton stores the garage limits as a vector: x is the left bound and y is
                // the right bound.
                fireTruck.GetComponentInChildren<LimitingTheHose>().leftlimitX = limits.fireLimitsInGarage.x;
                fireTruck.GetComponentInChildren<LimitingTheHose>().rightlimitX = limits.fireLimitsInGarage.y;
                fireTruck.GetComponentInChildren<FollowMouseFiretruckBucket>().GetComponent<BoxCollider2D>().enabled = false;
                // Calls the ladder's own press handler when it is not closed, so an open ladder
                // goes through its usual close path.
                if (!fireTruck.GetComponentInChildren<Ledder>().closed)
                {
                    fireTruck.GetComponentInChildren<Ledder>().HandleMouseDown();
                }
                // setup runs only when one of the two trucks matched; otherwise the rope and
                // ladder keep their current state.
                setup();
            }
            if (carAnimation.GetComponentInChildren<FireAmbulanceTruck>() == ambulanceTruck)
            {
                ambulanceTruck.transform.SetParent(garageCarPlace);
                ambulanceTruck.transform.localPosition = Vector3.zero;
                ambulanceTruck.GetComponentInChildren<LimitingTheHose>().leftlimitX = limits.ambuLimitsInGarage.x;
                ambulanceTruck.GetComponentInChildren<LimitingTheHose>().rightlimitX = limits.ambuLimitsInGarage.y;
                setup();
            }
            animationCarParking.Play("Start");
            // Destroys each spawned object, then clears the list afterwards rather than during the
            // loop, so the next mission starts with an empty list.
            if (objects.spwnedObjects.Count != 0)
            {
                foreach (var gO in objects.spwnedObjects)
                {
                    Destroy(gO.gameObject);
                }
                objects.spwnedObjects.Clear();
            }
            dummyPick.SetActive(false);
            backResetButton.SetActive(true);
        }

        /// <summary>
        /// Expects a RopeController and an example component under garageCarPlace. StartUp runs
        /// before MoveRope, which aims the rope at the example's world position.
        /// </summary>
        private void setup()
        {
            garageCarPlace.GetComponentInChildren<RopeController>().StartUp();
            garageCarPlace.GetComponentInChildren<RopeController>().MoveRope(garageCarPlace.GetComponentInChildren<example>().transform.position);
            ledder.localPosition = new Vector3(0.22f, 0.21f, 0f);
        }

        private void SetCamera()
        {
            // Changes only the camera's y, to 7.68; x and z are kept.
            came.position = new Vector3(came.position.x, 7.68f, came.position.z);
        }
    }
}
