/*
 * Launches the garage vehicle into a randomly chosen mission when this object is clicked. Start
 * subscribes HandleMouseDown to this object's PickController. That handler blocks further clicks,
 * starts the lights and siren, hides the menu and runs OpenGarageDoor. The coroutine reads the
 * current garage panel's scene type and picks a branch: Mission leads to a pet rescue, Exterior to
 * an ambulance call, and Garage to a fire. Each branch opens the door, drives the vehicle out,
 * moves the truck onto the mission car, builds one of three layouts, switches scene and pans the
 * camera. The setup methods share spwnedObj and spwnedObjects to record what they instantiate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
    public class LetGoToMission : MonoBehaviour
    {
        public Transform carPlace;
        public Animator carAnimation;
        public GameObject cat;
        public GameObject dog;
        public GameObject skateBoardPart1;
        public GameObject skateBoardPart2;
        public GameObject bicycle;
        public Transform came;

        public SpriteRenderer house;
        /// <summary>
        /// Indexed 0, 1 and 2 by SetupHouse0, SetupHouse1 and SetupHouse2, so it needs at least
        /// three entries.
        /// </summary>
        public List<Sprite> houeseSprites;
        public SpriteRenderer rightSideBush;
        public Transform missionAssets;
        public ScreenChanging screenChanger;
        public GameObject trash;
        public GameObject walker;
        public CharController kid;
        public CharController grandma;
        public CharController mom;
        /// <summary>
        /// Holds the most recently instantiated prop. Every prop is also appended to spwnedObjects.
        /// </summary>
        public GameObject spwnedObj;
        public GameObject fire;
        public List<GameObject> spwnedObjects;
        public GarageDoorLever garageDoor;

        /// <summary>
        /// Shown while a launch is running and hidden again at the end of OpenGarageDoor.
        /// </summary>
        public GameObject dummyPick;
        /// <summary>
        /// Hidden on click and on every frame of the camera pan. stopCoroutine shows it again 1.5 s
        /// after the mission starts.
        /// </summary>
        public GameObject backResetButton;

        /// <summary>
        /// Parent that the ambulance setups move the patient character under, at local position
        /// (8.4, 6, 0).
        /// </summary>
        public Transform missionCollider;

        private PickController pc;
        private Transform truck;
        /// <summary>
        /// Mission layout index, 0 to 2, drawn anew in each branch of OpenGarageDoor.
        /// </summary>
        private int randomM;

        /// <summary>
        /// x is the hose's left limit and y its right limit. Used by the Mission and Garage
        /// branches.
        /// </summary>
        private Vector2 fireLimitsOnMission = new Vector2(569.1f, 589.1f);
        /// <summary>
        /// Hose limits used only by the Exterior (ambulance) branch.
        /// </summary>
        private Vector2 ambulanceLimitsOnMission = new Vector2(575.3f, 580.7f);

        // Use this for initialization
        void Start()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseDown += HandleMouseDown;

        }

        /// <summary>
        /// The collider is disabled first so repeated clicks cannot start a second launch.
        /// OpenGarageDoor turns it back on as its last step.
        /// </summary>
        void HandleMouseDown()
        {

            GetComponent<BoxCollider2D>().enabled = false;
            carPlace.GetComponentInChildren<EnableLightsAndSiren>().GoOnMissionWithAlarm();

            dummyPick.SetActive(true);
            backResetButton.SetActive(false);

            MenuCanvas.Instance.HideMenu();

            StartCoroutine(OpenGarageDoor());
        }

        /// <summary>
        /// Acts only when the selected scene is Mission. It restarts the rope and pulls its end to
        /// the position of the example component under the mission car.
        /// </summary>
        void setup()
        {
            if (ScreenManager.Instance.SelectedScene == Scene.Type.Mission)
            {
                carAnimation.GetComponentInChildren<RopeController>().StartUp();
                carAnimation.GetComponentInChildren<RopeController>().MoveRope(carAnimation.GetComponentInChildren<example>().transform.position);
            }
        }

        /// <summary>
        /// Repeats roughly every 0.01 s by starting a fresh copy of itself after each wait. The
        /// chain keeps running until StopAllCoroutines in stopCoroutine ends it.
        /// </summary>
        IEnumerator setupHose()
        {
            setup();
            yield return new WaitForSeconds(0.01f);
            StartCoroutine(setupHose());
        }

        /// <summary>
        /// Called by name through Invoke 1.5 s after launch. StopAllCoroutines halts every
        /// coroutine on this component, not only the hose loop. The 1 s camera pan has already
        /// finished by then.
        /// </summary>
        void stopCoroutine()
        {
            backResetButton.SetActive(true);
            StopAllCoroutines();
        }

        /// <summary>
        /// Instantiate with a parent takes the position as world space. The following localPosition
        /// assignment then places the prop relative to missionAssets.
        /// </summary>
        void SetupPetMission0()
        {
            SetupHouse0();

            spwnedObj = Instantiate(cat, new Vector3(21.82f, 11.43f, -1f), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(21.82f, 11.43f, -1f);
            spwnedObjects.Add(spwnedObj);
        }

        void SetupPetMission1()
        {
            SetupHouse1();
            spwnedObj = Instantiate(dog, new Vector3(29f, 13f, 0f), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(29f, 13f, 0f);
            spwnedObjects.Add(spwnedObj);
        }

        void SetupPetMission2()
        {
            SetupHouse2();
            spwnedObj = Instantiate(cat, new Vector3(29.5f, 12.58f, -1f), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(29.5f, 12.58f, -1f);
            spwnedObjects.Add(spwnedObj);
        }

        /// <summary>
        /// Ambulance layout for house 0 with the kid as patient. If the kid still holds a
        /// hose-limiting child, a simulated click on it is sent first. The kid is then reparented,
        /// shown, reset to standing at unit scale with no rotation, and given a dynamic Rigidbody2D
        /// so physics moves it.
        /// </summary>
        void SetupAmbulance0()
        {
            SetupHouse0();
            trash.SetActive(true);

            if (kid.GetComponentInChildren<LimitingTheHose>() != null)
                kid.GetComponentInChildren<LimitingTheHose>().HandleMouseDownChar();


            spwnedObj = Instantiate(skateBoardPart1, new Vector3(28.7f, 1.62f, 0), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(28.7f, 1.62f, 0f);
            spwnedObjects.Add(spwnedObj);
             
            spwnedObj = Instantiate(skateBoardPart2, new Vector3(26.9f, 1.62f, 0f), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(26.9f, 1.62f, 0f);
            spwnedObjects.Add(spwnedObj);

            kid.transform.SetParent(missionCollider);
            kid.transform.localPosition = new Vector3(8.4f, 6, 0);

            // The character must be selected before PopulateEmotion and ChangeFace run, because
            // both act on EmotionManager's selectedCharacter.
            EmotionManager.Instance.selectedCharacter = kid;
            EmotionManager.Instance.PopulateEmotion();
            EmotionManager.Instance.ChangeFace(5);

            kid.gameObject.SetActive(true);
            kid.ChangeStance(CharController.StanceTypes.STANDING);
            kid.transform.localScale = Vector3.one;
            kid.transform.localEulerAngles = Vector3.zero;

            // Runs the PickController press and release handlers once, then resets the visuals.
            kid.GetComponent<PickController>().MouseDown();
            kid.GetComponent<PickController>().MouseUp();
            kid.ResetVis();

            kid.GetComponent<Rigidbody2D>().isKinematic = false;
            kid.GetComponent<PickController>().SetSpritesSortingOrders();
        }

        /// <summary>
        /// Same sequence as SetupAmbulance0 but with grandma as patient, a walker as the prop and
        /// house 1.
        /// </summary>
        void SetupAmbulance1()
        {
            SetupHouse1();
            rightSideBush.enabled = false;
            trash.SetActive(true);

            if (grandma.GetComponentInChildren<LimitingTheHose>() != null)
                grandma.GetComponentInChildren<LimitingTheHose>().HandleMouseDownChar();

            spwnedObj = Instantiate(walker, new Vector3(32.58f, 1.99f, 0), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(32.58f, 1.99f, 0f);
            spwnedObjects.Add(spwnedObj);

            grandma.transform.SetParent(missionCollider);
            grandma.transform.localPosition = new Vector3(8.4f, 6, 0);

            EmotionManager.Instance.selectedCharacter = grandma;
            EmotionManager.Instance.PopulateEmotion();
            EmotionManager.Instance.ChangeFace(5);

            grandma.gameObject.SetActive(true);
            grandma.ChangeStance(CharController.StanceTypes.STANDING);
            grandma.transform.localScale = Vector3.one;
            grandma.transform.localEulerAngles = Vector3.zero;

            grandma.GetComponent<PickController>().MouseDown();
            grandma.GetComponent<PickController>().MouseUp();
            grandma.ResetVis();

            grandma.GetComponent<Rigidbody2D>().isKinematic = false;
            grandma.GetComponent<PickController>().SetSpritesSortingOrders();
        }

        /// <summary>
        /// Same sequence as SetupAmbulance0 but with mom as patient, a bicycle as the prop and
        /// house 2.
        /// </summary>
        void SetupAmbulance2()
        {
            SetupHouse2();
            trash.SetActive(true);

            if (mom.GetComponentInChildren<LimitingTheHose>() != null)
                mom.GetComponentInChildren<LimitingTheHose>().HandleMouseDownChar();

            spwnedObj = Instantiate(bicycle, new Vector3(32.5f, 2.22f, 0), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(32.5f, 2.22f, 0f);
            spwnedObjects.Add(spwnedObj);

            mom.transform.SetParent(missionCollider);
            mom.transform.localPosition = new Vector3(8.4f, 6, 0);

            EmotionManager.Instance.selectedCharacter = mom;
            EmotionManager.Instance.PopulateEmotion();
            EmotionManager.Instance.ChangeFace(5);

            mom.gameObject.SetActive(true);
            mom.ChangeStance(CharController.StanceTypes.STANDING);
            mom.transform.localScale = Vector3.one;
            mom.transform.localEulerAngles = Vector3.zero;

            mom.GetComponent<PickController>().MouseDown();
            mom.GetComponent<PickController>().MouseUp();
            mom.ResetVis();

            mom.GetComponent<Rigidbody2D>().isKinematic = false;
            mom.GetComponent<PickController>().SetSpritesSortingOrders();
        }

        /// <summary>
        /// Places three fires on house 0. Houses 1 and 2 get two fires each.
        /// </summary>
        void SetupFireExtinguish0()
        {
            SetupHouse0();

            spwnedObj = Instantiate(fire, new Vector3(27.74f, 12.36f, 0), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(27.74f, 12.36f, 0f);
            spwnedObjects.Add(spwnedObj);

            spwnedObj = Instantiate(fire, new Vector3(32.32f, 10.02f, 0), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(32.32f, 10.02f, 0f);
            spwnedObjects.Add(spwnedObj);

            spwnedObj = Instantiate(fire, new Vector3(36f, 7.28f, 0), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(36f, 7.28f, 0f);
            spwnedObjects.Add(spwnedObj);
        }

        void SetupFireExtinguish1()
        {
            SetupHouse1();

            spwnedObj = Instantiate(fire, new Vector3(27.74f, 10.46f, 0), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(27.74f, 10.46f, 0f);
            spwnedObjects.Add(spwnedObj);

            spwnedObj = Instantiate(fire, new Vector3(36.55f, 11.16f, 0), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(36.55f, 11.16f, 0f);
            spwnedObjects.Add(spwnedObj);
        }

        void SetupFireExtinguish2()
        {
            SetupHouse2();

            spwnedObj = Instantiate(fire, new Vector3(28.32f, 11.86f, 0), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(28.32f, 11.86f, 0f);
            spwnedObjects.Add(spwnedObj);

            spwnedObj = Instantiate(fire, new Vector3(36f, 8.85f, 0), Quaternion.identity, missionAssets);

            spwnedObj.transform.localPosition = new Vector3(36f, 8.85f, 0f);
            spwnedObjects.Add(spwnedObj);
        }

        /// <summary>
        /// Houses 0 and 1 sit at y 9.32 and house 2 sits at y 9.78. The right-side bush is shown
        /// for houses 0 and 2 and hidden for house 1.
        /// </summary>
        void SetupHouse0()
        {
            house.sprite = houeseSprites[0];
            house.transform.localPosition = new Vector3(31.95f, 9.32f, 0f);

            rightSideBush.enabled = true;
        }

        void SetupHouse1()
        {
            house.sprite = houeseSprites[1];
            house.transform.localPosition = new Vector3(31.95f, 9.32f, 0f);
            rightSideBush.enabled = false;
        }

        void SetupHouse2()
        {
            house.sprite = houeseSprites[2];
            house.transform.localPosition = new Vector3(31.95f, 9.78f, 0f);
            rightSideBush.enabled = true;
        }

        /// <summary>
        /// Pans the camera 13 units right over one second. The Lerp factor is 1 minus the time
        /// remaining; with 0.25 s left it is 0.75, putting the camera 9.75 units along. The loop
        /// ends before the factor reaches 1, so the final line snaps the camera to endPos.
        /// </summary>
        IEnumerator CameraFollow()
        {
            // Captured at start, so any menu-height offset applied just before this coroutine
            // starts is kept during the pan.
            Vector3 start = came.position;
            Vector3 endPos = came.position + new Vector3(13, 0, 0);

            float endTime = Time.time + 1f;

            while (endTime > Time.time)
            {
                came.position = Vector3.Lerp(start, endPos, 1.0f - (endTime - Time.time));
                backResetButton.SetActive(false);
                yield return null;
            }
            came.position = endPos;
        }

        /// <summary>
        /// Runs the launch sequence. If an open ladder is found, it is toggled first. The three
        /// scene checks below are separate if statements. Each one re-reads the current panel's
        /// scene type after the previous branch's waits.
        /// </summary>
        IEnumerator OpenGarageDoor()
        {
            if (carPlace.GetComponentInChildren<Ledder>())
            {
                if (!carPlace.GetComponentInChildren<Ledder>().closed)
                {
                    carPlace.GetComponentInChildren<Ledder>().HandleMouseDown();
                }
            }

            if (screenChanger.missionsScenes[screenChanger.garagePanelNumerator] == Scene.Type.Mission)
            {

                // The bucket's container is the first child of the bucket's first child. If it
                // holds something, that item's PickController is passed to Discard.
                if (!carPlace.GetComponentInChildren<FollowMouseFiretruckBucket>().transform.GetChild(0).GetChild(0).GetComponent<Container>().IsEmpty)
                {
                    carPlace.GetComponentInChildren<FollowMouseFiretruckBucket>().transform.GetChild(0).GetChild(0).GetComponent<Container>().Discard(carPlace.GetComponentInChildren<FollowMouseFiretruckBucket>().transform.GetChild(0).GetChild(0).GetComponent<Container>().GetComponentInChildren<PickController>());
                }

                // Opens a closed garage door and allows 0.5 s for it to open before the vehicle
                // leaves.
                if (garageDoor.closed)
                {
                    garageDoor.HandleMouseDown();
                    yield return new WaitForSeconds(0.5f);
                }

                // Waits one second for the GoOut animation before fetching the truck from
                // carPlace.
                carPlace.GetComponent<Animator>().Play("GoOut");
                yield return new WaitForSeconds(1.0f);
                truck = carPlace.GetComponentInChildren<FireAmbulanceTruck>().transform;

                if (!carPlace.GetComponentInChildren<TruckDoor>().GetComponent<ToggleAnimation>().closed)
                {
                    carPlace.GetComponentInChildren<TruckDoor>().GetComponent<ToggleAnimation>().HandleMouseDown();
                }

                if (!truck.GetComponentInChildren<WaterCanon>().isCalled)
                {
                    truck.GetComponentInChildren<WaterCanon>().NoWater();
                }

                // The truck is reparented to the first child of the mission car animation and
                // zeroed, so it follows the FirstMove animation.
                truck.SetParent(carAnimation.transform.GetChild(0));
                truck.localPosition = Vector3.zero;
                truck.GetComponentInChildren<LimitingTheHose>().leftlimitX = fireLimitsOnMission.x;
                truck.GetComponentInChildren<LimitingTheHose>().rightlimitX = fireLimitsOnMission.y;
                truck.GetComponentInChildren<FollowMouseFiretruckBucket>().GetComponent<BoxCollider2D>().enabled = true;

                // The integer overload of Random.Range excludes the upper bound, so the result is
                // 0, 1 or 2.
                randomM = Random.Range(0, 3);
                if (randomM == 0)
                {
                    SetupPetMission0();
                }
                else if (randomM == 1)
                {
                    SetupPetMission1();
                }
                else if (randomM == 2)
                {
                    SetupPetMission2();
                }

                ScreenManager.Instance.GoToScene(Scene.Type.Mission, 0);

                // Restore() is called first. If it returns true, IsVisible is not checked. In
                // either case the camera is lowered by the menu height before CameraFollow
                // captures its start point.
                if (MenuCanvas.Instance.Restore() == true || MenuCanvas.Instance.IsVisible == true)
                    came.position -= new Vector3(0, MenuCanvas.Instance.menuHeight, 0);
                StartCoroutine(CameraFollow());

                carAnimation.Play("FirstMove");

                // The hose loop and the timed stop are both started here, so the rope is refreshed
                // for 1.5 s while the car starts moving.
                StartCoroutine(setupHose());
                Invoke("stopCoroutine", 1.5f);

            }

            // The ambulance branch skips the bucket discard, the water cannon and the bucket
            // collider. It sets the hose limits before reparenting the truck.
            if (screenChanger.missionsScenes[screenChanger.garagePanelNumerator] == Scene.Type.Exterior)
            {
                if (garageDoor.closed)
                {
                    garageDoor.HandleMouseDown();
                    yield return new WaitForSeconds(0.5f);
                }

                carPlace.GetComponent<Animator>().Play("GoOut");
                yield return new WaitForSeconds(1.0f);
                truck = carPlace.GetComponentInChildren<FireAmbulanceTruck>().transform;

                if (!carPlace.GetComponentInChildren<TruckDoor>().GetComponent<ToggleAnimation>().closed)
                {
                    carPlace.GetComponentInChildren<TruckDoor>().GetComponent<ToggleAnimation>().HandleMouseDown();
                }

                truck.GetComponentInChildren<LimitingTheHose>().leftlimitX = ambulanceLimitsOnMission.x;
                truck.GetComponentInChildren<LimitingTheHose>().rightlimitX = ambulanceLimitsOnMission.y;

                truck.SetParent(carAnimation.transform.GetChild(0));
                truck.localPosition = Vector3.zero;

                randomM = Random.Range(0, 3);
                if (randomM == 0)
                {
                    SetupAmbulance0();
                }
                else if (randomM == 1)
                {
                    SetupAmbulance1();
                }
                else if (randomM == 2)
                {
                    SetupAmbulance2();
                }

                ScreenManager.Instance.GoToScene(Scene.Type.Mission, 0);

                if (MenuCanvas.Instance.Restore() == true || MenuCanvas.Instance.IsVisible == true)
                    came.position -= new Vector3(0, MenuCanvas.Instance.menuHeight, 0);
                StartCoroutine(CameraFollow());

                carAnimation.Play("FirstMove");

                StartCoroutine(setupHose());
                Invoke("stopCoroutine", 1.5f);
            }

            // The fire branch repeats the Mission branch's truck preparation but builds a fire
            // layout.
            if (screenChanger.missionsScenes[screenChanger.garagePanelNumerator] == Scene.Type.Garage)
            {

                if (!carPlace.GetComponentInChildren<FollowMouseFiretruckBucket>().transform.GetChild(0).GetChild(0).GetComponent<Container>().IsEmpty)
                {
                    carPlace.GetComponentInChildren<FollowMouseFiretruckBucket>().transform.GetChild(0).GetChild(0).GetComponent<Container>().Discard(carPlace.GetComponentInChildren<FollowMouseFiretruckBucket>().transform.GetChild(0).GetChild(0).GetComponent<Container>().GetComponentInChildren<PickController>());
                }

                if (garageDoor.closed)
                {
                    garageDoor.HandleMouseDown();
                    yield return new WaitForSeconds(0.5f);
                }

                carPlace.GetComponent<Animator>().Play("GoOut");
                yield return new WaitForSeconds(1.0f);
                truck = carPlace.GetComponentInChildren<FireAmbulanceTruck>().transform;

                if (!carPlace.GetComponentInChildren<TruckDoor>().GetComponent<ToggleAnimation>().closed)
                {
                    carPlace.GetComponentInChildren<TruckDoor>().GetComponent<ToggleAnimation>().HandleMouseDown();
                }

                if (!truck.GetComponentInChildren<WaterCanon>().isCalled)
                {
                    truck.GetComponentInChildren<WaterCanon>().NoWater();
                }

                truck.SetParent(carAnimation.transform.GetChild(0));
                truck.localPosition = Vector3.zero;
                truck.GetComponentInChildren<LimitingTheHose>().leftlimitX = fireLimitsOnMission.x;
                truck.GetComponentInChildren<LimitingTheHose>().rightlimitX = fireLimitsOnMission.y;
                truck.GetComponentInChildren<FollowMouseFiretruckBucket>().GetComponent<BoxCollider2D>().enabled = true;

                randomM = Random.Range(0, 3);
                if (randomM == 0)
                {
                    SetupFireExtinguish0();
                }
                else if (randomM == 1)
                {
                    SetupFireExtinguish1();
                }
                else if (randomM == 2)
                {
                    SetupFireExtinguish2();
                }

                ScreenManager.Instance.GoToScene(Scene.Type.Mission, 0);

                if (MenuCanvas.Instance.Restore() == true || MenuCanvas.Instance.IsVisible == true)
                    came.position -= new Vector3(0, MenuCanvas.Instance.menuHeight, 0);
                StartCoroutine(CameraFollow());

                carAnimation.Play("FirstMove");

                StartCoroutine(setupHose());
                Invoke("stopCoroutine", 1.5f);
            }

            // Reached after whichever branch ran, or straight away if the scene type matched none
            // of them. It restores the click and hides dummyPick.
            GetComponent<BoxCollider2D>().enabled = true;
            dummyPick.SetActive(false);
        }
    }
}
