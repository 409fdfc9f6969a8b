/*
 * Reports when the renderer on this object comes into or leaves the camera's view
 * (OnVisibility(true/false)). IsVisible keeps the last report; Notify repeats it to the listeners.
 */
using UnityEngine;

namespace Zalmera
{
	public class Visibiliti : MonoBehaviour
	{
		public System.Action<bool> OnVisibility;

		public bool IsVisible { get; private set; }

		void OnBecameVisible()
		{
			IsVisible = true;
			Notify();
		}

		void OnBecameInvisible()
		{
			IsVisible = false;
			Notify();
		}

		public void Notify()
		{
			if (OnVisibility != null)
				OnVisibility(IsVisible);
		}
	}
}
