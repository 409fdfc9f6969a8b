// J14: the vending machine hands out a drink into its tray.
using UnityEngine;
using Xunit;
using Zalmera;

public class J14VendingTests : PropTest
{
	public J14VendingTests() : base(Scene.Type.Hallway) { }

	[Fact]
	public void TapGivesOneDrinkThatIsTakenFromTheTray()
	{
		PickController machinePc = Button("VendingMachine", 16f, 9f);
		Add<OverriderSortOrder>(machinePc).sortingOrder = 20;
		VendingMachine machine = Add<VendingMachine>(machinePc);
		machine.Anim = Add<Animator>(Station.Child(Room, "Goods", new Vector3(16f, 10f, 0f)));
		machine.AnimatinName1 = "Drop";
		machine.goodsMask = Station.Child(Room, "GoodsMask", new Vector3(16f, 9f, 0f));
		machine.sound1 = Fx("Vending");
		GameObject cola = Asset("ColaDrink");
		cola.AddComponent<SpriteRenderer>().sprite = Station.Art("Cola");
		cola.AddComponent<PickController>().pickupOffset = 0f;
		machine.prefabToSpawn = cola.GetComponent<PickController>();
		machine.cont = Box("Tray", 16f, 5f, TagName.ShelfItem);
		VendingMachineContainer tray = Add<VendingMachineContainer>(machine.cont);
		tray.Anim = Add<Animator>(Station.Child(Room, "TrayFlap", new Vector3(16f, 5f, 0f)));
		tray.AnimatinName1 = "Flap";
		PickController doorPc = Button("TrayDoor", 20f, 5f);
		ToggleVendingMachineDoor door = Add<ToggleVendingMachineDoor>(doorPc);
		Animator doorAnim = Add<Animator>(doorPc);
		door.AnimatinName1 = "Open";
		door.cont = machine.cont;
		EngineHost.Step(5);

		Tap(doorPc);
		Assert.Null(doorAnim.CurrentState);
		Tap(machinePc);
		Assert.True(Played("Vending"));
		GameObject drink = GameObject.Find("ColaDrink(Clone)");
		Assert.Same(machine.cont.transform, drink.transform.parent);
		Assert.Equal(new Vector3(0.6f, 0.6f, 1f), drink.transform.localScale);
		Assert.Equal(20, drink.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.False(drink.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(0f, machine.goodsMask.localPosition.z);
		EngineHost.Run(0.6f);
		Assert.Equal(machine.cont.transform.position, drink.transform.position);
		Assert.Equal(270f, drink.transform.localEulerAngles.z, 3);
		Assert.Equal(Vector3.one, drink.transform.localScale);
		Assert.True(drink.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(-0.03f, machine.goodsMask.localPosition.z);
		Assert.Equal("Drop", machine.Anim.CurrentState);

		// One at a time: the full tray gives nothing more.
		Tap(machinePc);
		Assert.Single(GameObject.FindObjectsOfType<PickController>(), p => p.name == "ColaDrink(Clone)");
		Tap(doorPc);
		Assert.Equal("Open", doorAnim.CurrentState);

		Drag(drink.transform, At(12f, 4f));
		Assert.Null(drink.GetComponentInParent<Container>());
		Assert.Equal(0f, drink.transform.localEulerAngles.z);
		Assert.Equal("Flap", tray.Anim.CurrentState);
		Clean();
	}
}
