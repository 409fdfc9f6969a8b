/*
 * Attaches a draggable cast to one foot of a character and keeps it posed there. When
 * PickController reports a release over a container tagged CharFeet, the cast compares x positions
 * to pick the left or right slot of the character's Feet. It then hides the matching shoe sprite,
 * locks the feet container and subscribes to stance and visibility events; picking it up again
 * undoes this. While a character is held, Update and those events reposition the cast using
 * offsets for each character type and stance, and SetScale resizes it per character type.
 */
using UnityEngine;

namespace Zalmera
{
	public class LegCast : MonoBehaviour
	{
		public AudioClip audio;

		PickController pc;
		private AudioController ac;
		private CharController currentChar;
		/// <summary>
		/// These flags record which of the character's two Feet slots this cast fills. An attach
		/// sets at most one of them, and detaching clears it.
		/// </summary>
		private bool leftFoot;
		private bool rightFoot;

		private CharController.StanceTypes currentStance;
		/// <summary>
		/// While the cast is loose, its root gets x scale -1 when this is set; SetScale replaces
		/// that once the cast is attached.
		/// </summary>
		public bool isLeftCast;
		/// <summary>
		/// This becomes true only when a drop really fills a slot. The end of HandleMouseUpCollHit
		/// checks it to undo a failed attach.
		/// </summary>
		private bool isSet;

		/// <summary>
		/// This runs every frame while attached, so the pose is applied again continuously and not
		/// only when OnChangeState fires.
		/// </summary>
		private void Update ()
		{
			if (currentChar != null) {
				HandleChangeStance (currentChar.CurrentStance);
			}
		}

		private void Start ()
		{
			pc = GetComponent<PickController> ();

			pc.OnMouseUpCollHit += HandleMouseUpCollHit;
			pc.OnMouseDown += HandleMouseDown;
			pc.OnWasAccepted += HandleWasAccepted;
			// The sound controller is created even without a clip; in that case a placeholder name
			// is passed.
			ac = SoundManager.Instance.Init (SoundManager.SoundType.Effect, audio ? audio.name : "No audio", 1, false, transform);
		}

		/// <summary>
		/// When a hand container accepts the cast, it is placed 0.3 up and 0.15 to the side in
		/// local space. The left hand gets +0.15 and the right hand -0.15.
		/// </summary>
		void HandleWasAccepted (Container con)
		{
			if (con.tagName == TagName.CharHandL) {
				transform.localPosition = new Vector3 (0.15f, 0.3f, transform.localPosition.z);
			}
			if (con.tagName == TagName.CharHandR) {
				transform.localPosition = new Vector3 (-0.15f, 0.3f, transform.localPosition.z);
			}
		}

		void HandleMouseDown ()
		{
			// Picking up the cast first restores its loose orientation, then releases whichever
			// slot it held.
			isSet = false;
			if (isLeftCast) {
				transform.localScale = new Vector3 (-1, 1, 1);
			} else {
				transform.localScale = Vector3.one;
			}
			transform.GetChild (0).localScale = Vector3.one;
			transform.eulerAngles = Vector3.zero;
			transform.GetChild (0).eulerAngles = Vector3.zero;
			
			if (currentChar != null) {
				currentChar.visibilityObject.GetComponent<Visibiliti> ().OnVisibility -= HandleVisibility;
	
				// A slot is cleared only if it holds this pc and the matching local flag is set.
				// The feet container unlocks only when the other slot is also empty, so a cast on
				// the other foot keeps it locked.
				if (currentChar.GetComponentInChildren<Feet> ().leftFootCast == pc && leftFoot) {
					currentChar.GetComponentInChildren<Feet> ().leftFootCast = null;
					
					currentChar.OnChangeState -= HandleChangeStance;
					
					if (currentChar.CharType == CharController.CharacterType.BOY) {
						// For BOY, child 1 is the left shoe sprite and child 0 the right; other
						// types use the reverse. This matches the mapping used when attaching.
						currentChar.GetComponentInChildren<AutShoeItem> ().transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = true;
					} else {
						currentChar.GetComponentInChildren<AutShoeItem> ().transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = true;
					}
					
					leftFoot = false;
					if (currentChar.GetComponentInChildren<Feet> ().rightFootCast == null) {
						currentChar.Feet.container.DoNotAcceptAnything = false;
					}
				} else if (currentChar.GetComponentInChildren<Feet> ().rightFootCast == pc && rightFoot) {
					currentChar.GetComponentInChildren<Feet> ().rightFootCast = null;
					rightFoot = false;
					if (currentChar.CharType == CharController.CharacterType.BOY) {
						currentChar.GetComponentInChildren<AutShoeItem> ().transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = true;
					} else {
						currentChar.GetComponentInChildren<AutShoeItem> ().transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = true;
					}
					currentChar.OnChangeState -= HandleChangeStance;

					if (currentChar.GetComponentInChildren<Feet> ().leftFootCast == null) {
						currentChar.Feet.container.DoNotAcceptAnything = false;
					}
				}
			}
			// This is cleared in every case, so Update stops repositioning a cast that is now
			// held.
			currentChar = null;
		}

		void HandleMouseUpCollHit (Container con)
		{
			// The drop is ignored when the character has a Bandage whose parent Container is the
			// character's Outfit container.
			if ((con.GetComponentInParent<CharController> ()) && (con.GetComponentInParent<CharController> ().GetComponentInChildren<Bandage> ()) && (con.GetComponentInParent<CharController> ().GetComponentInChildren<Bandage> ().GetComponentInParent<Container> () == (con.GetComponentInParent<CharController> ().Outfit.container))) {
				return;
			}
			if (con.tagName == TagName.CharFeet) {
				// The rigidbody becomes kinematic so physics stops moving the attached cast. Every
				// failure path below sets it back.
				GetComponent<Rigidbody2D> ().isKinematic = true;
				if (con.GetComponentInParent<CharController> () != null) {
					currentChar = con.GetComponentInParent<CharController> ();
					// A dummy character is rejected: the cast forgets it and gets its physics back
					// before anything is attached.
					if (currentChar.isDummy) {
						currentChar = null;
						GetComponent<Rigidbody2D> ().isKinematic = false;
						return;
					}
					currentStance = currentChar.CurrentStance;
				}
				// SetScale is scheduled right away here, and again 0.1 s after a successful
				// attach.
				Invoke ("SetScale", 0);
				transform.GetChild (0).localScale = Vector3.one;
				// A cast left of the feet container takes the left slot; otherwise it tries the
				// right slot. For example, a cast at x 1.2 over a container at x 2 goes left.
				if (transform.position.x < con.transform.position.x) {
					if (currentChar.GetComponentInChildren<Feet> ().leftFootCast == null) {
						if (!ac.IsPlaying) {
							ac.Play ();
						}

						if (con.GetComponentInChildren<Shoe> () != null) {
							con.GetComponentInChildren<Shoe> ().leftShoeOn.enabled = false;
						}

						currentChar.GetComponentInChildren<Feet> ().leftFootCast = pc;
				
						// The child's scale was just reset to 1, so this sets its x to -1 and
						// mirrors the art for the left foot. A right-foot cast keeps x at 1.
						transform.GetChild (0).localScale = new Vector3 (-transform.GetChild (0).localScale.x, transform.GetChild (0).localScale.y, transform.GetChild (0).localScale.z);
						// The cast is parented next to the feet container so it moves with the
						// character.
						transform.parent = con.transform.parent;
						leftFoot = true;
						currentChar.Feet.container.DoNotAcceptAnything = true;
						if (currentChar.CharType == CharController.CharacterType.BOY) {
							con.GetComponentInChildren<AutShoeItem> ().transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = false;
						} else {
							con.GetComponentInChildren<AutShoeItem> ().transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = false;
						}
						isSet = true;
						currentChar.visibilityObject.GetComponent<Visibiliti> ().OnVisibility += HandleVisibility;
						currentChar.OnChangeState += HandleChangeStance;
						// This call poses the cast at once, without waiting for a stance change.
						HandleChangeStance (currentChar.CurrentStance);
						Invoke ("SetScale", 0.1f);
					}
				} else if (currentChar.GetComponentInChildren<Feet> ().rightFootCast == null) {
					if (!ac.IsPlaying) {
						ac.Play ();
					}

					if (con.GetComponentInChildren<Shoe> () != null) {
						con.GetComponentInChildren<Shoe> ().rightShoeOn.enabled = false;
					}
					currentChar.GetComponentInChildren<Feet> ().rightFootCast = pc;
					transform.parent = con.transform.parent;
					rightFoot = true;
					currentChar.Feet.container.DoNotAcceptAnything = true;
					if (!currentChar.isDummy) {
						if (currentChar.CharType == CharController.CharacterType.BOY) {
							con.GetComponentInChildren<AutShoeItem> ().transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = false;
						} else {
							con.GetComponentInChildren<AutShoeItem> ().transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = false;
						}
					}
					isSet = true;
					currentChar.visibilityObject.GetComponent<Visibiliti> ().OnVisibility += HandleVisibility;
					currentChar.OnChangeState += HandleChangeStance;
					HandleChangeStance (currentChar.CurrentStance);
					Invoke ("SetScale", 0.1f);
				}
				// The chosen slot was already taken. Pending SetScale calls are cancelled, and
				// physics and the loose transform are restored.
				if (!isSet) {
					currentChar = null;
					CancelInvoke ();
					pc.GetComponent<Rigidbody2D> ().isKinematic = false;
					if (isLeftCast) {
						transform.localScale = new Vector3 (-1, 1, 1);
					} else {
						transform.localScale = Vector3.one;
					}
					transform.GetChild (0).localScale = Vector3.one;
					transform.eulerAngles = Vector3.zero;
					transform.GetChild (0).eulerAngles = Vector3.zero;
				} else {
					// The attached cast is drawn at the feet container's sorting order.
					pc.SetSortingOrderTo (currentChar.Feet.container.GetComponent<OverriderSortOrder> ().sortingOrder, "S_PICK");
				}
			}
		}

		void HandleChangeStance (CharController.StanceTypes stance)
		{
			// Rotations are zeroed first, so a standing pose always ends untilted; only the
			// sitting branches add a tilt.
			transform.eulerAngles = Vector3.zero;
			transform.GetChild (0).eulerAngles = Vector3.zero;

			if (stance == CharController.StanceTypes.SITTING) {
				// The y is first aligned with the feet container's local y. The DAD, MOM, GIRL and
				// BOY branches then overwrite the whole local position, while the teen branches
				// use a world offset.
				transform.localPosition = new Vector3 (transform.localPosition.x, currentChar.Feet.container.transform.localPosition.y, transform.localPosition.z);
				if (currentChar.CharType == CharController.CharacterType.DAD) {
					if (leftFoot) {
						// Sitting positions use the container's local z minus 0.03. With a
						// container z of 0, a DAD left cast ends at (-0.51, -3.11, -0.03), tilted
						// 24.4 degrees.
						transform.localPosition = new Vector3 (-0.51f, -3.11f, currentChar.Feet.container.transform.localPosition.z + -0.03f);
						transform.eulerAngles = new Vector3 (0, 0, 24.4f);
					} else if (rightFoot) {
						transform.localPosition = new Vector3 (0.48f, -3.19f, currentChar.Feet.container.transform.localPosition.z + -0.03f);
						transform.eulerAngles = new Vector3 (0, 0, -18);
					}
				} else if (currentChar.CharType == CharController.CharacterType.MOM) {
					if (leftFoot) {
						transform.localPosition = new Vector3 (-0.55f, -2.93f, currentChar.Feet.container.transform.localPosition.z + -0.03f);
						transform.eulerAngles = new Vector3 (0, 0, 10);
					} else if (rightFoot) {
						transform.localPosition = new Vector3 (0.5f, -2.93f, currentChar.Feet.container.transform.localPosition.z + -0.03f);
						transform.eulerAngles = new Vector3 (0, 0, -10);
					}
				} else if (currentChar.CharType == CharController.CharacterType.GIRL || currentChar.CharType == CharController.CharacterType.BOY) {
					if (leftFoot) {
						transform.localPosition = new Vector3 (-0.35f, -1.667f, currentChar.Feet.container.transform.localPosition.z + -0.03f);
						transform.eulerAngles = new Vector3 (0, 0, 20);
					} else if (rightFoot) {
						transform.localPosition = new Vector3 (0.35f, -1.667f, currentChar.Feet.container.transform.localPosition.z + -0.03f);
						transform.eulerAngles = new Vector3 (0, 0, -22);
					}
				} else if (currentChar.CharType == CharController.CharacterType.TEENBOY || currentChar.CharType == CharController.CharacterType.TEENGIRL) {
					if (leftFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (-0.33f, 0.23f, -0.03f);
						transform.eulerAngles = new Vector3 (0, 0, 17);
					} else if (rightFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (0.33f, 0.23f, -0.03f);
						transform.eulerAngles = new Vector3 (0, 0, -17);
					}
				}
			} else if (stance == CharController.StanceTypes.STANDING) {
				// Standing uses world offsets from the feet container, mirrored in x for the right
				// foot and with no tilt. A DAD left cast with the container at (2, -1, 0) lands at
				// (1.4, -0.55, -0.03).
				transform.localPosition = new Vector3 (transform.localPosition.x, currentChar.Feet.container.transform.localPosition.y, transform.localPosition.z);
				if (currentChar.CharType == CharController.CharacterType.DAD) {
					if (leftFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (-0.6f, 0.45f, -0.03f);
					} else if (rightFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (0.64f, 0.45f, -0.03f);
					}
				} else if (currentChar.CharType == CharController.CharacterType.MOM) {
					if (leftFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (-0.55f, 0.41f, -0.03f);
					} else if (rightFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (0.58f, 0.41f, -0.03f);
					}
				} else if (currentChar.CharType == CharController.CharacterType.GIRL || currentChar.CharType == CharController.CharacterType.BOY) {
					if (leftFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (-0.36f, 0.23f, -0.03f);
					} else if (rightFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (0.36f, 0.23f, -0.03f);
					}
				} else if (currentChar.CharType == CharController.CharacterType.TEENBOY || currentChar.CharType == CharController.CharacterType.TEENGIRL) {
					if (leftFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (-0.42f, 0.28f, -0.03f);
					} else if (rightFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (0.42f, 0.28f, -0.03f);
					}
				}
			}
		}

		public void HideCast ()
		{
			// Deactivating the object also stops Update from repositioning it.
			this.gameObject.SetActive (false);
		}

		public void ShowCast ()
		{
			this.gameObject.SetActive (true);
		}

		/// <summary>
		/// Detaching clears both foot slots whichever one was held, removes both subscriptions and
		/// unlocks the feet container. Every SpriteRenderer under the first child of cc's Feet is
		/// re-enabled, using cc and not the held character. Then the cast is unparented and its
		/// physics restored.
		/// </summary>
		public void Discard (CharController cc)
		{
			if (isLeftCast) {
				transform.localScale = new Vector3 (-1, 1, 1);
			} else {
				transform.localScale = Vector3.one;
			}
			transform.GetChild (0).localScale = Vector3.one;
			transform.eulerAngles = Vector3.zero;
			transform.GetChild (0).eulerAngles = Vector3.zero;
			if (currentChar != null) {
				currentChar.GetComponentInChildren<Feet> ().leftFootCast = null;
				
				currentChar.OnChangeState -= HandleChangeStance;
				currentChar.visibilityObject.GetComponent<Visibiliti> ().OnVisibility -= HandleVisibility;
				leftFoot = false;
				currentChar.GetComponentInChildren<Feet> ().rightFootCast = null;
				rightFoot = false;
				currentChar.Feet.container.DoNotAcceptAnything = false;
				currentChar = null;
			}
			foreach (SpriteRenderer sr in cc.GetComponentInChildren<Feet>().transform.GetChild(0).GetComponentsInChildren<SpriteRenderer>()) {
				sr.enabled = true;
			}
			transform.SetParent (null);
			GetComponent<Rigidbody2D> ().isKinematic = false;
		}

		/// <summary>
		/// The scale depends on character type: 0.67 for teens, 0.93 for MOM, 0.6 for BOY and GIRL,
		/// 1 otherwise. Its x is positive, so the child's -1 set during attach is what mirrors a
		/// left-foot cast. Nothing changes when no character is held.
		/// </summary>
		void SetScale ()
		{
			if (currentChar != null) {
				if (currentChar.CharType == CharController.CharacterType.TEENGIRL || currentChar.CharType == CharController.CharacterType.TEENBOY) {
					transform.localScale = new Vector3 (0.67f, 0.67f, 1);
				} else if (currentChar.CharType == CharController.CharacterType.MOM) {
					transform.localScale = new Vector3 (0.93f, 0.93f, 1);			
				} else if (currentChar.CharType == CharController.CharacterType.BOY || currentChar.CharType == CharController.CharacterType.GIRL) {
					transform.localScale = new Vector3 (0.6f, 0.6f, 1);
				} else {
					transform.localScale = Vector3.one;
				}
			}
		}

		/// <summary>
		/// When visibility turns on, this applies standing-style offsets again; here MOM uses ±0.6
		/// in x. Nothing happens when visibility turns off.
		/// </summary>
		void HandleVisibility (bool visible)
		{
			if (visible) {
				transform.localPosition = new Vector3 (transform.localPosition.x, currentChar.Feet.container.transform.localPosition.y, transform.localPosition.z);
				if (currentChar.CharType == CharController.CharacterType.DAD) {
					if (leftFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (-0.6f, 0.45f, -0.03f);
					} else if (rightFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (0.64f, 0.45f, -0.03f);
					}
				} else if (currentChar.CharType == CharController.CharacterType.MOM) {
					if (leftFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (-0.6f, 0.41f, -0.03f);
					} else if (rightFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (0.6f, 0.41f, -0.03f);
					}
				} else if (currentChar.CharType == CharController.CharacterType.GIRL || currentChar.CharType == CharController.CharacterType.BOY) {
					if (leftFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (-0.36f, 0.23f, -0.03f);
					} else if (rightFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (0.36f, 0.23f, -0.03f);
					}
				} else if (currentChar.CharType == CharController.CharacterType.TEENBOY || currentChar.CharType == CharController.CharacterType.TEENGIRL) {
					if (leftFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (-0.42f, 0.28f, -0.03f);
					} else if (rightFoot) {
						transform.position = currentChar.Feet.container.transform.position + new Vector3 (0.42f, 0.28f, -0.03f);
					}
				}
			}
		}
	}
}
