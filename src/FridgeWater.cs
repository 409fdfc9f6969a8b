/*
 * Runs a fridge water tap. A click pours into the Glass held by cont while its FoodElement state
 * is below 3, and runs the particle effect for 3 seconds. Taking the glass out stops the water at
 * once.
 */
using UnityEngine;

namespace Zalmera
{
	public class FridgeWater : MonoBehaviour
	{

		public ParticleSystem ps;
		PickController pc;

		public bool isOn;

		public Container cont;

		public AudioClip sound1;
		AudioController ac;

		Glass glass;

		void Start ()
		{
			pc = GetComponent<PickController> ();

			cont.OnRemovedObject += HandleRemove;

			pc.OnMouseDown += HandleMouseDown;

			if (sound1) {
				ac = SoundManager.Instance.Init (SoundManager.SoundType.Effect, (sound1) ? sound1.name : "no sound", 1.0f, false, transform, true);
			}
		}

		public void HandleMouseDown ()
		{
			if (!cont.IsEmpty && cont.transform.GetChild (0).GetComponent<Glass> () != null) {
				
				Glass g = cont.transform.GetChild (0).GetComponent<Glass> ();

				if (g.GetComponent<FoodElement> ().currentState < 3) {
					GetComponent<BoxCollider2D> ().enabled = false;
					g.HandlePourWaterFromFridge ();

					// The collider stays off while pouring so a second click can't restart it, and
					// StopWater turns it back on.
					Invoke ("StopWater", 3f);
					isOn = true;
					ps.Play ();

					if (ac != null) ac.Play ();
				}
			}
		}

		void HandleRemove (PickController pc)
		{
			GetComponent<BoxCollider2D> ().enabled = true;
			// The pending timed stop is cancelled so it can't fire after the immediate stop below.
			CancelInvoke ("StopWater");
			StopWater ();
		}

		void StopWater ()
		{
			GetComponent<BoxCollider2D> ().enabled = true;
			isOn = false;
			ps.Stop ();		
		}
	}
}
