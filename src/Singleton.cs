/*
 * One shared MonoBehaviour of type T: instance finds the one in the scene, or makes a GameObject
 * named after T with it and keeps that across scene loads.
 */
using UnityEngine;

namespace Zalmera
{
	public class Singleton<T> where T : MonoBehaviour
	{
		static T _instance;

		public static T instance {
			get {
				if (_instance == null) {
					_instance = Object.FindObjectOfType<T> ();
					if (_instance == null) {
						GameObject go = new GameObject (typeof(T).Name);
						_instance = go.AddComponent<T> ();
						Object.DontDestroyOnLoad (go);
					}
				}
				return _instance;
			}
		}
	}
}
