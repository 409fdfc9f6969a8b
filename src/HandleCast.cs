/*
 * Fits a cast onto a character's hand and keeps it posed as the character stands or sits.
 * HandleWasAccepted refuses the cast by discarding it, or else places, scales and mirrors it for
 * that hand, records which hand it is in, subscribes to the character's stance changes and plays
 * the cast sound. ChangeCastState then sets the position and angle for each stance. Both removal
 * and discard go to HandleWasRemoved, which unsubscribes and restores the cast's own mirroring.
 * isRightCast marks a cast that is drawn mirrored, so it is flipped on x whenever it is free.
 */
using UnityEngine;

namespace Zalmera
{
		public class HandleCast : MonoBehaviour
		{
				public bool inRightHand = true;
				public AudioClip audio;
				public float leftHandSitting;
				public float rightHandSitting;
				public bool isRightCast;

				PickController pc;
		
				CharController currentCharacter;

				void Start ()
				{
						pc = GetComponent<PickController> ();
						pc.OnMouseDown += HandleMouseDown;
						pc.OnWasAccepted += HandleWasAccepted;

						pc.OnWasRemoved += HandleWasRemoved;
						pc.OnWasDiscarded += HandleWasRemoved;
				}

				/// <summary>
				/// Picking the cast up shows it in its own free-standing orientation and undoes any
				/// teen or kid scale.
				/// </summary>
				void HandleMouseDown ()
				{		
						if (isRightCast) {
								transform.localScale = new Vector3 (-1, 1, 1);

						} else
								transform.localScale = Vector3.one;				
				}

				void HandleWasAccepted (Container con)
				{
						if (con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR) {		
			
								// The cast is refused when both hands already hold items, when the
								// character wears a ProtectiveSuit, or when the character is a
								// dummy.
								if (con.transform.parent.GetComponentInChildren<Hand> ().leftHandItem != null && con.transform.parent.GetComponentInChildren<Hand> ().rightHandItem != null) {
										con.Discard (pc);
										return;
								}				
				
								if (con.GetComponentInParent<CharController> ().GetComponentInChildren<ProtectiveSuit> () != null) {
										con.Discard (pc);
										return;
								}				

								currentCharacter = con.GetComponentInParent<CharController> ();
								if (currentCharacter.isDummy) {
										con.Discard (pc);
										currentCharacter = null;
										return;
								}				

								// Teens and kids get a reduced scale, and other types keep unit
								// size. The left hand is unmirrored and the right hand is mirrored
								// on x, so a cast worn on the hand it wasn't drawn for is flipped
								// first and then gets the teen or kid scale again. For example, a
								// TEENBOY right hand ends at (-0.75, 0.75, 1).
								if (con.tagName == TagName.CharHandL) {
										transform.localPosition = new Vector3 (0.023f, 0.027f, 0f);
										scaleTeenKid (0.75f, 0.6f);
										
										if (isRightCast) {
												transform.localScale = Vector3.one;

												//scale
												scaleTeenKid (0.75f, 0.6f);
										}
								}
								if (con.tagName == TagName.CharHandR) {
										transform.localPosition = new Vector3 (-0.023f, 0.027f, 0f);
										scaleTeenKid (-0.75f, -0.6f);
					
										if (!isRightCast) {
												transform.localScale = new Vector3 (-1, 1, 1);

												//scale
												scaleTeenKid (-0.75f, -0.6f);
										}					
								}
								if (con.tagName == TagName.CharHandL)
										inRightHand = false;
								else
										inRightHand = true;

								currentCharacter.OnChangeState += HandleOnChangeState;

								// When no clip is assigned, the name "No sound" is passed instead.
								SoundManager.Instance.Play (SoundManager.SoundType.Effect, audio != null ? audio.name : "No sound");

								// The current stance is applied once now, and later stances arrive
								// through HandleOnChangeState.
								ChangeCastState (currentCharacter.CurrentStance);
						}
				}

				void HandleWasRemoved (Container con)
				{
						if (currentCharacter != null)
								currentCharacter.OnChangeState -= HandleOnChangeState;

						if (isRightCast)
								transform.localScale = new Vector3 (-1, 1, 1);
						else
								transform.localScale = Vector3.one;				
				}

				void HandleWasDiscarded (Container con)
				{
						if (currentCharacter != null)
								currentCharacter.OnChangeState -= HandleOnChangeState;
				}
		
				void HandleOnChangeState (CharController.StanceTypes stanceType)
				{
						ChangeCastState (stanceType);	
				}

				void ChangeCastState (CharController.StanceTypes stanceType)
				{
						// Only STANDING and SITTING are handled, and any other stance leaves the
						// cast as it is. The right hand has an offset for every type, but in the
						// left hand only the backpack child and MOM are moved, while other types
						// only get their rotation reset.
						if (stanceType == CharController.StanceTypes.STANDING) {
								if (inRightHand) {
										if (currentCharacter.CharType == CharController.CharacterType.BOYGIRLWITHBACKPACK)
												transform.localPosition = new Vector3 (-0.015f, 0.016f, transform.localPosition.z);									
										else if (currentCharacter.CharType == CharController.CharacterType.MOM)
												transform.localPosition = new Vector3 (-0.065f, -0.04f, transform.localPosition.z);
										else
												transform.localPosition = new Vector3 (-0.05f, 0, transform.localPosition.z);
				
										transform.eulerAngles = Vector3.zero;
								} else {
										if (currentCharacter.CharType == CharController.CharacterType.BOYGIRLWITHBACKPACK)
												transform.localPosition = new Vector3 (0.055f, 0.016f, transform.localPosition.z);
										else if (currentCharacter.CharType == CharController.CharacterType.MOM)
												transform.localPosition = new Vector3 (0.065f, -0.04f, transform.localPosition.z);
										transform.eulerAngles = Vector3.zero;
										
								}
						} else if (stanceType == CharController.StanceTypes.SITTING) {
								if (inRightHand) {
										if (currentCharacter.CharType == CharController.CharacterType.BOYGIRLWITHBACKPACK)
												transform.localPosition = new Vector3 (-0.047f, 0.123f, transform.localPosition.z);									
										else if (currentCharacter.CharType == CharController.CharacterType.MOM)
												transform.localPosition = new Vector3 (-0.04f, 0.05f, transform.localPosition.z);
										else
												transform.localPosition = new Vector3 (-0.04f, 0, transform.localPosition.z);
				
										// Sitting angles come from the inspector values
										// rightHandSitting and leftHandSitting and are set in
										// world space.
										transform.eulerAngles = new Vector3 (0, 0, rightHandSitting);
								} else {
										if (currentCharacter.CharType == CharController.CharacterType.BOYGIRLWITHBACKPACK)
												transform.localPosition = new Vector3 (0.053f, 0.027f, transform.localPosition.z);
										else if (currentCharacter.CharType == CharController.CharacterType.MOM)
												transform.localPosition = new Vector3 (0.032f, 0.032f, transform.localPosition.z);

										transform.eulerAngles = new Vector3 (0, 0, leftHandSitting);
								}
						}
				}

				/// <summary>
				/// Sets the scale only for teens and kids and leaves other types untouched. A
				/// negative value mirrors on x while y stays positive, so -0.6 gives (-0.6, 0.6,
				/// 1).
				/// </summary>
				void scaleTeenKid (float teen, float kid)
				{
						if (currentCharacter.CharType == CharController.CharacterType.TEENBOY || currentCharacter.CharType == CharController.CharacterType.TEENGIRL) {
								if (teen < 0) {
										transform.localScale = new Vector3 (teen, -teen, 1);
								} else {
										transform.localScale = new Vector3 (teen, teen, 1);
								}
								return;	
						} else if (currentCharacter.CharType == CharController.CharacterType.BOY || currentCharacter.CharType == CharController.CharacterType.GIRL) {
								if (kid < 0) {
										transform.localScale = new Vector3 (kid, -kid, 1);
								} else {
										transform.localScale = new Vector3 (kid, kid, 1);
								}
								return;	
						}
				}
		}
}
