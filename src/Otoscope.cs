/*
 * Aims the instrument at the nearest glasses slot while dragging and drives its sound. Each drag
 * frame scans all characters for an active glasses container within 2 units horizontally and 0.8
 * vertically and keeps the closest one. The scale is then flipped toward it. Within 1.3 units the
 * sound starts if LoopTheSound is set, and beyond that it stops. Placing it in a hand plays the
 * sound and applies a hand-specific offset.
 */
using UnityEngine;

namespace Zalmera{
public class Otoscope : MonoBehaviour {
		PickController pc;
		public AudioClip sound;
		AudioController ac;
		public bool flip;
		public bool LoopTheSound;
		Transform selectedGlasses;
		Transform rotateThis;
		bool dontFaceTheCarachter;
		bool active;
		// Use this for initialization
		void Start () {
		pc = GetComponent<PickController>();
		pc.OnWasAccepted +=HandleWasAccepted;
		pc.OnMouseUp += HandleMouseUp;
		pc.OnMouseDrag += HandleDrag;
		rotateThis = GetComponent<Transform>();
		ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound? sound.name: "no sound",1f, true , transform, true);

	}

		void HandleDrag(){
			float distance = 99999f;

			// distance starts at 99999, so the first match inside the box always wins;
			// selectedGlasses is not cleared between frames.
			foreach(CharController character in GameManager.Instance.allCharacters){
				if(Mathf.Abs(character.Glasess.container.transform.position.x - transform.position.x)<2 ){
					if(Mathf.Abs(character.Glasess.container.transform.position.y - transform.position.y)<0.8f && character.Glasess.container.gameObject.activeInHierarchy && Vector2.Distance(character.Glasess.container.transform.position,transform.position) < distance){
						distance = Vector2.Distance(character.Glasess.container.transform.position,transform.position);
						selectedGlasses = character.Glasess.container.transform;
					}
				}

			}
			if(selectedGlasses!=null){
				if(!dontFaceTheCarachter){
					if(selectedGlasses.position.x - transform.position.x>0 && selectedGlasses.position.y - transform.position.y>0){


						transform.localScale = flip? new Vector3(1,1,1): new Vector3(-1,1,1);
					}else{
						transform.localScale = flip? new Vector3(-1,1,1): new Vector3(1,1,1);
					}
				}
				// active starts the sound once per approach, not every frame.
				if(distance<1.3f && !active){
					if(LoopTheSound){
						ac.Play();
					}
			
					active =true;

				}else if(distance>1.3f){
					StopAllCoroutines();
					ac.Stop();
					active = false;
				}

			}

			}
		void HandleWasAccepted(Container con){
			if(con.tagName==TagName.AmbulanceShelf){
				transform.localScale = new Vector3(1,1,1);
			}else if(con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR){
				ac.Play();
			}
			if(con.tagName == TagName.CharHandR){
				// The right-hand mirror is applied 0.01 s later through Invoke.
				Invoke("TurnIt",0.01f);
				transform.localPosition = new Vector3(-0.15f,0.19f,transform.localPosition.z);
			}else if(con.tagName == TagName.CharHandL){
				transform.localScale = Vector3.one;
				transform.localPosition = new Vector3(0.15f,0.19f,transform.localPosition.z);
			}
		}
		void HandleMouseUp(){
			if(	transform.parent!= null && transform.parent.GetComponent<Container>()==null ||
				transform.parent == null){
						transform.localEulerAngles = new Vector3(0,0,0);

				ac.Stop();
			}
		}

		void TurnIt(){
			transform.localScale = new Vector3(-1,1,1);
		}
		}
}
