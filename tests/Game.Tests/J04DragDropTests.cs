// J04: drag and drop. An item goes only into a container whose tag it lists, leaves it when picked
// up, falls to whatever is below it when dropped elsewhere (with its drop sound), and is sorted by
// the height of what it rests on.
using System.Collections.Generic;
using Dollhouse.Core;
using UnityEngine;
using Xunit;
using Zalmera;

public class J04DragDropTests : Kit
{
	// Dropped, an item is given a second to settle.
	void Settle(PickController item, Vector3 target)
	{
		Drop(item, target, 20);
		Run(1f);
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
		Build(Scene.Type.Garage);
		AudioClip thud = Station.Clip("Flashlight drop", 0.4f);
		s.Sound.audioEffs = new[] { s.Sound.audioEffs[0], s.Sound.audioEffs[1], thud };
		CharController dad = s.Character("Firefighter", At(16f, 5.5f), CharController.CharacterType.DAD);
		Container hand = dad.RightHand.container;
		Container plate = Slot("Plate", 23f, 6f, TagName.Plate);
		// The flashlight comes from its prefab, with its drop sound set before it wakes.
		PickController prefab = s.Item("Flashlight", At(20f, 4f), TagName.CharHandL, TagName.CharHandR);
		prefab.DropSound = thud;
		PickController flashlight = Object.Instantiate(prefab);
		Object.Destroy(prefab.gameObject);
		int landed = 0;
		flashlight.OnHitGround += delegate { landed++; };
		List<PickController> removed = new List<PickController>();
		hand.OnRemovedObject += removed.Add;
		GameObject shelf = Surface("Shelf", At(12.5f, 7f), 3f);
		GameObject bench = Surface("Workbench", At(27f, 5f), 2f);
		bench.AddComponent<OverriderSortOrder>().sortingOrder = 300;
		PickController cup = s.Item("Cup", At(21.5f, 4f));
		PickController wrench = s.Item("Wrench", At(25f, 4f));
		Step(3);

		// The plate does not take a flashlight: it falls to the floor below, with its sound.
		Settle(flashlight, P(plate));
		Assert.Equal(0, plate.transform.childCount);
		Assert.True(On(plate));
		Assert.Equal("Floor", flashlight.transform.parent.name);
		Assert.Equal(P(plate).x, P(flashlight).x, 2);
		Assert.Equal(Station.FloorY, flashlight.PolyColliderObj.bounds.min.y, 2);
		Assert.Equal(1, landed);
		Assert.Equal(1, Played("Flashlight drop"));

		Settle(flashlight, P(hand));
		Assert.Same(hand.transform, flashlight.transform.parent);
		Assert.Equal(P(hand).x, P(flashlight).x, 2);
		Assert.True(flashlight.RigidbodyObj.isKinematic);
		Assert.Equal(1, Played("Flashlight drop"));

		// Picked up, it leaves the hand; let go in the air, it falls to the floor again.
		Settle(flashlight, At(20f, 10f));
		Assert.Equal(new[] { flashlight }, removed);
		Assert.Equal("Floor", flashlight.transform.parent.name);
		Assert.Equal(Station.FloorY, flashlight.PolyColliderObj.bounds.min.y, 2);
		Assert.Equal(2, landed);
		Assert.Equal(2, Played("Flashlight drop"));

		// The higher an item rests, the further back it is drawn; a surface may set its own order.
		Settle(cup, shelf.transform.position + new Vector3(0f, 2f, 0f));
		Settle(wrench, bench.transform.position + new Vector3(0f, 1f, 0f));
		Assert.Same(shelf.transform, cup.transform.parent);
		Assert.Equal(7f, cup.PolyColliderObj.bounds.min.y, 2);
		Assert.Equal(968, flashlight.MainSprite.sortingOrder);
		Assert.InRange(cup.MainSprite.sortingOrder, 567, 568);  // (1 - viewport y 0.432) * 1000
		Assert.Equal(300, wrench.MainSprite.sortingOrder);
		Assert.Equal("S_PICK", cup.MainSprite.sortingLayerName);
	}
	[Fact]
	public void ATableKeepsItemsWithinItsEdgesAndShelvesSeatOnePerPlace()
	{
		Build(Scene.Type.Garage);
		Container table = Slot("Table", 14f, 5f, TagName.ShelfItem);
		Coll(table).size = new Vector2(4f, 1f);
		table.AcceptMultipleObj = true;
		Add<ContainerSlipping>(table).increaseLimitHeight = 0.5f;
		PickController book = s.Item("Book", At(16f, 4f), TagName.ShelfItem);
		PickController vase = s.Item("Vase", At(17.5f, 4f), TagName.ShelfItem);
		vase.MainSprite.sprite = Station.Art("Vase", 1f, 2.5f);
		Container shelf = Slot("Ambulance shelf", 26f, 8f, TagName.AmbulanceShelf, 2f);
		ContainerSlipToPosition places = Add<ContainerSlipToPosition>(shelf);
		places.positions = new List<Transform>();
		for (int i = 0; i < 2; i++)
		{
			Transform place = Station.Child(Room, "Place " + i, new Vector3(21f + i * 2f, 8f, 0f));
			Child(place, "Slot");
			places.positions.Add(place);
		}
		List<PickController> kits = new List<PickController>();
		for (int i = 0; i < 3; i++)
			kits.Add(s.Item("First aid kit " + i, At(20f + i * 1.5f, 4f), TagName.AmbulanceShelf));
		Step(3);

		// Dropped at the table's right end, the book is pushed back in; the vase is too tall for it.
		Settle(book, P(table) + new Vector3(1.8f, 0f, 0f));
		Assert.Same(table.transform, book.transform.parent);
		Assert.Equal(P(table).x + 1.5f, P(book).x, 2);
		Settle(vase, P(table));
		Assert.Equal(Station.FloorY, vase.PolyColliderObj.bounds.min.y, 2);

		foreach (PickController kit in kits)
			Settle(kit, P(shelf));
		Assert.Same(places.positions[0], kits[0].transform.parent);
		Assert.Same(places.positions[1], kits[1].transform.parent);
		Assert.Equal(places.positions[1].position, kits[1].transform.position);
		Assert.Equal(Station.FloorY, kits[2].PolyColliderObj.bounds.min.y, 2);
	}

	[Fact]
	public void SlotsSnapStraightenRaiseAndSoundWhatTheyTake()
	{
		Build(Scene.Type.Garage);
		AudioClip sizzle = Station.Clip("Steak drop", 0.3f);
		s.Sound.audioEffs = new[] { s.Sound.audioEffs[0], sizzle };
		Container hook = Slot("Helmet hook", 14f, 8f, TagName.FiretruckHelmets);
		hook.dropPoint = new Vector2(0.4f, 0.3f);
		Add<TruckContainer>(hook);
		Container holder = Slot("Mask holder", 18f, 8f, TagName.OxygenMask);
		Add<OxygenMaskReceive>(holder);
		Container plate = Slot("Plate", 22f, 6f, TagName.Plate);
		Add<OnReceiveDropSound>(plate);
		Container locker = Slot("Locker", 26f, 8f, TagName.Locker);
		PickController spare = s.Item("Spare helmet", At(26f, 4f), TagName.Locker);
		Add<SimulateReceive>(locker).obj = spare;
		PickController helmet = s.Item("Helmet", At(14f, 4f), TagName.FiretruckHelmets);
		PickController mask = s.Item("Oxygen mask", At(18f, 4f), TagName.OxygenMask);
		mask.transform.eulerAngles = new Vector3(0f, 0f, 40f);
		mask.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		PickController steak = s.Item("Steak", At(22f, 4f), TagName.Plate);
		steak.DropSound = sizzle;
		Add<PlateContainerPushUp>(steak).yPush = 0.4f;
		Run(0.2f);
		Assert.Same(locker.transform, spare.transform.parent);

		Settle(helmet, P(hook));
		Settle(mask, P(holder));
		Settle(steak, P(plate));
		Assert.Same(hook.transform, helmet.transform.parent);
		Assert.Equal(Vector3.zero, helmet.transform.localPosition);
		Assert.Same(holder.transform, mask.transform.parent);
		Assert.Equal(0f, mask.transform.eulerAngles.z, 3);
		Assert.Equal(Vector3.one, mask.transform.localScale);
		Assert.Same(plate.transform, steak.transform.parent);
		Assert.Equal(0.4f, steak.transform.localPosition.y, 3);
		Assert.Equal(1, Played("Steak drop"));
	}
}
