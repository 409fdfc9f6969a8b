using UnityEngine;


namespace Zalmera
{
	//######### CLASS DESCRIPTION  ########
	/// <summary>
	/// Cloud motion class.
	/// </summary>
	public class CloudMotion : MonoBehaviour
	{

	//Public variables declaration
		public float startingX = 29.1f;
		//Private variables declaration
		float speed;

		//######### UNITY CALLBACK METHODS ########

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start () 
		{
			speed = Random.Range(0.001f, 0.01f);

		}


		//######### MAIN METHODS ########
        
		void Update()
		{
            
			transform.localPosition -= new Vector3(speed, 0, 0);
			if (transform.localPosition.x < -2.3f)
			{
				transform.localPosition = new Vector3(startingX, transform.localPosition.y, transform.localPosition.z);
				Start();
			}
		}

        


	}
}
