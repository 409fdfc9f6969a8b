/*
 * Lays out a pair of shoe child transforms on a character's feet container, driven by
 * PickController drag and drop events. Start subscribes the handlers and, if the item already sits
 * under a CharFeet container, runs the accept path at once. Accepting binds to the parent
 * CharController's stance event. Each stance change then places the shoes as standing or sitting,
 * using heel points from the parent Feet component with scale and angle chosen by character type.
 * Picking up, releasing away from the feet, or being discarded resets the shoes to a folded
 * side-by-side layout.
 */
using UnityEngine;

namespace Zalmera{
	public class AutShoeItem : MonoBehaviour {

		private PickController pc;
		private CharController currentCharacter;

		public Transform rightShoe;
		public Transform leftShoe;

		public bool useCustomRotation;
		public float customRotation;

		private BoxCollider2D bc2d;
		public bool putShoeAboveCloth;

		public bool setOnDummy;

		public bool useCustomOnlyOnLeft;
		public float customRotationOnLeft;
		public bool setRightShoe;

		private float rotation;

		private float shoeZPosition;

		void Start () {
			pc = GetComponent<PickController>();
			bc2d = GetComponent<BoxCollider2D>();

			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnWasRemoved += HandlWasRemoved;
			pc.OnMouseDown += HandleMouseDown;
			pc.OnMouseUp += HandleMouseUp;
			pc.OnWasDiscarded += HandleWasDiscarded;


			if(putShoeAboveCloth){
				// This z offset is used for standing on non-dummy characters and for sitting on
				// every character.
				shoeZPosition = 0.02f;
			}else{
				shoeZPosition = 0.0f;
			}


			if(GetComponentInParent<Container>() != null){
				if(GetComponentInParent<Container>().tagName == TagName.CharFeet  ){
					HandleWasAccepted(GetComponentInParent<Container>());
					HandleChangeState(GetComponentInParent<CharController>().CurrentStance);
				}
			}

		}

		/// <summary>
		/// Scale by character type is 1 for DAD, 0.9 for MOM, 0.67 for teens and 0.6 for GIRL or
		/// BOY. Any other type keeps the current scale.
		/// </summary>
		void ChangeScale(){
			if(currentCharacter.CharType == CharController.CharacterType.DAD){
				transform.localScale = new Vector3 (1f, 1f, 1f);
			}else if(currentCharacter.CharType == CharController.CharacterType.MOM){
				transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
			}else if(currentCharacter.CharType == CharController.CharacterType.TEENBOY || currentCharacter.CharType == CharController.CharacterType.TEENGIRL){
				transform.localScale = new Vector3 (0.67f, 0.67f, 0.67f);
			}else if( currentCharacter.CharType == CharController.CharacterType.GIRL || currentCharacter.CharType == CharController.CharacterType.BOY){
				transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
			}
		}

		/// <summary>
		/// Adult and teen types use 9 degrees unless useCustomRotation supplies customRotation.
		/// GIRL and BOY always use 29 and ignore the custom value. Any other type keeps the
		/// previous rotation.
		/// </summary>
		void ChangeRotation(){
			if(currentCharacter.CharType == CharController.CharacterType.DAD){
				rotation = 9f;
				if(useCustomRotation){
					rotation = customRotation;
				}

			}else if(currentCharacter.CharType == CharController.CharacterType.MOM){
				rotation = 9f;
				if(useCustomRotation){
					rotation = customRotation;
				}
			}else if(currentCharacter.CharType == CharController.CharacterType.TEENBOY || currentCharacter.CharType == CharController.CharacterType.TEENGIRL){
				rotation = 9f;
				if(useCustomRotation){
					rotation = customRotation;
				}
			}else if( currentCharacter.CharType == CharController.CharacterType.GIRL || currentCharacter.CharType == CharController.CharacterType.BOY){
				rotation = 29f;
			}
		}

		void HandleMouseDown(){
			transform.localScale = Vector3.one;

			ChangeToFolded();
		}

		/// <summary>
		/// On release the shoes fold unless their parent container is CharFeet; in that case the
		/// accept and stance handlers place them instead.
		/// </summary>
		void HandleMouseUp(){

			if(GetComponentInParent<Container>() != null){
				if(GetComponentInParent<Container>().tagName != TagName.CharFeet){
					HandleMouseDown();
				}
			}else{
				HandleMouseDown();
			}
		}

		void HandleWasAccepted(Container cont){
			if(cont.tagName == TagName.CharFeet){
				
				// Unsubscribing from the previous character first keeps a single stance
				// subscription at a time.
				if(currentCharacter != null){
					currentCharacter.OnChangeState -= HandleChangeState;
				}
				// A second child on the feet means another item is already there, so the child at
				// index 0 is discarded.
				if(cont.transform.childCount > 1){
					cont.Discard(cont.transform.GetChild(0).GetComponent<PickController>());
				}
				currentCharacter = GetComponentInParent<CharController>();
				currentCharacter.OnChangeState += HandleChangeState;
				HandleChangeState(GetComponentInParent<CharController>().CurrentStance);
				ChangeScale();
				// On a real character the collider is turned off once the shoes are worn. On a
				// dummy it stays enabled.
				if(!currentCharacter.isDummy){
					bc2d.enabled = false;
				}
                ChangeScale();

            }
            
		}

		void HandlWasRemoved(Container cont){
			if(cont.tagName == TagName.CharFeet){
				currentCharacter.OnChangeState -= HandleChangeState;
				currentCharacter = null;
			}
		}

		void HandleWasDiscarded(Container cont){
			
			HandleMouseDown();

			if(cont.tagName == TagName.CharFeet){
				// Leaving the feet lifts the item 0.5 local units and drops the character binding
				// before the ground check below.
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y + .5f,transform.localPosition.z);
				currentCharacter.OnChangeState -= HandleChangeState;
				currentCharacter = null;
				bc2d.enabled = true;
			}

			//check that new container is not water, if it is no reason to fall to the ground.
			RaycastHit2D hit = Utilities.Ray2DCustomDown(pc.interactLayers,pc.PolyColliderObj.bounds.min);

			// If nothing on interactLayers lies below the collider's lower corner, the item is
			// moved so its collider bottom sits at world y 0. For example, a pivot at y 2 with
			// bounds.min.y 1.4 gives newY 0.6. A negative result is replaced by 0.3.
			if(hit.collider == null){
				hit = Physics2D.Raycast(pc.PolyColliderObj.bounds.min,Vector2.up, Mathf.Infinity, (int)pc.interactLayers);
				float newY = transform.position.y - pc.PolyColliderObj.bounds.min.y;
				
				if(newY <0){newY = 0.3f;}
				
				transform.position = new Vector3(transform.position.x,newY,transform.position.z);
			}
		}

		void HandleChangeState(CharController.StanceTypes stance){

			transform.localScale = Vector3.one;
			if(stance == CharController.StanceTypes.STANDING){
				ChangeToStanding();
			}else if(stance == CharController.StanceTypes.SITTING){
				
				ChangeToSitting();
			}

			// For a dummy with setOnDummy, fixed offsets override the stance layout and place the
			// shoes 0.2 either side of centre.
			if(setOnDummy && currentCharacter.isDummy){
				transform.localScale = Vector3.one;
				transform.localPosition = new Vector3(0.012f,0.043f,transform.localPosition.z);
				rightShoe.localPosition = new Vector3(-0.2f,0f,0f);
				leftShoe.localPosition = new Vector3(0.2f,0f,0f);
			}

		}

		void ChangeToStanding(){
			Feet szC = transform.parent.GetComponent<Feet>();

			ChangeScale();
			leftShoe.localScale = new Vector3(-1f,1f,1f);

			if(!currentCharacter.isDummy){
				// The left shoe mirrors the right heel x and is flipped by its -1 x scale, so one
				// heel value places both shoes.
				rightShoe.localPosition = new Vector3(szC.standingRightHeelPointX,0,shoeZPosition);
				leftShoe.localPosition = new Vector3(-szC.standingRightHeelPointX,0,shoeZPosition);
			}else{
				rightShoe.localPosition = new Vector3(szC.standingRightHeelPointX,0,0f);
				leftShoe.localPosition = new Vector3(-szC.standingRightHeelPointX,0,0f);
			}

			rightShoe.localEulerAngles = new Vector3(0,0,0);
			leftShoe.localEulerAngles = new Vector3(0,0,0);
		}

		void ChangeToSitting(){

			Feet szC = transform.parent.GetComponent<Feet>();

			ChangeScale();
			leftShoe.localScale = new Vector3(-1f,1f,1f);

			rightShoe.localPosition = new Vector3(szC.sittingRightHeelPoint.x,szC.sittingRightHeelPoint.y,shoeZPosition);
			leftShoe.localPosition = new Vector3(-szC.sittingRightHeelPoint.x,szC.sittingRightHeelPoint.y,shoeZPosition);
			ChangeRotation();
			rightShoe.localEulerAngles = new Vector3(0,0,rotation);
			// By default the left shoe takes the mirrored angle, for example 9 and -9. With
			// useCustomOnlyOnLeft, adult and teen types set customRotationOnLeft and nudge the
			// left shoe by (0.03, 0.01), and also the right by (-0.03, 0.01) when setRightShoe is
			// on. For GIRL and BOY the left angle is not touched here.
			if(!useCustomOnlyOnLeft){
				leftShoe.localEulerAngles = new Vector3(0,0,-rotation);
			}else if(currentCharacter.CharType != CharController.CharacterType.GIRL && currentCharacter.CharType != CharController.CharacterType.BOY){
				leftShoe.localEulerAngles = new Vector3(0,0,customRotationOnLeft);
				leftShoe.localPosition += new Vector3(0.03f,0.01f,0);
				if(setRightShoe){
					rightShoe.localPosition += new Vector3(-0.03f,0.01f,0);
				}
			}

		}

		/// <summary>
		/// The folded layout uses fixed local positions with unit scale and no rotation. The left
		/// shoe's -0.01 z separates it in depth from the right.
		/// </summary>
		void ChangeToFolded(){

			rightShoe.localScale = Vector3.one;
			rightShoe.localEulerAngles = new Vector3(0,0,0);
			rightShoe.localPosition = new Vector3(0.4f,0.1f,0);
			leftShoe.localScale = Vector3.one;
			leftShoe.localEulerAngles = new Vector3(0,0,0);
			leftShoe.localPosition = new Vector3(0.5f,0,-0.01f);

		}
	}
}
