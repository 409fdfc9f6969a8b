/*
 * A short scripted session on the engine stand-in: the station starts in the garage, a firefighter
 * takes a flashlight in his hand, the player scrolls the garage, goes through the door to the
 * hallway and comes back. Prints what the game logged and what changed.
 */
using System;
using UnityEngine;
using Zalmera;

public static class Program
{
	public static void Main()
	{
		EngineHost.Reset();
		Station s = Station.Build(Scene.Type.Garage, Scene.Type.Hallway);
		CharController dad = s.Character("Firefighter", s.At(Scene.Type.Garage, 18f, 5.5f), CharController.CharacterType.DAD);
		PickController flashlight = s.Item("Flashlight", s.At(Scene.Type.Garage, 22f, 4f), TagName.CharHandL, TagName.CharHandR);
		PickController door = s.Item("Door to hallway", s.At(Scene.Type.Garage, 26f, 6f));
		door.disableMove = true;
		door.gameObject.AddComponent<ButtonGoToScene>().GoToScene = Scene.Type.Hallway;
		PickController back = s.Item("Door to garage", s.At(Scene.Type.Hallway, 20f, 6f));
		back.disableMove = true;
		back.gameObject.AddComponent<ButtonGoToScene>().GoToScene = Scene.Type.Garage;
		EngineHost.Step(5);
		Report("start", s);

		// A dragged item rides pickupOffset above the finger: the finger stops that much below the hand.
		s.Drag(flashlight.transform.position, dad.RightHand.container.transform.position - new Vector3(0f, flashlight.pickupOffset, 0f));
		EngineHost.Run(0.5f);
		Console.WriteLine("flashlight is held by: " + (flashlight.transform.parent != null ? flashlight.transform.parent.name : "nobody"));

		s.Drag(s.At(Scene.Type.Garage, 10f, 11f), s.At(Scene.Type.Garage, 16f, 11f));
		Report("scrolled", s);

		s.Tap(door.transform.position);
		EngineHost.Run(0.5f);
		Report("through the door", s);
		s.Tap(back.transform.position);
		EngineHost.Run(0.5f);
		Report("back", s);
		Console.WriteLine(EngineHost.Exceptions.Count + " script exceptions");
	}

	static void Report(string step, Station s)
	{
		Console.WriteLine("--- " + step + ": room " + s.Screen.SelectedScene + ", camera x " + s.Camera.transform.position.x.ToString("0.00")
			+ ", music " + PlayingMusic(s));
	}

	static string PlayingMusic(Station s)
	{
		foreach (Scene scene in s.Screen.Scenes)
			if (scene.controller != null && scene.controller.IsPlaying) return scene.sceneClip.name;
		return "none";
	}
}
