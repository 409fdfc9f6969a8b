/*
 * Adjusts a helmet when it goes into a character's head slot or into a locker, and clears items
 * that clash with it. HandleWasAccepted positions and scales each helmet type. Pilot and Vizor
 * helmets also take off the character's glasses and lock the glasses slot, and HandleWasRemoved
 * unlocks that slot when the helmet leaves the head. Discarding a helmet is routed to the same
 * removal handler.
 */
using UnityEngine;
using System;

namespace Zalmera
{
		public class Helmet : MonoBehaviour
		{
				public enum HelmType
				{
						Normal,
						Vizor,
						Pilot,
						Viking
				}

				public HelmType helmetType;

				PickController pc;

				void Start ()
				{
						pc = GetComponent<PickController> ();
						pc.OnWasAccepted += HandleWasAccepted;
						pc.OnMouseDown += HandleMouseDown;
						pc.OnWasRemoved += HandleWasRemoved;
						pc.OnWasDiscarded += HandleWasRemoved;
				}

				void HandleMouseDown ()
				{
						// A Viking helmet may be shrunk while on a head, so picking it up restores
						// unit scale.
						if (helmetType == HelmType.Viking) {
								transform.localScale = Vector3.one;
						}
				}

				void HandleWasAccepted (Container con)
				{		
						if (con.tagName == TagName.CharHat) {

								if (helmetType == HelmType.Pilot || helmetType == HelmType.Vizor) {

										// The glasses slot is locked only when glasses were
										// actually present, so an empty slot stays open.
										if (!con.GetComponentInParent<CharController> ().Glasess.container.IsEmpty) {
												con.GetComponentInParent<CharController> ().Glasess.container.Discard (con.GetComponentInParent<CharController> ().Glasess.container.GetComponentInChildren<PickController> ());
												con.GetComponentInParent<CharController> ().Glasess.container.DoNotAcceptAnything = true;
										}
								}
						
								// Normal helmets keep the position the slot gives them.
								if (helmetType == HelmType.Vizor) {
										transform.localPosition = new Vector3 (0, -0.24f, transform.localPosition.z);
								} else if (helmetType == HelmType.Pilot) {
										transform.localPosition = new Vector3 (0, -0.7f, transform.localPosition.z);
								} else if (helmetType == HelmType.Viking) {
										if (con.GetComponentInParent<CharController> ().CharType == CharController.CharacterType.BOYGIRLWITHBACKPACK) {
												transform.localScale = Vector3.one;
												transform.localPosition = new Vector3 (0, .25f, transform.localPosition.z);
										} else {
												transform.localScale = new Vector3 (0.9f, 0.9f, 1);
												transform.localPosition = new Vector3 (0, 0.1f, transform.localPosition.z);
										}	
								}	

								// On real characters, any mask other than the oxygen fireman mask
								// is discarded. Non-dummy characters therefore need a MaskOnChar
								// child with a Container.
								if (!con.GetComponentInParent<CharController> ().isDummy && !con.GetComponentInParent<CharController> ().GetComponentInChildren<MaskOnChar> ().GetComponent<Container> ().IsEmpty && con.GetComponentInParent<CharController> ().GetComponentInChildren<MaskOnChar> ().GetComponentInChildren<OxygenFiremanMask> () == null) {
										con.GetComponentInParent<CharController> ().GetComponentInChildren<MaskOnChar> ().GetComponent<Container> ().Discard (con.GetComponentInParent<CharController> ().GetComponentInChildren<MaskOnChar> ().GetComponent<Container> ().GetComponentInChildren<PickController> ());
								}
						}

						// A Normal helmet in a locker shrinks to 0.9 and moves right, and it moves
						// further right in the control room scene.
						if (helmetType == HelmType.Normal && con.tagName == TagName.Locker) {
								transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);

								if (ScreenManager.Instance.SelectedScene == Scene.Type.ControlRoom) {
										transform.localPosition = new Vector3 (0.15f, transform.localPosition.y, transform.localPosition.z);
								} else {
										transform.localPosition = new Vector3 (0.05f, transform.localPosition.y, transform.localPosition.z);
								}
						}
				}

				void HandleWasRemoved (Container con)
				{
						if (con.tagName == TagName.CharHat) {
								if (helmetType == HelmType.Pilot || helmetType == HelmType.Vizor) {
										con.GetComponentInParent<CharController> ().Glasess.container.DoNotAcceptAnything = false;
								}
						}
				}
		}
}
