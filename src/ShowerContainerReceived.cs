/*
 * Watches a shower container. Whenever a character enters or leaves while either tap runs, bubbles
 * under that character are cleared. The first mouse-down on the received character unsubscribes
 * itself, switches off each running tap and the side jets, and opens the door if it is closed,
 * using the same toggles the player would use. Each toggle is called only when that part is on,
 * because the toggles flip state rather than set it.
 */
using UnityEngine;

namespace Zalmera{
	public class ShowerContainerReceived : MonoBehaviour {
		public ShowerTap hot, cold;
		public BathroomDoorToggle bathroomDoor;
		public ShowerMassageTap sideJets;
		private Container con;
		private PickController currentChar;
		void Start(){
			con = GetComponent<Container> ();
			con.OnReceivedObject += HandleReceivedObject;
			con.OnRemovedObject += HandleRemovedObject;
		}

		private void HandleReceivedObject(PickController pc){
			currentChar = pc;
			currentChar.OnMouseDown+=HandleCharMouseDown;
			if(pc.GetComponentInChildren<BubbleEmiting> ()!=null)
			{
				if (hot.isOn || cold.isOn)
				{
					pc.GetComponentInChildren<BubbleEmiting>().ClearOnWater();
				}
			}
		}

		private void HandleRemovedObject(PickController pc){
			if(pc.GetComponentInChildren<BubbleEmiting> ()!=null)
			{
				if (hot.isOn || cold.isOn)
				{
					pc.GetComponentInChildren<BubbleEmiting>().ClearOnWater();
				}
			}
		}

		/// <summary>
		/// currentChar is cleared here, so a second mouse-down without a new receive is not
		/// handled.
		/// </summary>
		private void HandleCharMouseDown(){
			currentChar.OnMouseDown -= HandleCharMouseDown;
			currentChar = null;
			if (hot.isOn) {
				hot.HandleOnMouseUp ();
			}
			if (cold.isOn) {
				cold.HandleOnMouseUp ();
			}
			if (bathroomDoor.closed) {
				bathroomDoor.HandleMouseDown ();
			}
			if (sideJets.isOn) {
				sideJets.HandleMouseDown ();
			}
		}
	}
}
