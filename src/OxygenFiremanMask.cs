/*
 * Keeps the mask upright at unit scale. While it sits in a non-dummy character's mask slot, that
 * character's mouth slot and face container accept nothing else. Removal or discard reopens them,
 * and on a dummy the mask is just offset downward.
 */
using UnityEngine;

namespace Zalmera {
	public class OxygenFiremanMask : MonoBehaviour {
		PickController pc;
		public AudioClip sound1;
		AudioController ac1;
		// Use this for initialization
		void Start () {
			pc = GetComponent<PickController>();
			pc.OnMouseDown +=HandleMouseDown;
			pc.OnWasAccepted +=HandleWasAccepted;
			pc.OnWasRemoved += HandleWasRemovedDiscarded;
			pc.OnWasDiscarded += HandleWasRemovedDiscarded;
			if(sound1){
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1? sound1.name: "no sound",1f, false , transform, true);
			}
		}
		void HandleMouseDown(){
			transform.localEulerAngles = Vector3.zero;
			transform.localScale = Vector3.one;
		}
		void HandleWasAccepted(Container con){
			transform.localEulerAngles = Vector3.zero;
			transform.localScale = Vector3.one;
			if(con.tagName==TagName.CharMask){
				if (ac1 != null) ac1.Play();
				if(!con.GetComponentInParent<CharController>().isDummy){
					// Both flags must be cleared in the shared removal and discard handler, or the
					// mouth and face stay locked.
					con.GetComponentInParent<CharController>().Mouth.container.DoNotAcceptAnything = true;
					con.GetComponentInParent<CharController>().GetComponentInChildren<FaceOnChar>().GetComponent<Container>().DoNotAcceptAnything = true;
				}else{
					transform.localPosition = new Vector3(0,-0.1f,0);
				}
			}
		}
		void HandleWasRemovedDiscarded(Container con){
			transform.localEulerAngles = Vector3.zero;
			transform.localScale = Vector3.one;
			if(con.tagName==TagName.CharMask && !con.GetComponentInParent<CharController>().isDummy){
				con.GetComponentInParent<CharController>().Mouth.container.DoNotAcceptAnything = false;
				con.GetComponentInParent<CharController>().GetComponentInChildren<FaceOnChar>().GetComponent<Container>().DoNotAcceptAnything = false;
			}
		}
	}
}
