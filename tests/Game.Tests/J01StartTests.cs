// J01: the start. The managers come up, the saved counters load (and survive a restart), the first
// room shows with its music, and analytics, attribution and store validation start.
using System;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using Xunit;
using Zalmera;

public class J01StartTests : GameTest
{
	[Fact]
	public void TheStationStartsInTheFirstRoomWithItsMusicAndTheSavedCounters()
	{
		PlayerPrefs.SetInt("HeartsCollected", 4);
		PlayerPrefs.SetInt("StarsColected", 12);
		PlayerPrefs.SetInt("CurrentDay", 3);
		PlayerPrefs.SetInt("HeartsBarIsFull", 1);
		PlayerPrefs.SetString("UnlockedItemsID", Utils.ConvertIntListToString(new List<int> { 7, 2 }));
		FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
		FirebaseAnalytics.LoggedEvents.Clear();
		string attribution = "none yet", store = "none yet";
		Environment.SetEnvironmentVariable(AppsFlyer.ConversionDataSetting, "{\"media_source\":\"tv_ad\"}");
		try
		{
			Station s = Station.Build(Scene.Type.Garage, Scene.Type.Hallway);
			AppsFlyerController.Instance.OnAppsFlyerResponse += delegate (string source) { attribution = source; };
			Validation.Instance.OnValidationResponse += delegate (string label) { store = label; };
			EngineHost.Step(3);

			Assert.Equal(4, s.Game.HeartsCollected);
			Assert.Equal(12, s.Game.StarsColected);
			Assert.Equal(3, s.Game.CurrentDay);
			Assert.True(s.Game.HeartsBarIsFull);
			Assert.Equal(new List<int> { 7, 2 }, s.Game.UnlockedItemsID);

			// The garage (x 40..80) is in view and its music plays; the hallway's does not.
			Assert.Equal(Scene.Type.Garage, s.Screen.SelectedScene);
			Assert.InRange(s.Camera.transform.position.x, 40f, 80f);
			Scene garage = Array.Find(s.Screen.Scenes, x => x.currentScene == Scene.Type.Garage);
			Scene hallway = Array.Find(s.Screen.Scenes, x => x.currentScene == Scene.Type.Hallway);
			Assert.True(garage.controller.IsPlaying);
			Assert.Equal("Garage music", garage.controller.SoundClip.name);
			Assert.True(garage.controller.Loop);
			Assert.False(hallway.controller.IsPlaying);

			Assert.True(FirebaseAnalytics.CollectionEnabled);
			Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.Name == "scene_change__Garage");
			Assert.Equal("tv_ad", attribution);
			Assert.Equal("not_recognized", store);

			// Progress made in play is saved, and a restart on the same device loads it again.
			s.Game.StarsColected = 15;
			s.Game.UnlockedItemsID.Add(9);
			SaveManager.Instance.SaveGame();
			Assert.Empty(EngineHost.Exceptions);
			EngineHost.Reset();
			Station again = Station.Build(Scene.Type.Garage, Scene.Type.Hallway);
			EngineHost.Step(3);
			Assert.Equal(15, again.Game.StarsColected);
			Assert.Equal(4, again.Game.HeartsCollected);
			Assert.Equal(new List<int> { 7, 2, 9 }, again.Game.UnlockedItemsID);
		}
		finally
		{
			Environment.SetEnvironmentVariable(AppsFlyer.ConversionDataSetting, null);
		}
	}
}
