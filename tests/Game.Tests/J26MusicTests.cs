// J26: the stereo (MusicPlayer, Equalizer, FlickerSpeakers, MusicPlayerBackForward).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalmera;

public class J26MusicTests : Kit
{
	/// <summary>
	/// Asserting lit == i at each enabled bar means every earlier bar was also enabled. Bars 0, 1,
	/// 2 lit give 3, while bars 0 and 2 lit fail at i = 2 with lit at 1.
	/// </summary>
	static int Lit(Equalizer eq)
	{
		int lit = 0;
		for (int i = 0; i < eq.transform.childCount; i++)
		{
			if (!eq.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled) continue;
			Assert.Equal(lit, i); // the lit bars are always the bottom ones
			lit++;
		}
		return lit;
	}

	[Fact]
	public void StereoPlaysTracksWithBarsAndSpeakers()
	{
		Build(Scene.Type.RestRoom);
		Transform room = Room;
		PickController stereo = Button("Stereo", At(20f, 5f), 0f);
		SpriteRenderer artOff = Sprite(stereo, "StereoOff"), artOn = Sprite(stereo, "StereoOn", false);
		MusicPlayer player = Add<MusicPlayer>(stereo);
		player.indicatorOn = Sprite(room, "IndicatorOn", false);
		player.indicatorOff = Sprite(room, "IndicatorOff");
		// Three songs, each 60 s long.
		for (int i = 1; i <= 3; i++) player.musics.Add(Sound("Song " + i, 60f));
		Transform bars = Child(room, "Equalizer");
		// Six bars, all disabled at the start.
		for (int i = 0; i < 6; i++) Sprite(bars, "Equalizer" + i, false);
		Equalizer eq = Add<Equalizer>(bars);
		player.equalizers.Add(eq);
		FlickerSpeakers speaker = new GameObject("Speaker").AddComponent<FlickerSpeakers>();
		speaker.Sprite1 = Station.Art("Speaker1");
		speaker.Sprite2 = Station.Art("Speaker2");
		SpriteRenderer cone = Sprite(speaker, "Cone");
		// The cone starts on Sprite1, so the swap to Sprite2 after playing starts can be seen.
		cone.sprite = speaker.Sprite1;
		player.speakers.Add(speaker);
		player.forwardButton = Button("Forward", At(22f, 5f));
		Add<MusicPlayerBackForward>(player.forwardButton).type = MusicPlayerBackForward.ButtonType.Forward;
		player.backButton = Button("Back", At(18f, 5f));
		Add<MusicPlayerBackForward>(player.backButton).type = MusicPlayerBackForward.ButtonType.Back;
		Step(2);

		// Forward before the stereo is on plays none of the songs.
		Tap(player.forwardButton);
		Assert.Equal(0, Played("Song 1") + Played("Song 2") + Played("Song 3"));

		Tap(stereo);
		Assert.True(player.indicatorOn.enabled && !player.indicatorOff.enabled);
		Assert.True(artOn.enabled && !artOff.enabled);
		Assert.Equal(1, Sounding("Song 1"));
		// 0.12 s after playing starts, the cone shows Sprite2.
		Run(0.12f);
		Assert.Same(speaker.Sprite2, cone.sprite);

		// The bars climb one at a time to a random height of one to six and fall back, on and on.
		List<int> heights = new List<int>();
		// Only changes of height are recorded. Each change must be exactly one bar, the full six
		// must be reached, and more than 40 changes must happen in 1500 frames.
		for (int f = 0; f < 1500; f++)
		{
			int lit = Lit(eq);
			if (heights.Count == 0 || heights[heights.Count - 1] != lit) heights.Add(lit);
			Step(1);
		}
		for (int i = 1; i < heights.Count; i++) Assert.Equal(1, Mathf.Abs(heights[i] - heights[i - 1]));
		Assert.Contains(6, heights);
		Assert.True(heights.Count > 40);

		Tap(player.forwardButton);
		Assert.Equal(1, Sounding("Song 2"));
		Assert.Equal(0, Sounding("Song 1"));
		// Two backs from song 2 go to song 1 and then round to song 3.
		Tap(player.backButton);
		Tap(player.backButton);
		Assert.Equal(1, Sounding("Song 3"));
		Assert.Equal(0, Sounding("Song 2"));

		Tap(stereo);
		Assert.True(player.indicatorOff.enabled && !player.indicatorOn.enabled);
		Assert.True(artOff.enabled && !artOn.enabled);
		Assert.Equal(0, Sounding("Song 3"));
		Assert.Same(speaker.Sprite1, cone.sprite);
		// One second after switching off, no bar is lit and the cone is still on Sprite1.
		Run(1f);
		Assert.Equal(0, Lit(eq));
		Assert.Same(speaker.Sprite1, cone.sprite);
	}
}
