// J34 cross-promotion strip, J35 analytics, attribution and store label.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalmera;

public class J34CrossPromoTests : J29Scene
{
	/// <summary>
	/// Clears the list URL setting so it does not carry into later tests.
	/// </summary>
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(ParseController.UrlSetting, null);
		base.Dispose();
	}

	/// <summary>
	/// Walks up from the test binaries' folder to the first folder holding
	/// stubs/crosspromo/games.json; null if no ancestor has it.
	/// </summary>
	static string CrossPromoFolder()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "stubs", "crosspromo", "games.json"))) return Path.Combine(d.FullName, "stubs", "crosspromo");
		return null;
	}

	/// <summary>
	/// Steps one frame at a time until the condition holds, giving up after 500 frames.
	/// </summary>
	static void StepUntil(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++) Step(1);
	}

	[Fact]
	public void GamesStripShowsTheOtherGamesHighestIdFirstAndOpensTheirStorePages()
	{
		// The cross-promotion list is read from the local folder instead of a server.
		Environment.SetEnvironmentVariable(ParseController.UrlSetting, CrossPromoFolder());
		Menu(Scene.Type.Garage);
		MenuLayoutScroll scroll = Games.ItemsTransform.GetComponent<MenuLayoutScroll>();
		Transform items = Ui("Items", scroll.transform, 0f, 0f, 450f, 170f).transform;
		GameObject button = new GameObject("GameButton", typeof(RectTransform));
		((RectTransform)button.transform).sizeDelta = new Vector2(150f, 150f);
		button.AddComponent<Image>();
		button.AddComponent<Button>();
		button.AddComponent<UIButtonIconCrossPromo>();
		Add<AddToLayoutExample>(new GameObject("CrossPromo").transform, a => { a.prefab = button; a.itemsContainer = items; a.menuScroll = scroll; });
		ButtonGoToScene door = Door(Scene.Type.MainMenu, 16f, Scene.Type.Garage);
		// The list loads over several frames; the test waits for its three games.
		StepUntil(() => items.childCount == 3);
		string[] order = new string[3];
		for (int i = 0; i < 3; i++)
		{
			Transform game = items.GetChild(i);
			order[i] = game.name + " " + game.GetComponent<Image>().sprite.name + " " + game.GetComponent<UIButtonIconCrossPromo>().GameID.game_id;
		}
		// Each icon is named, drawn and identified after its game, highest id first.
		Assert.Equal(new[] { "game_id_3 crosspromo_3 3", "game_id_2 crosspromo_2 2", "game_id_1 crosspromo_1 1" }, order);
		// The scroll area takes the width of the items container.
		Assert.Equal(450f, scroll.rect.sizeDelta.x);

		Tap(door);
		Tap(GamesButton);
		Run(1f);
		Assert.False(Games.isHidden);
		// Without a layout group the icons overlap: the one drawn last is the one under the finger.
		UIButtonIconCrossPromo top = items.GetChild(2).GetComponent<UIButtonIconCrossPromo>();
		Tap(top);
		Assert.Equal("https://play.google.com/store/apps/details?id=com.example.crosspromo.game1", Application.LastOpenedURL);

		// Back on the main menu the list is read again and the strip rebuilt.
		Tap(HomeButton);
		// The old icons are destroyed (Unity's null check on top) before three new ones take their
		// place.
		StepUntil(() => !top && items.childCount == 3);
		Assert.Equal("game_id_3", items.GetChild(0).name);
	}
}

public class J35ReportTests : GameTest
{
	[Fact]
	public void AttributionWithoutConversionDataTellsListenersNull()
	{
		Station.Build(Scene.Type.Garage);
		List<string> heard = new List<string>();
		AppsFlyerController.Instance.OnAppsFlyerResponse += r => heard.Add(r);
		EngineHost.Step(3);
		// Listeners hear exactly one response, a null.
		Assert.Equal(new string[] { null }, heard);
	}
}
