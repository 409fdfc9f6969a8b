// J36: the helpers that callers use.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;
using Zalmera;

/// <summary>
/// Checks the helpers the game's saves and input code call: text round trips, range maths, both
/// serializers, pointer rays, component lookups and sprite-based colliders.
/// </summary>
public class HelpersTests : GameTest
{
	[Fact]
	public void IntListSurvivesTheTextFormTheSaveUses()
	{
		List<int> ids = new List<int> { 3, 14, 7 };
		// The list must come back with the same values in the same order, and an empty list must
		// come back empty, not as a list holding one default entry.
		Assert.Equal(ids, Utils.ConvertStringToIntList(Utils.ConvertIntListToString(ids)));
		Assert.Empty(Utils.ConvertStringToIntList(Utils.ConvertIntListToString(new List<int>())));
	}

	/// <summary>
	/// Marked both [DataContract] and [Serializable] so the same type can pass through
	/// Utils.Serialize and Utilities.SerializeObject.
	/// </summary>
	[DataContract, Serializable]
	public class Progress
	{
		[DataMember] public string Room;
		[DataMember] public List<int> Unlocked;
	}

	[Fact]
	public void TextListsAndObjectsSurviveTheirRoundTrips()
	{
		// Empty fields between two commas are kept, so four fields come back, not three.
		Assert.Equal(new[] { "a", "b", "", "c" }, Utilities.SplitStringComma("a,b,,c"));
		Assert.Equal(new List<string> { "" }, Utilities.SplitStringToList(""));
		// 5 lies halfway along 0..10, so it maps to halfway along 100..200, giving 150; 15 maps
		// past the end to 250, so no clamping is expected.
		Assert.Equal(150f, Utilities.RemapInterval(5f, 0f, 10f, 100f, 200f));
		Assert.Equal(250f, Utilities.RemapInterval(15f, 0f, 10f, 100f, 200f));
		Assert.True(Utilities.IsInRange(1f, 0f, 2f));
		// The upper bound counts as outside the range.
		Assert.False(Utilities.IsInRange(2f, 0f, 2f));

		Progress p = new Progress { Room = "Garage", Unlocked = new List<int> { 104, 11 } };
		Progress xml = Utils.Deserialize<Progress>(Utils.Serialize(p));
		Assert.Equal("Garage", xml.Room);
		Assert.Equal(p.Unlocked, xml.Unlocked);
		// Text holding only spaces is expected to give null, not an exception.
		Assert.Null(Utils.Deserialize<Progress>("  "));
		Progress binary = Utilities.DeserializeObject<Progress>(Utilities.SerializeObject(p));
		Assert.Equal("Garage", binary.Room);
		Assert.Equal(p.Unlocked, binary.Unlocked);
	}

	[Fact]
	public void PointerRayAndComponentQueriesFindWhatIsThere()
	{
		Station s = Station.Build(Scene.Type.Garage);
		EngineHost.Step(2);
		Vector3 at = s.At(Scene.Type.Garage, 20f, 6f);
		// The plate is only 0.3 to the right of the cup, so both lie under the pointer at the
		// cup's spot.
		PickController cup = s.Item("Cup", at), plate = s.Item("Plate", at + new Vector3(0.3f, 0f, 0f));
		EngineHost.Move(s.ScreenPoint(at));
		EngineHost.Step(1);
		Assert.Equal((Vector2)at, Utilities.MousePosition);
		Assert.Equal(0.332f, Utilities.MousePositionViewport.y, 3);
		int pick = LayerMask.GetMask("L_PICK"), floor = LayerMask.GetMask("L_FLOOR");
		Assert.NotNull(Utilities.Ray2D(pick).collider);
		Assert.Null(Utilities.Ray2D(floor).collider);
		List<GameObject> under = new List<GameObject>();
		// Hits are reduced to distinct objects, so two colliders on one object do not count twice.
		foreach (RaycastHit2D h in Utilities.Ray2DAll(pick)) if (!under.Contains(h.collider.gameObject)) under.Add(h.collider.gameObject);
		Assert.Equal(2, under.Count);
		// At 0.7 right of the cup the ray is expected to find the plate, the nearer of the two
		// there.
		Assert.Same(plate.gameObject, Utilities.Ray2DCustom(pick, at + new Vector3(0.7f, 0f, 0f)).collider.gameObject);
		Assert.Empty(Utilities.Ray2DAllCustom(pick, at + new Vector3(5f, 0f, 0f)));
		// Downward from the spot the floor is met at y 3; upward from 8 below it, at y 2.
		Assert.Equal(3f, Utilities.Ray2DCustomDown(floor, at).point.y, 3);
		Assert.Equal(2f, Utilities.Ray2DCustomUp(floor, at - new Vector3(0f, 8f, 0f)).point.y, 3);

		GameObject panel = new GameObject("Panel"), a = new GameObject("A"), b = new GameObject("B");
		a.transform.SetParent(panel.transform);
		b.transform.SetParent(a.transform);
		panel.AddComponent<BoxCollider2D>();
		BoxCollider2D onA = a.AddComponent<BoxCollider2D>(), onB = b.AddComponent<BoxCollider2D>();
		// The panel's own collider is left out, and the deeper child's collider is expected first.
		Assert.Equal(new[] { onB, onA }, Utilities.GetChildsComponents<BoxCollider2D>(panel.transform));
		BoxCollider2D found = null;
		// Searching towards the parents starts at the object itself, so b's own collider is found.
		Assert.True(b.FillComponent(ref found, Help.Fill.Parent));
		Assert.Same(onB, found);
		Assert.True(panel.FillComponent(ref found, Help.Fill.Child));
		Assert.Same(panel.GetComponent<BoxCollider2D>(), found);
		Rigidbody2D body = null;
		// No Rigidbody2D exists anywhere, so the call reports false.
		Assert.False(a.FillComponent(ref body));
	}

	[Fact]
	public void CollidersAndBoundsComeFromTheSprites()
	{
		GameObject shelf = new GameObject("Shelf");
		shelf.transform.position = new Vector3(10f, 1.5f, 0f);
		shelf.AddComponent<SpriteRenderer>().sprite = Station.Art("Shelf", 2f, 1f);
		GameObject jar = new GameObject("Jar");
		jar.transform.SetParent(shelf.transform, false);
		jar.transform.localPosition = new Vector3(1.5f, 2f, 0f);
		jar.AddComponent<SpriteRenderer>().sprite = Station.Art("Jar", 1f, 3f);

		BaseCalc.CalculateBoxSelf(shelf);
		BoxCollider2D box = shelf.GetComponent<BoxCollider2D>();
		Assert.True(box.isTrigger);
		Assert.Equal(new Vector2(2f, 1f), box.size);
		// Including the child jar grows the box to 3 by 4 while its offset stays zero.
		BaseCalc.CalculateBox(shelf);
		Assert.Equal(new Vector2(3f, 4f), box.size);
		Assert.Equal(Vector2.zero, box.offset);
		BaseCalc.Calculate(shelf);
		// Calculate is expected to add a tiny three-point polygon, 0.02 wide and 0.01 tall, at y
		// -0.5.
		Assert.Equal(new[] { new Vector2(-0.01f, -0.5f), new Vector2(0.01f, -0.5f), new Vector2(0f, -0.49f) }, shelf.GetComponent<PolygonCollider2D>().points);
	}
}
