/*
 * Ties a draggable hose nozzle to its socket. Start subscribes to the PickController's input and
 * container events, and dragging keeps the nozzle inside a local rectangle while the rope follows
 * it. With isWaterPipe set, pressing starts the particles, the looped sound and WaterLevel
 * draining if water remains, and releasing stops them all. Otherwise the nozzle can go into a
 * sleeping character's mask slot, and currentChar then holds that character's visibility and press
 * subscriptions until the nozzle leaves. A release outside any Container returns it to the socket.
 */
using UnityEngine;

namespace Zalmera {
	public class LimitingTheHose : MonoBehaviour {


		public Container socket;
		public float upperlimitY;
		public float lowerlimitY;
		public float leftlimitX;
		public float rightlimitX;
		public Transform lineRenderer;
		public AudioClip sound1;
		public AudioClip sound2;
		AudioController ac1;
		public AudioController ac2;
		PickController pc;
		public RopeController rc;
		public bool isWaterPipe;
		public WaterLevel wL;
		public SpriteRenderer ambulanceBg;
		CharController currentChar;
		public void Start () {
			pc  = GetComponent<PickController>();
			pc.OnMouseDrag += HandleMouseDrag;
			pc.OnMouseUp +=HandleMouseUp;
			pc.OnMouseDown +=HandleMouseDown;
			pc.OnWasAccepted +=HandleWasAccepted;
			pc.OnWasDiscarded +=HandleWasDiscarded;
			pc.OnWasRemoved +=HandleWasRemoved;
			// A nozzle that starts without a parent Container is run through HandleMouseUp once,
			// so it begins docked in the socket.
			if(GetComponentInParent<Container>()==null){
				HandleMouseUp ();	
			}
			rc.MoveRope (this.transform.position);
			if(sound1){
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1? sound1.name: "no sound",1f, false , transform, true);
			}
			if(sound2){
				// The second clip loops, so it is started once and muted here; the press and
				// release handlers then only toggle Mute.
				ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2? sound2.name: "no sound",1f, true , transform, true);
				ac2.Play();
				ac2.Mute=true;
			}
		}
		void HandleMouseUp(){
			if(isWaterPipe){
				GetComponentInChildren<ParticleSystem>().Stop();
				if (ac2 != null) ac2.Mute=true;
				lineRenderer.localPosition = new Vector3(lineRenderer.localPosition.x,lineRenderer.localPosition.y,-0.01f);
				wL.waterPipeOn =false;
				wL.StopDraining();
				lineRenderer.GetComponent<LineRenderer> ().sortingOrder = 953;
			}
			// Only a drop outside a Container resets the nozzle and returns it to the socket;
			// drops into a Container go through HandleWasAccepted.
			if(transform.parent==null || transform.parent.GetComponent<Container>() ==null ){
				transform.localEulerAngles = Vector3.zero;
				transform.localScale =Vector3.one;
				socket.Receive(pc);
			}
		}
		void HandleMouseDown(){
			transform.eulerAngles = Vector3.zero;
			transform.localScale = Vector3.one;

			if(isWaterPipe && wL.isThereWater){
				GetComponentInChildren<ParticleSystem>().Play();
				if (ac2 != null) ac2.Mute=false;
				wL.waterPipeOn = true;
				wL.DrainingWater();
			}
			if(!isWaterPipe){
					ambulanceBg.sortingOrder = 950;
			}
			// Pressing the nozzle takes it off the character, so the visibility handler is removed
			// here and cannot move it later.
			if(currentChar!= null){
				
				currentChar.visibilityObject.GetComponent<Visibiliti>().OnVisibility -= (HandleVisibility);
				currentChar = null;
			}
		}
		void HandleMouseDrag(){
			if(isWaterPipe){
				pc.SetSortingOrderTo(953,"S_PICK");
				lineRenderer.GetComponent<LineRenderer> ().sortingOrder = 953;
			}else{
				pc.SetSortingOrderTo(952,"S_PICK");
				lineRenderer.GetComponent<LineRenderer> ().sortingOrder = 951;
				lineRenderer.GetComponent<LineRenderer> ().sortingLayerName= "S_PICK";
			}
			// Clamps x into leftlimitX..rightlimitX and y into lowerlimitY..upperlimitY before the
			// rope update; e.g. with x limits -2..2, an x of 3.1 becomes 2.
			transform.localPosition = new Vector3 ( 		Mathf.Clamp(transform.localPosition.x,leftlimitX,rightlimitX),
																Mathf.Clamp(transform.localPosition.y,lowerlimitY,upperlimitY),
															   transform.localPosition.z);
			rc.MoveRope (this.transform.position);
			if(isWaterPipe){
				// To the right of the socket's parent the nozzle turns 90 degrees and mirrors on
				// x; otherwise it turns -90 at normal scale.
				if(socket.transform.parent.position.x - transform.position.x<0){
					transform.localEulerAngles = new Vector3(0,0,90);
					transform.localScale = new Vector3(-1,1,1);
				}else{
					transform.localEulerAngles = new Vector3(0,0,-90);
					transform.localScale = new Vector3(1,1,1);
				}
			}
		}

		void HandleWasAccepted(Container con){
			// A mask slot keeps the nozzle only when its character is SLEEPING; any other stance
			// discards it back to the socket.
			if(con.tagName==TagName.CharMask){
				if(con.GetComponentInParent<CharController>().CurrentStance != CharController.StanceTypes.SLEEPING){
					con.Discard(pc);
					socket.Receive(pc);
					socket.Receive(pc);
					return;
				}else{

					if(ambulanceBg!=null){
						ambulanceBg.sortingOrder = 951;
					}
					if (ac1 != null) ac1.Play();
					transform.localEulerAngles = Vector3.zero;
					transform.localScale = new Vector3(0.8f,0.8f,1);
					// Subscribing only while no character is tracked keeps a repeated accept from
					// adding the handlers twice.
					if(currentChar==null){
						currentChar = GetComponentInParent<CharController>();

						if(currentChar.CharType != CharController.CharacterType.TEENGIRL &&	currentChar.CharType != CharController.CharacterType.TEENBOY){
							transform.localPosition = new Vector3(-0.06f,-0.15f,transform.localPosition.z);
						}
						currentChar.visibilityObject.GetComponent<Visibiliti>().OnVisibility += (HandleVisibility);
						currentChar.GetComponent<PickController>().OnMouseDown += (HandleMouseDownChar);
					}
				}
			}
			if(con.tagName== TagName.WaterPipe){
				transform.localEulerAngles = Vector3.zero;
				transform.localScale = Vector3.one;
			}
		}
		void HandleWasDiscarded(Container con){
			GetComponent<example>().HandleUp();
			socket.Receive(pc);
			if(currentChar!= null && currentChar.GetComponentInParent<HandleSleepingCharacter>()==null){
			
				currentChar.visibilityObject.GetComponent<Visibiliti>().OnVisibility -= (HandleVisibility);
								currentChar = null;
			}
		}
		void HandleWasRemoved(Container con){
			if(currentChar!= null){
				currentChar.visibilityObject.GetComponent<Visibiliti>().OnVisibility -= (HandleVisibility);
				currentChar.GetComponent<PickController>().OnMouseDown -= (HandleMouseDownChar);
				currentChar = null;
			}
		}

		/// <summary>
		/// When hidden, the nozzle moves under the socket's parent at an offset chosen by teen
		/// type; when visible, tracking ends unless a HandleSleepingCharacter is a parent.
		/// </summary>
		void HandleVisibility(bool visible){
			if (visible) {
			
				if(currentChar!= null && currentChar.GetComponentInParent<HandleSleepingCharacter>()==null){
				
					currentChar.visibilityObject.GetComponent<Visibiliti>().OnVisibility -= (HandleVisibility);
					currentChar = null;
					return;
				}

			} else {
				pc.transform.SetParent (socket.transform.parent);
				if(currentChar.CharType == CharController.CharacterType.TEENGIRL ||	currentChar.CharType == CharController.CharacterType.TEENBOY){
					transform.localPosition = new Vector3(-1.595f,-0.06f,transform.position.z);
				}else {
					transform.localPosition = new Vector3(-1.45f,-0.06f,transform.position.z);
				}
				transform.localEulerAngles = new Vector3(0,0,-90);
			}
		}
		/// <summary>
		/// Pressing the character it is on drops both subscriptions and sends the nozzle back to
		/// the socket.
		/// </summary>
		public void HandleMouseDownChar(){
	
			if(currentChar){
				currentChar.GetComponent<PickController>().OnMouseDown -= (HandleMouseDownChar);
				currentChar.visibilityObject.GetComponent<Visibiliti>().OnVisibility -= (HandleVisibility);
			}
			GetComponent<example>().HandleUp();
			socket.Receive(pc);
		}

	}
}
