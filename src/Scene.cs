/*
 * One horizontal scene of ScreenManager: its edges, the navigator moved with the camera and its
 * music. MainMenu stays the first value: MenuCanvas keeps a Type whose default means "none saved".
 */
using System;
using UnityEngine;

namespace Zalmera
{
	[Serializable]
	public class Scene
	{
		public enum Type
		{
			MainMenu,
			Bathroom,
			ControlRoom,
			Exterior,
			Garage,
			Gym,
			Hallway,
			Helipad,
			Mission,
			RestRoom
		}

		public Type currentScene;

		public Transform Left;
		public Transform Right;
		public Transform Navigator;

		public AudioClip sceneClip;
		public float volume = 1f;
		public bool Loop = true;

		[HideInInspector]
		public AudioController controller;
	}
}
