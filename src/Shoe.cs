/*
 * A pair of shoes that is worn as two sprites. On a character's feet slot (TagName.CharFeet) the
 * worn sprites leftShoeOn and rightShoeOn show and the pair sprite (shoesOff, if set) hides; picked
 * up or put anywhere else it shows as a pair again. LegCast hides one worn sprite under a cast.
 */
using UnityEngine;

namespace Zalmera
{
	public class Shoe : MonoBehaviour
	{
		public SpriteRenderer leftShoeOn;
		public SpriteRenderer rightShoeOn;
		public SpriteRenderer shoesOff;

		PickController pc;

		void Start ()
		{
			pc = GetComponent<PickController> ();
			if (pc != null) {
				pc.OnWasAccepted += HandleWasAccepted;
				pc.OnMouseDown += HandleMouseDown;
				pc.OnWasDiscarded += HandleWasDiscarded;
			}

			Container con = GetComponentInParent<Container> ();
			Wear (con != null && con.tagName == TagName.CharFeet);
		}

		void HandleWasAccepted (Container con)
		{
			Wear (con.tagName == TagName.CharFeet);
		}

		void HandleMouseDown ()
		{
			Wear (false);
		}

		void HandleWasDiscarded (Container con)
		{
			Wear (false);
		}

		void Wear (bool on)
		{
			if (leftShoeOn != null)
				leftShoeOn.enabled = on;
			if (rightShoeOn != null)
				rightShoeOn.enabled = on;
			if (shoesOff != null)
				shoesOff.enabled = !on;
		}
	}
}
