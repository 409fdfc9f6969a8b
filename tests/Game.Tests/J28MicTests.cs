// J28: the microphone prop records three seconds and plays them back (Mic).
using UnityEngine;
using Xunit;
using Zalmera;

public class J28MicTests : Kit
{
	Mic Build()
	{
		Build(Scene.Type.RestRoom);
		PickController pc = Button("Microphone", At(20f, 6f));
		Mic mic = Add<Mic>(pc);
		mic.RecordedVoice = Add<AudioSource>(pc);
		mic.RecordedVoice.playOnAwake = false;
		Step(2);
		return mic;
	}

	[Fact]
	public void TapRecordsThreeSecondsAndPlaysThemBack()
	{
		Mic mic = Build();

		Tap(mic);
		AudioClip voice = mic.RecordedVoice.clip;
		Assert.Equal(3f, voice.length, 3);
		Assert.True(Microphone.IsRecording(null));
		Assert.False(mic.RecordedVoice.isPlaying);

		Run(3.1f);
		Assert.False(Microphone.IsRecording(null));
		Assert.True(mic.RecordedVoice.isPlaying);
		Assert.Same(voice, mic.RecordedVoice.clip);
	}

	[Fact]
	public void SecondTapWhileRecordingCancelsThePlayback()
	{
		Mic mic = Build();

		Tap(mic);
		Run(1f);
		Tap(mic);
		Assert.False(Microphone.IsRecording(null));
		Run(1.5f);
		Tap(mic);
		Run(1f);
		// The first recording's playback time has passed: the new recording goes on.
		Assert.True(Microphone.IsRecording(null));
		Assert.Empty(mic.RecordedVoice.PlayedClips);
		Run(2.1f);
		Assert.Single(mic.RecordedVoice.PlayedClips);
	}
}
