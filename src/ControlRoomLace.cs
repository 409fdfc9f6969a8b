using UnityEngine;


namespace Zalmera
{
	//######### CLASS DESCRIPTION  ########
	/// <summary>
	/// Control room lace class.
	/// </summary>
	public class ControlRoomLace : MonoBehaviour
	{
		public Transform roofDoorOpened;
		public Transform roofDoorClosed;

	//Private variables declaration
		PickController pc;

		bool isOpen = false;


	//######### UNITY CALLBACK METHODS ########

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
		{
			pc = GetComponent<PickController>();

			pc.OnMouseDown += HandleMouseDown;
			
		}

		//######### MAIN METHODS ########

		

		void HandleMouseDown()
		{
			if (!isOpen)
			{
				foreach (Transform trans in roofDoorOpened)
				{
					trans.transform.gameObject.SetActive(true);
				}

				foreach (Transform trans in roofDoorClosed)
				{
					trans.transform.gameObject.SetActive(false);
				}

				isOpen = true;
			}

			else
			{
				foreach (Transform trans in roofDoorOpened)
				{
					trans.transform.gameObject.SetActive(false);
				}

				foreach (Transform trans in roofDoorClosed)
				{
					trans.transform.gameObject.SetActive(true);
				}

				isOpen = false;
			}
		}
	}
}
