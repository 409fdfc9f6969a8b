/*
 * Toggles a garage door between open and closed on each tap of the lever. HandleMouseDown flips
 * closed, plays the lever animation and starts PlayAnimDoor, which plays the door animation 0.1 s
 * later and turns the lever's collider back on after another 0.1 s, so taps in that window are
 * ignored. In the garage scene the tap is also forwarded to the up or down GarageDoorOpenBoth.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Zalmera
{
		public class GarageDoorLever : MonoBehaviour
		{
				public bool closed = true;
				public Animator Anim;
				public string AnimatinName1;
				public string AnimatinName2;
				public Animator AnimDoor;
				public string AnimatinNameDoor1;
				public string AnimatinNameDoor2;

				public GarageDoorOpenBoth up;
				public GarageDoorOpenBoth down;

				PickController pc;
				void Start ()
				{
						pc = GetComponent<PickController> ();
						// Falls back to this object's own Animator when none is assigned.
						if (Anim == null) {
								Anim = GetComponent<Animator> ();
						}	
		
						pc.OnMouseDown += HandleMouseDown;
				}

				public void HandleMouseDown ()
				{
						if (closed) {
								GetComponent<BoxCollider2D> ().enabled = false;
								closed = false;
								Anim.Play (AnimatinName1);
								StartCoroutine (PlayAnimDoor (AnimatinNameDoor1));

								if (ScreenManager.Instance.SelectedScene == Scene.Type.Garage) {
										up.HandleMouseDown ();
								}
						} else {
								GetComponent<BoxCollider2D> ().enabled = false;	
								closed = true;
								Anim.Play (AnimatinName2);
								StartCoroutine (PlayAnimDoor (AnimatinNameDoor2));

								if (ScreenManager.Instance.SelectedScene == Scene.Type.Garage) {
										down.HandleMouseDown ();
								}
						}	
				}

				System.Collections.IEnumerator PlayAnimDoor (string animName)
				{
						yield return new WaitForSeconds (.1f);	
						AnimDoor.Play (animName);
						yield return new WaitForSeconds (.1f);	
						GetComponent<BoxCollider2D> ().enabled = true;
				}
		}
}
