/*
 * Switches a flashlight between a folded and a drag pose and adapts it to the container it lands
 * in.
 */
using UnityEngine;

namespace Zalmera
{
	public class Flashlight : MonoBehaviour {

        public Transform tr;
        public float angleOnDrag;
		public float angleOnFold;
		private PickController pc;

        [Header("BoxCollider Settings")]
		public BoxColliderSize DefaultSize;
		public BoxColliderSize OnClickSize;


        [System.Serializable]
		public class BoxColliderSize
		{
			public Vector2 offset;
			public Vector2 size;
		}
        
        void Start()
        {
			pc = GetComponent<PickController>();
			// Starts folded; a mouse down turns it to angleOnDrag and swaps in the click collider
			// size.
			tr.localRotation = Quaternion.Euler(0f,0f,angleOnFold);

            pc.OnMouseDown += HandleMouseDown;
            pc.OnWasAccepted += HandleWasAccepted;
			pc.OnWasRemoved += HandleWasRemoved;
			// Removal and discarding share one handler, which re-enables the switch collider.
			pc.OnWasDiscarded += HandleWasRemoved;
        }

        private void HandleMouseDown()
        {
			transform.localScale = Vector3.one;
			tr.localRotation = Quaternion.Euler(0f,0f,angleOnDrag);

			GetComponent<BoxCollider2D>().size = OnClickSize.size;
			GetComponent<BoxCollider2D> ().offset = OnClickSize.offset;
        }

        private void HandleWasAccepted(Container cont)
        {

            // Inside a locker, only local x is pinned to 0.05; y and z are kept.
            if (cont.tagName == TagName.Locker) 
            {
                    transform.localPosition = new Vector3(0.05f, transform.localPosition.y, transform.localPosition.z);
            }

            if (cont.tagName == TagName.ShelfItem)
            {
					// In the Gym scene a shelf keeps the drag angle; the collider is reset either
					// way.
					if (ScreenManager.Instance.SelectedScene != Scene.Type.Gym) {
						tr.localRotation = Quaternion.Euler(0f,0f,angleOnFold) ;
					}
                    GetComponent<BoxCollider2D>().size = DefaultSize.size;
					GetComponent<BoxCollider2D>().offset = DefaultSize.offset;
            }
            else if (cont.tagName == TagName.CharHandR)
            {
                // The right hand mirrors the light on x.
                transform.localScale = new Vector3(-1, 1, 1);
            }

            if (cont.tagName == TagName.CharHandL || cont.tagName == TagName.CharHandR)
            {
                // Hands inside a helicopter or truck turn the light off and lock the switch; a
                // left hand there also undoes any mirroring.
                if (cont.GetComponentInParent<Helicopater>() != null || cont.GetComponentInParent<TruckContainer>() != null)
                {
                    if (GetComponentInChildren<SwitchHandler>().isOn)
                    {
                        GetComponentInChildren<SwitchHandler>().HandleMouseDown();
                    }
					GetComponentInChildren<SwitchHandler>().GetComponent<BoxCollider2D>().enabled = false;
                    if (cont.tagName == TagName.CharHandL)
                    {
                        transform.localScale = Vector3.one;
                    }
                }
            }

			// Every non-hand container also turns the light off and locks its switch. If the
			// switch is on, its own HandleMouseDown is called, which is the same path a click on
			// it takes.
			if (cont.tagName != TagName.CharHandL && cont.tagName != TagName.CharHandR)
			{
				if (GetComponentInChildren<SwitchHandler>().isOn)
				{
					GetComponentInChildren<SwitchHandler>().HandleMouseDown();
				}
				GetComponentInChildren<SwitchHandler>().GetComponent<BoxCollider2D>().enabled = false;
			}
        }

		private void HandleWasRemoved(Container cont)
		{
			GetComponentInChildren<SwitchHandler>().GetComponent<BoxCollider2D>().enabled = true;
		}
	}
}
