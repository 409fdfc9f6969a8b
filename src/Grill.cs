/*
 * Cooks food placed in this container. When an item arrives whose FoodElement is disabled, a
 * coroutine waits 2 seconds, plays the sound and shows the coal. It waits 2 more seconds, then
 * switches to the burning sprite, schedules smoke for 3 seconds later and starts the item's Bbq
 * animation. Removing the item stops the sound, the smoke and any pending steps, then cools down
 * in reverse: plain coal after 2 seconds, hidden after 2 more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Zalmera
{
	//######### CLASS DESCRIPTION  ########
	/// <summary>
	/// Grill class.
	/// </summary>
	public class Grill : MonoBehaviour
	{
		public Sprite burningCoal;
		public SpriteRenderer sr;
		public ParticleSystem ps;
		public AudioClip sound1;
		Container con;

		AudioController ac;
		Sprite coal;
		


	//######### UNITY CALLBACK METHODS ########

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
		{
			con = GetComponent<Container>();
			coal = sr.sprite;

			con.OnReceivedObject += HandleOnReceivedObject;
			con.OnRemovedObject += HandleOnRemovedObject;
			
			if (sound1)
			{
				ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, true, transform.parent.transform, true);
			}
		}



		void HandleOnReceivedObject(PickController pc)
		{
			if (!pc.GetComponent<FoodElement>().enabled)
			{
				// Only items with FoodElement disabled start cooking.
				StartCoroutine(StartCooking(pc));
			}
		}

		IEnumerator StartCooking(PickController pc)
		{
			yield return new WaitForSeconds(2);
			if (ac != null) ac.Play();
			sr.enabled = true;
			yield return new WaitForSeconds(2);
			sr.sprite = burningCoal;
			Invoke("StartSmoke",3);
			pc.GetComponent<Bbq>().StartAnimation();
		}

		

		void HandleOnRemovedObject(PickController pc)
		{
			if (ac != null) ac.Stop();

			CancelInvoke();
			// Cancels a cooking coroutine still in progress, so an item removed early cannot
			// switch the sprites later.
			StopAllCoroutines();
			ps.Stop();
			StartCoroutine(StopCooking());
		}

		IEnumerator StopCooking()
		{
			yield return new WaitForSeconds(2);
			sr.sprite = coal;
			yield return new WaitForSeconds(2);
			sr.enabled = false;
		}

		void StartSmoke()
		{
			ps.Play();
		}
	}
}
