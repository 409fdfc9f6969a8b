/*
 * Accepted into an outfit slot, the suit locks the feet, accessory and neck containers, strips
 * gloves, leg casts, neck and accessory items, hides the feet containers, and shrinks for teens
 * after 0.1 s. On discard it unlocks those containers and shows the feet only if no Bandage or
 * ProtectiveSuit remains in the outfit.
 */
using UnityEngine;

namespace Zalmera {
	public class ProtectiveSuit : MonoBehaviour {
		PickController pc;
		CharController currentCharacter;
		// Use this for initialization
		void Start () {
			pc = GetComponent<PickController>();
			pc.OnWasAccepted +=HandleWasAccepted;
			pc.OnWasDiscarded +=HandleWasDiscarded;

		}



		void HandleWasAccepted(Container con){
			if(con.tagName == TagName.CharOutfit){
				currentCharacter = con.GetComponentInParent<CharController>();
				HandleFeet(true);
				CheckForShoe(false);
				Invoke("changeScaleTeen",0.1f);
			}
		}

		void HandleWasDiscarded(Container con){
			if(currentCharacter!=null){
				if(currentCharacter.Outfit.container.GetComponentInChildren<Bandage>()==null && currentCharacter.Outfit.container.GetComponentInChildren<ProtectiveSuit>()==null){
					currentCharacter.Feet.container.gameObject.SetActive(true);
				} 
				HandleFeet(false);
				CheckForShoe(true);
			}
		}

		/// <summary>
		/// true locks the three slot types, false unlocks them.
		/// </summary>
		void HandleFeet(bool enable){
			foreach (Container con in currentCharacter.GetComponentsInChildren<Container>()){
				if(con.tagName == TagName.CharFeet || con.tagName == TagName.CharAccesory || con.tagName == TagName.CharNeck){
					con.DoNotAcceptAnything = enable;
				}
			}
		}
		/// <summary>
		/// Only false does anything, and the character is found through the suit's own parent.
		/// </summary>
		void CheckForShoe(bool enable){
			if(!enable){
				if(pc.GetComponentInParent<CharController>().GetComponentInChildren<BoxingGlove>()!=null){
					pc.GetComponentInParent<CharController>().GetComponentInChildren<BoxingGlove>().Discard();
				}
				if(pc.GetComponentInParent<CharController>().GetComponentInChildren<LegCast>()!=null){
					foreach (LegCast lcast in pc.GetComponentInParent<CharController>().GetComponentsInChildren<LegCast>()){
						lcast.Discard(pc.GetComponentInParent<CharController>());
					}

					}
				if(!pc.GetComponentInParent<CharController>().Neck.container.IsEmpty){
					pc.GetComponentInParent<CharController>().Neck.container.Discard(pc.GetComponentInParent<CharController>().Neck.container.GetComponentInChildren<PickController>());
				}
				foreach (Container con in currentCharacter.GetComponentsInChildren<Container>()){
					if(con.tagName == TagName.CharFeet){
						con.transform.gameObject.SetActive(enable);
					}
					if(con.tagName == TagName.CharAccesory){
						if(!con.IsEmpty){
							con.Discard(con.GetComponentInChildren<PickController>());
						}
					}
				}
			}
		}

		/// <summary>
		/// Called through Invoke 0.1 s after acceptance; other character types keep their scale.
		/// </summary>
		void changeScaleTeen(){
			if(currentCharacter.CharType == CharController.CharacterType.TEENBOY || currentCharacter.CharType == CharController.CharacterType.TEENGIRL){
				transform.localScale = new Vector3(0.69f,0.69f,1);
			}
		}
	}
}
