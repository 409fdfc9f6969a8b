/*
 * Fits the cylinder to where it lands. In a character's OxygenCilinder slot it shows its first
 * child's sprite, moves its second child forward in z, and scales and positions itself by
 * character type. In a hand it only scales and steps back in z. Press, discard and removal undo
 * these changes.
 */
using UnityEngine;

namespace Zalmera {
	public class OxygenCilinder : MonoBehaviour {
		PickController pc;
		CharController currentCharacter;
		// Use this for initialization
		void Start () {
			pc = GetComponent<PickController>();
			pc.OnMouseDown += HandleMouseDown;
			pc.OnWasDiscarded += HandleWasDiscarded;
			pc.OnWasAccepted +=HandleWasAccepted;
			pc.OnWasRemoved += HandleWasDiscarded;
		}
		void HandleMouseDown(){
			transform.localScale = Vector3.one;
			transform.localEulerAngles = Vector3.zero;
			transform.GetChild(1).transform.localPosition = Vector3.zero;

			// Bounds are recalculated after the reset so picking matches the restored size.
			pc.RecalculateBounds();
		}

		/// <summary>
		/// Shared by discard and removal; hides the first child's sprite again and zeroes z.
		/// </summary>
		void HandleWasDiscarded(Container con){
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,0);
			transform.localEulerAngles = Vector3.zero;
			transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
			transform.GetChild(1).transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
		}

		void HandleWasAccepted(Container con){
			if(con.tagName==TagName.OxygenCilinder && con.GetComponentInParent<CharController>()!=null){
				currentCharacter = con.GetComponentInParent<CharController>();
				transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
				transform.GetChild(1).transform.localPosition = new Vector3(0,0,0.06f);
				scaleTeenKid(0.75f,0.85f);
			}
			if(con.tagName==TagName.CharHandL || con.tagName==TagName.CharHandR){
				currentCharacter= con.GetComponentInParent<CharController>();
				onlyScaleTeenKid(0.8f,0.67f);
			}
		}

		/// <summary>
		/// Teens get the teen factor at y 0.34, boys and girls the kid factor at y 0.3; e.g. a teen
		/// in the slot scales to 0.75.
		/// </summary>
		void scaleTeenKid(float teen,float kid){
			if(currentCharacter.CharType == CharController.CharacterType.TEENBOY || currentCharacter.CharType == CharController.CharacterType.TEENGIRL){
				transform.localScale= new Vector3(teen,teen,1);
				transform.localPosition = new Vector3(0,0.34f,0);
			}else if(currentCharacter.CharType == CharController.CharacterType.BOY || currentCharacter.CharType == CharController.CharacterType.GIRL){
				transform.localScale= new Vector3(kid,kid,1);
				transform.localPosition = new Vector3(0,0.3f,0);
			}
		}
		/// <summary>
		/// Unlike scaleTeenKid this keeps x and y and subtracts 0.03 from z.
		/// </summary>
		void onlyScaleTeenKid(float teen,float kid){
			if(currentCharacter.CharType == CharController.CharacterType.TEENBOY || currentCharacter.CharType == CharController.CharacterType.TEENGIRL){
				transform.localScale= new Vector3(teen,teen,1);
				transform.localPosition -= new Vector3(0,0,0.03f);
			}else if(currentCharacter.CharType == CharController.CharacterType.BOY || currentCharacter.CharType == CharController.CharacterType.GIRL){
				transform.localScale = new Vector3(kid,kid,1);
				transform.localPosition -= new Vector3(0,0,0.03f);
			}
		}
	}
}
