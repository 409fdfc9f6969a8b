// J14: the vending machine hands out a drink into its tray.
using UnityEngine;
using Xunit;
using Zalmera;
using PC = Zalmera.PickController;

public class J14VendingTests : Kit
{
	public J14VendingTests() : base(Scene.Type.Hallway) { }

	[Fact]
	public void TapGivesOneDrinkThatIsTakenFromTheTray()
	{
		PC machinePc = Button("Machine", At(16f, 9f));
		// The machine is a tappable button drawn at sorting order 20.
		Add<OverriderSortOrder>(machinePc).sortingOrder = 20;
		VendingMachine machine = Add<VendingMachine>(machinePc);
		machine.Anim = Add<Animator>(Child(Room, "Goods", 16f, 10f));
		machine.AnimatinName1 = "Drop";
		machine.goodsMask = Child(Room, "Mask", 16f, 9f);
		machine.sound1 = Sound("Vending");
		GameObject cola = Asset("ColaDrink");
		Add<SpriteRenderer>(cola.transform).sprite = Station.Art("Cola");
		machine.prefabToSpawn = Add<PC>(cola.transform);
		// The tray is a ShelfItem slot, and the dispensed drink is parented to it.
		machine.cont = Slot("Tray", 16f, 5f, TagName.ShelfItem);
		VendingMachineContainer tray = Add<VendingMachineContainer>(machine.cont);
		tray.Anim = Add<Animator>(Child(Room, "Flap", 16f, 5f));
		tray.AnimatinName1 = "Flap";
		PC doorPc = Button("TrayDoor", At(20f, 5f));
		ToggleVendingMachineDoor door = Add<ToggleVendingMachineDoor>(doorPc);
		Animator doorAnim = Add<Animator>(doorPc);
		door.AnimatinName1 = "Open";
		door.cont = machine.cont;
		Run(0.1f);

		Tap(doorPc);
		// With the tray empty, tapping the door plays no animation, so the current state stays
		// null.
		Assert.Null(doorAnim.CurrentState);
		// A tap plays Vending and spawns the drink straight into the tray at 0.6 scale. Its
		// collider stays off while it falls.
		Tap(machinePc);
		Assert.True(Played("Vending") > 0);
		Transform drink = GameObject.Find("ColaDrink(Clone)").transform;
		Assert.Same(machine.cont.transform, drink.parent);
		Assert.Equal(new Vector3(0.6f, 0.6f, 1f), drink.localScale);
		Assert.False(Coll(drink).enabled);
		// After 0.6 seconds the drink rests at the tray point, turned 270 degrees, with its
		// collider back on. The mask is pushed to z -0.03, and the goods Animator is in "Drop".
		Run(0.6f);
		Assert.Equal(P(machine.cont), drink.position);
		Assert.Equal(270f, drink.localEulerAngles.z, 3);
		Assert.True(Coll(drink).enabled);
		Assert.Equal(-0.03f, machine.goodsMask.localPosition.z);
		Assert.Equal("Drop", machine.Anim.CurrentState);

		// One at a time: the full tray gives nothing more.
		Tap(machinePc);
		Assert.Single(Object.FindObjectsOfType<PC>(), p => p.name == "ColaDrink(Clone)");
		// With a drink in the tray, the door now opens.
		Tap(doorPc);
		Assert.Equal("Open", doorAnim.CurrentState);
		// Taking the drink out frees it from any container, resets its tilt to 0 and plays the
		// tray's Flap animation.
		Drop(drink, At(12f, 4f));
		Assert.Null(drink.GetComponentInParent<Container>());
		Assert.Equal(0f, drink.localEulerAngles.z);
		Assert.Equal("Flap", tray.Anim.CurrentState);
	}
}
