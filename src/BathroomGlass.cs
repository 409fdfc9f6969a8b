/*
 * Adjusts a picked glass item's local position when a Container accepts it. A locker pushes it
 * slightly forward in z, and a shelf in the control room scene sets its y to 0.1.
 */
using UnityEngine;

namespace Zalmera
{
	public class BathroomGlass : MonoBehaviour
	{

		PickController pc;

		void Start ()
		{
			pc = GetComponent<PickController> ();
			pc.OnWasAccepted += HandleWasAccepted;
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, -0.02f);
		}

		void HandleWasAccepted (Container con)
		{
			if (con.tagName == TagName.Locker)
			{
				// ChangeZ runs 0.1 s later and subtracts 0.01 from z. For example, the starting z
				// of -0.02 becomes -0.03.
				Invoke ("ChangeZ", 0.1f);
			}
			if (con.tagName == TagName.ShelfItem && ScreenManager.Instance.SelectedScene == Scene.Type.ControlRoom)
			{
					transform.localPosition = new Vector3 (transform.localPosition.x, 0.1f, transform.localPosition.z);
			}
		}

		void ChangeZ()
		{
			transform.localPosition = transform	.localPosition + new Vector3 (0.0f, 0.0f, -0.01f);
		}
	}
}
