/*
 * Tilts the canon about z during a drag, stepping 2 degrees per drag frame toward the pointer's
 * vertical movement and clamping the angle to 0..30.
 */
using UnityEngine;
namespace Zalmera{
	public class MoveWaterCanon : MonoBehaviour {
		PickController pc;
		float currentMousePosY;
		// Use this for initialization
		void Start () {
			pc = GetComponent<PickController>();
			pc.OnMouseDown +=HandleMouseDown;
			pc.OnMouseDrag += HandleDrag;

		}

		void HandleMouseDown(){
			currentMousePosY = InputManager.Instance.GetMousePosition.y;

		}
		void HandleDrag(){
			// The stored y is refreshed only after a step, so a still pointer changes nothing; a
			// higher pointer gives a negative difference and adds 2.
			if(currentMousePosY - InputManager.Instance.GetMousePosition.y<0){
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,Mathf.Clamp(transform.localEulerAngles.z+2,0,30));
				currentMousePosY = InputManager.Instance.GetMousePosition.y;

			}else if(currentMousePosY - InputManager.Instance.GetMousePosition.y>0){
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,Mathf.Clamp(transform.localEulerAngles.z-2,0,30));
				currentMousePosY = InputManager.Instance.GetMousePosition.y;
			}
		}
	}
}
