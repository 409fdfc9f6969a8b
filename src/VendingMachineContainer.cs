/*
 * When an item is taken out of this container, its rotation and scale are reset to identity,
 * undoing the dispenser's 0.6 scale and any turn. The container's animation then plays.
 */
using UnityEngine;
using Zalmera;

namespace Zalmera
{
	public class VendingMachineContainer : MonoBehaviour
	{
		public Animator Anim;
		public string AnimatinName1;

		private Container cont;

		// Use this for initialization
		void Start()
		{
            cont = GetComponent<Container>();
			cont.OnRemovedObject += HandleRemovedObject;
		}

		void HandleRemovedObject(PickController pc)
		{	
			pc.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            pc.transform.localScale = new Vector3(1f, 1f, 1f);
            Anim.Play(AnimatinName1);
		}
	}
}
