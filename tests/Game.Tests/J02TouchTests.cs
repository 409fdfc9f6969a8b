// J02: touch. A press reaches the top-most pickable object under the finger; a drag on empty space
// scrolls the room's view, never past the room's edges. In-world arrow buttons (ObjectScroller)
// take taps the same way. Tilting the device shifts a room's background layers (Paralex).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public class J02TouchTests : GameTest
{
	[Fact]
	public void TheFrontItemTakesTheDragAndADragOnEmptySpaceScrollsBetweenTheRoomsEdges()
	{
		Station s = Station.Build(Scene.Type.Garage, Scene.Type.Hallway);
		Vector3 spot = s.At(Scene.Type.Garage, 20f, 5f);
		// The one in front is made first, so only the sorting can put it on top.
		PickController front = s.Item("Helmet", spot + new Vector3(0.3f, 0.2f, 0f));
		PickController back = s.Item("Toolbox", spot);
		back.MainSprite.sortingLayerName = front.MainSprite.sortingLayerName = "S_PICK";
		back.MainSprite.sortingOrder = 100;
		front.MainSprite.sortingOrder = 200;
		EngineHost.Step(3);
		float cameraX = s.Camera.transform.position.x;

		s.Drag(spot, spot + new Vector3(3f, 0f, 0f));
		Assert.Equal(spot.x + 3.3f, front.transform.position.x, 2);
		Assert.Equal(spot, back.transform.position);
		Assert.Equal(cameraX, s.Camera.transform.position.x);

		// The view moves against the finger, and stops 0.01 inside the garage's edges (x 40..80).
		float half = s.Camera.orthographicSize * s.Camera.aspect;
		s.Drag(s.At(Scene.Type.Garage, 14f, 11f), s.At(Scene.Type.Garage, 18f, 11f));
		Assert.Equal(cameraX - 4f, s.Camera.transform.position.x, 3);
		s.Drag(s.At(Scene.Type.Garage, 10f, 11f), s.At(Scene.Type.Garage, 30f, 11f));
		Assert.Equal(40f + half + 0.01f, s.Camera.transform.position.x, 3);
		s.Drag(s.At(Scene.Type.Garage, 30f, 11f), s.At(Scene.Type.Garage, 0f, 11f));
		s.Drag(s.At(Scene.Type.Garage, 30f, 11f), s.At(Scene.Type.Garage, 0f, 11f));
		Assert.Equal(80f - half - 0.01f, s.Camera.transform.position.x, 3);
		Assert.Equal(Scene.Type.Garage, s.Screen.SelectedScene);
	}

	[Fact]
	public void ArrowButtonsSlideTheNextSetInAndStopAtTheLastOne()
	{
		Station s = Station.Build(Scene.Type.Gym);
		ObjectScroller scroller = new GameObject("Posters").AddComponent<ObjectScroller>();
		scroller.rightButton = s.Item("Arrow right", s.At(Scene.Type.Gym, 24f, 8f));
		scroller.leftButton = s.Item("Arrow left", s.At(Scene.Type.Gym, 16f, 8f));
		scroller.rightButton.disableMove = scroller.leftButton.disableMove = true;
		scroller.slideDistance = 5f;
		scroller.slideTime = 0.5f;
		Vector3 shown = s.At(Scene.Type.Gym, 20f, 8f);
		scroller.objects = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			GameObject poster = new GameObject("Poster " + i);
			poster.transform.position = shown;
			scroller.objects.Add(poster);
		}
		EngineHost.Step(2);
		Assert.Equal(new[] { true, false, false }, scroller.objects.ConvertAll(o => o.activeSelf).ToArray());

		s.Tap(scroller.rightButton.transform.position);
		s.Tap(scroller.rightButton.transform.position);  // ignored while the first slide runs
		EngineHost.Run(0.6f);
		Assert.Equal(new[] { false, true, false }, scroller.objects.ConvertAll(o => o.activeSelf).ToArray());
		Assert.Equal(shown, scroller.objects[1].transform.position);
		Assert.Equal(shown.x - 5f, scroller.objects[0].transform.position.x, 3);

		s.Tap(scroller.rightButton.transform.position);
		EngineHost.Run(0.6f);
		s.Tap(scroller.rightButton.transform.position);  // the last set: no loop, nothing moves
		EngineHost.Run(0.6f);
		Assert.Equal(2, scroller.activeSet);
		Assert.Equal(shown, scroller.objects[2].transform.position);

		s.Tap(scroller.leftButton.transform.position);
		EngineHost.Run(0.6f);
		Assert.Equal(new[] { false, true, false }, scroller.objects.ConvertAll(o => o.activeSelf).ToArray());
		Assert.Equal(shown, scroller.objects[1].transform.position);
	}

	[Fact]
	public void TiltingTheDeviceShiftsTheBackgroundLayersUpToTheClampedTilt()
	{
		Station s = Station.Build(Scene.Type.Garage);
		Transform background = Station.Child(s.Rooms[Scene.Type.Garage], "Background", new Vector3(20f, 8f, 0f));
		Paralex paralex = background.gameObject.AddComponent<Paralex>();
		paralex.layers = new GameObject[3];
		for (int i = 0; i < 3; i++) paralex.layers[i] = Station.Child(background, "Layer " + i, Vector3.zero).gameObject;

		System.Func<float[]> layersX = () => System.Array.ConvertAll(paralex.layers, l => (float)System.Math.Round(l.transform.localPosition.x, 3));

		EngineHost.SetAcceleration(new Vector3(0.5f, 0f, 0f));  // to the right; Paralex clamps it to 0.1
		EngineHost.Run(2f);
		Assert.Equal(new[] { 0f, 0.2f, 0.4f }, layersX());

		EngineHost.SetAcceleration(Vector3.zero);
		EngineHost.Run(2f);
		Assert.Equal(new[] { 0f, 0f, 0f }, layersX());
	}
}
