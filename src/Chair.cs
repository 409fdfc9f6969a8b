using UnityEngine;


namespace Zalmera
{
	//######### CLASS DESCRIPTION  ########
	/// <summary>
	/// Chair class.
	/// </summary>
	public class Chair : MonoBehaviour
	{
		

	//Private variables declaration
		PickController pc;

		bool isOn = false;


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
			if (!isOn)
			{
				isOn = !isOn;
				pc.GetComponent<Animator>().Play("Lower");
			}

			else
			{
				isOn = !isOn;
				pc.GetComponent<Animator>().Play("Upper");
			}

			
		}

	}
}
