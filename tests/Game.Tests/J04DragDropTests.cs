// J04: drag and drop. An item goes only into a container whose tag it lists, leaves it when picked
// up, falls to whatever is below it when dropped elsewhere (with its drop sound), and is sorted by
// the height of what it rests on.
using System.Collections.Generic;
using Dollhouse.Core;
using UnityEngine;
using Xunit;
using Zalmera;

public class J04DragDropTests : GameTest
{
	// Dragged, an item rides pickupOffset above the finger: the finger stops that much below the target.
	static void Drop(Station s, PickController item, Vector3 target)
	{
		s.Drag(item.transform.position, target - new Vector3(0f, item.pickupOffset, 0f), 20);
		EngineHost.Run(1f);
	}

	static int Played(string clip)
	{
		int n = 0;
		foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
			n += source.PlayedClips.FindAll(c => c == clip).Count;
		return n;
	}

	// A surface on the floor layer, as the scene's floor lines are.
	static GameObject Surface(string name, Vector3 at, float width)
	{
		GameObject line = new GameObject(name);
		line.tag = "Collider";
		line.layer = LayerMask.NameToLayer("L_FLOOR");
		line.transform.position = at;
		line.AddComponent<EdgeCollider2D>();
		line.AddComponent<DHLineCollider>().Collider.points = new[] { new Vector2(-width / 2f, 0f), new Vector2(width / 2f, 0f) };
		return line;
	}

	[Fact]
	public void AnItemGoesOnlyIntoAContainerThatTakesItAndFallsWhereItIsDroppedOtherwise()
	{
		Station s = Station.Build(Scene.Type.Garage);
		AudioClip thud = Station.Clip("Flashlight drop", 0.4f);
		s.Sound.audioEffs = new[] { s.Sound.audioEffs[0], s.Sound.audioEffs[1], thud };
		CharController dad = s.Character("Firefighter", s.At(Scene.Type.Garage, 16f, 5.5f), CharController.CharacterType.DAD);
		Container hand = dad.RightHand.container;
		Container plate = Station.Slot("Plate", s.Rooms[Scene.Type.Garage], new Vector3(23f, 6f, 0f), TagName.Plate);
		// The flashlight comes from its prefab, with its drop sound set before it wakes.
		PickController prefab = s.Item("Flashlight", s.At(Scene.Type.Garage, 20f, 4f), TagName.CharHandL, TagName.CharHandR);
		prefab.DropSound = thud;
		PickController flashlight = Object.Instantiate(prefab);
		Object.Destroy(prefab.gameObject);
		int landed = 0;
		flashlight.OnHitGround += delegate { landed++; };
		List<PickController> removed = new List<PickController>();
		hand.OnRemovedObject += removed.Add;
		GameObject shelf = Surface("Shelf", s.At(Scene.Type.Garage, 12.5f, 7f), 3f);
		GameObject bench = Surface("Workbench", s.At(Scene.Type.Garage, 27f, 5f), 2f);
		bench.AddComponent<OverriderSortOrder>().sortingOrder = 300;
		PickController cup = s.Item("Cup", s.At(Scene.Type.Garage, 21.5f, 4f));
		PickController wrench = s.Item("Wrench", s.At(Scene.Type.Garage, 25f, 4f));
		EngineHost.Step(3);

		// The plate does not take a flashlight: it falls to the floor below, with its sound.
		Drop(s, flashlight, plate.transform.position);
		Assert.Equal(0, plate.transform.childCount);
		Assert.True(plate.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal("Floor", flashlight.transform.parent.name);
		Assert.Equal(plate.transform.position.x, flashlight.transform.position.x, 2);
		Assert.Equal(Station.FloorY, flashlight.PolyColliderObj.bounds.min.y, 2);
		Assert.Equal(1, landed);
		Assert.Equal(1, Played("Flashlight drop"));

		Drop(s, flashlight, hand.transform.position);
		Assert.Same(hand.transform, flashlight.transform.parent);
		Assert.Equal(hand.transform.position.x, flashlight.transform.position.x, 2);
		Assert.True(flashlight.RigidbodyObj.isKinematic);
		Assert.Equal(1, Played("Flashlight drop"));

		// Picked up, it leaves the hand; let go in the air, it falls to the floor again.
		Drop(s, flashlight, s.At(Scene.Type.Garage, 20f, 10f));
		Assert.Equal(new[] { flashlight }, removed);
		Assert.Equal("Floor", flashlight.transform.parent.name);
		Assert.Equal(Station.FloorY, flashlight.PolyColliderObj.bounds.min.y, 2);
		Assert.Equal(2, landed);
		Assert.Equal(2, Played("Flashlight drop"));

		// The higher an item rests, the further back it is drawn; a surface may set its own order.
		Drop(s, cup, shelf.transform.position + new Vector3(0f, 2f, 0f));
		Drop(s, wrench, bench.transform.position + new Vector3(0f, 1f, 0f));
		Assert.Same(shelf.transform, cup.transform.parent);
		Assert.Equal(7f, cup.PolyColliderObj.bounds.min.y, 2);
		Assert.Equal(968, flashlight.MainSprite.sortingOrder);
		Assert.InRange(cup.MainSprite.sortingOrder, 567, 568);  // (1 - viewport y 0.432) * 1000
		Assert.Equal(300, wrench.MainSprite.sortingOrder);
		Assert.Equal("S_PICK", cup.MainSprite.sortingLayerName);
		Assert.Empty(EngineHost.Exceptions);
	}
}
