/*
 * Whenever this container receives an object, plays that object's DropSound by clip name as an
 * effect, if it has one.
 */
using UnityEngine;

namespace Zalmera
{
	public class OnReceiveDropSound : MonoBehaviour {
		
		private Container cont;
		 
		void Start () 
		{
			cont = GetComponent<Container>();
			cont.OnReceivedObject += HandleReceivedObject;
		}
		
		void HandleReceivedObject (PickController pc)
		{
			if (null != pc.DropSound)
			{
				SoundManager.Instance.Play (SoundManager.SoundType.Effect, pc.DropSound.name, 1);
			}
		}
	}
}
