/*
 * Toggles a switch sprite pair and a light sprite on each click of this object or any listed
 * chandelier. It plays a click through an AudioController built once in Start.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zalmera{
	public class LightSwitchController : MonoBehaviour {
	
		public SpriteRenderer switchOn;
		public SpriteRenderer switchOff;
		public SpriteRenderer light;
		public List<PickController> chandeliers;
		public AudioClip sound1;

		private PickController pc;

		private AudioController ac1;
	
		void Start () {
			pc = GetComponent<PickController>();
			
			pc.OnMouseDown += HandleMouseDown;
			
			// Every chandelier shares the same handler, so clicking any of them flips the same
			// state as the switch.
			foreach (PickController chandelier in chandeliers)
			{
				chandelier.OnMouseDown += HandleMouseDown;
			}

			if (sound1)
			{
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, this.transform, true);
			}
		}
		
		
		private void HandleMouseDown()
		{
			// The visible switch sprite is the only state kept.
			if (switchOn.enabled)
			{
				if (ac1 != null) ac1.Play();
				switchOn.enabled = false;
				switchOff.enabled = true;
				light.enabled = true;
			}
			else
			{
				if (ac1 != null) ac1.Play();
				switchOn.enabled = true;
				switchOff.enabled = false;
				light.enabled = false;
			}
		}
	}
}
