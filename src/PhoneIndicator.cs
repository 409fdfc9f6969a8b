using UnityEngine;


namespace Zalmera
{
	/// <summary>
	/// Phone indicator class.
	/// </summary>
	public class PhoneIndicator : MonoBehaviour
	{
		public GameObject indicatorOn;
		public GameObject indicatorOff;



		//Private variables declaration

		Container cont;


        //######### UNITY CALLBACK METHODS ########

        /// <summary>
        /// Start this instance.
        /// </summary>

        void Start ()
		{
			cont = GetComponent<Container>();

			cont.OnRemovedObject += HandleObjectRemoved;
			cont.OnReceivedObject += HandleObjectReceived;

		}


		void HandleObjectRemoved(PickController pc)
		{
			indicatorOn.SetActive(true);
			indicatorOff.SetActive(false);
		}

		void HandleObjectReceived(PickController pc)
		{
			indicatorOn.SetActive(false);
			indicatorOff.SetActive(true);
		}

	}
}
