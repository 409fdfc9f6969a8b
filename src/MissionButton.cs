/*
 * Launches the mission currently selected in ScreenChanging. A press closes an open menu and turns
 * on the alarm if it is off. It copies the selected garage sprite to the garage panel and then
 * places the fire truck and the ambulance by the mission's scene type. For Mission and Garage, the
 * fire truck parks in the garage and the ambulance outside, with the garage picture shown. For
 * Exterior the two trucks swap places and the picture is hidden. Each truck gets hose limits for
 * its spot and a rope reset before a 1-second move to the Garage scene. Helipad missions go to the
 * Helipad scene in 0.5 seconds without moving the trucks.
 */
using UnityEngine;


namespace Zalmera
{
	//######### CLASS DESCRIPTION  ########
	/// <summary>
	/// Mission button class.
	/// </summary>
	public class MissionButton : MonoBehaviour
	{
        
       
		public GameObject missionOn;
		public GameObject missionOff;
		public ScreenChanging screenChanger;
        public Animator carAnimation;
        
      
        public FireAmbulanceTruck fireTruck;
        public FireAmbulanceTruck ambulanceTruck;

        public Transform garageParking;
        public Transform outsideParking;

        public AlarmButton allAlarmButton;
        public SpriteRenderer garagePic;



		//Private variables declaration
		PickController pc;
		int random;

        /// <summary>
        /// x holds the left and y the right x limit given to the hose's LimitingTheHose.
        /// </summary>
        public Vector2 fireLimitsInGarage = new Vector2(440, 463f);
        public Vector2 ambuLimitsInGarage= new Vector2(447.1f, 452.5f);
       
       Vector2 fireLimitsOutside = new Vector2(502.4f, 525.4f);
       Vector2 ambuLimitsOutside = new Vector2(509.6f, 515f);


		//######### UNITY CALLBACK METHODS ########

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
			pc = GetComponent<PickController>();

			pc.OnMouseDown += HandleMouseDown;

			// Shows garage mission 1 before any press, so missionsGarage needs at least two
			// entries.
			screenChanger.garagePanel.sprite = screenChanger.missionsGarage[1];
			screenChanger.garagePanelNumerator = 1;
		}



		void HandleMouseDown()
		{
			if (MenuCanvas.Instance.MenuIsActive) {
				MenuCanvas.Instance.HideLayouts ();
			}

			if (allAlarmButton.isOn == false)
			{
				allAlarmButton.HandleMouseDown();
			}

			// numerator comes from ScreenChanging and must be a valid index into both
			// missionsGarage and missionsScenes.
			screenChanger.garagePanel.sprite = screenChanger.missionsGarage[screenChanger.numerator];
			screenChanger.garagePanelNumerator = screenChanger.numerator;

			if (screenChanger.missionsScenes[screenChanger.numerator] == Scene.Type.Mission)
			{
               
                fireTruck.GetComponentInChildren<LimitingTheHose>().leftlimitX = fireLimitsInGarage.x;
                fireTruck.GetComponentInChildren<LimitingTheHose>().rightlimitX = fireLimitsInGarage.y;
				// Reparenting and then zeroing the local position snaps the truck onto the parking
				// point.
				fireTruck.transform.SetParent(garageParking);
                fireTruck.transform.localPosition = Vector3.zero;
                garagePic.enabled = true;

                // Runs after the truck has moved, so the rope is set up at its new position.
                setup(fireTruck);

                ambulanceTruck.GetComponentInChildren<LimitingTheHose>().leftlimitX = ambuLimitsOutside.x;
                ambulanceTruck.GetComponentInChildren<LimitingTheHose>().rightlimitX = ambuLimitsOutside.y;
				ambulanceTruck.transform.SetParent(outsideParking);
                ambulanceTruck.transform.localPosition = Vector3.zero;
                setup(ambulanceTruck);

                ScreenManager.Instance.GoToScene(Scene.Type.Garage, 1f);

			}

			else if (screenChanger.missionsScenes[screenChanger.numerator] == Scene.Type.Exterior)
			{
                fireTruck.GetComponentInChildren<LimitingTheHose>().leftlimitX = fireLimitsOutside.x;
                fireTruck.GetComponentInChildren<LimitingTheHose>().rightlimitX = fireLimitsOutside.y;
				fireTruck.transform.SetParent(outsideParking);
                fireTruck.transform.localPosition = Vector3.zero;
                garagePic.enabled = false;
                setup(fireTruck);

                ambulanceTruck.GetComponentInChildren<LimitingTheHose>().leftlimitX = ambuLimitsInGarage.x;
                ambulanceTruck.GetComponentInChildren<LimitingTheHose>().rightlimitX = ambuLimitsInGarage.y;
				ambulanceTruck.transform.SetParent(garageParking);
                ambulanceTruck.transform.localPosition = Vector3.zero;
                setup(ambulanceTruck);

                ScreenManager.Instance.GoToScene(Scene.Type.Garage, 1f);
			}

			else if (screenChanger.missionsScenes[screenChanger.numerator] == Scene.Type.Garage)
			{
                fireTruck.GetComponentInChildren<LimitingTheHose>().leftlimitX = fireLimitsInGarage.x;
                fireTruck.GetComponentInChildren<LimitingTheHose>().rightlimitX = fireLimitsInGarage.y;
				fireTruck.transform.SetParent(garageParking);
                fireTruck.transform.localPosition = Vector3.zero;
                garagePic.enabled = true;
                setup(fireTruck);

                ambulanceTruck.GetComponentInChildren<LimitingTheHose>().leftlimitX = ambuLimitsOutside.x;
                ambulanceTruck.GetComponentInChildren<LimitingTheHose>().rightlimitX = ambuLimitsOutside.y;
				ambulanceTruck.transform.SetParent(outsideParking);
                ambulanceTruck.transform.localPosition = Vector3.zero;
                setup(ambulanceTruck);

                ScreenManager.Instance.GoToScene(Scene.Type.Garage, 1f);
			}

			else if (screenChanger.missionsScenes[screenChanger.numerator] == Scene.Type.Helipad)
			{
				// Any other scene type changes nothing beyond the panel and the alarm.
				ScreenManager.Instance.GoToScene(Scene.Type.Helipad, 0.5f);
			}
		}
        private void setup(FireAmbulanceTruck vehicle)
        {
            // Needs a RopeController and an example component among the vehicle's children. The
            // rope is started, then moved to the world position of the example child.
            vehicle.GetComponentInChildren<RopeController>().StartUp();
            vehicle.GetComponentInChildren<RopeController>().MoveRope(vehicle.GetComponentInChildren<example>().transform.position);
        }

	}
}
