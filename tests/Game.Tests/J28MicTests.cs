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
		Mic mic = pc.gameObject.AddComponent<Mic>();
		mic.RecordedVoice = pc.gameObject.AddComponent<AudioSource>();
		mic.RecordedVoice.playOnAwake = false;
		EngineHost.Step(2);
		return mic;
	}

	[Fact]
	public void TapRecordsThreeSecondsAndPlaysThemBack()
	{
		Mic mic = Build();

		s.Tap(mic.transform.position);
		AudioClip voice = mic.RecordedVoice.clip;
		Assert.Equal(3f, voice.length, 3);
		Assert.True(Microphone.IsRecording(null));
		Assert.False(mic.RecordedVoice.isPlaying);

		EngineHost.Run(3.1f);
		Assert.False(Microphone.IsRecording(null));
		Assert.True(mic.RecordedVoice.isPlaying);
		Assert.Same(voice, mic.RecordedVoice.clip);
	}

	[Fact]
	public void SecondTapWhileRecordingCancelsThePlayback()
	{
		Mic mic = Build();

		s.Tap(mic.transform.position);
		EngineHost.Run(1f);
		s.Tap(mic.transform.position);
		Assert.False(Microphone.IsRecording(null));
		EngineHost.Run(1.5f);
		s.Tap(mic.transform.position);
		EngineHost.Run(1f);
		// The first recording's playback time has passed: the new recording goes on.
		Assert.True(Microphone.IsRecording(null));
		Assert.Empty(mic.RecordedVoice.PlayedClips);
		EngineHost.Run(2.1f);
		Assert.Single(mic.RecordedVoice.PlayedClips);
	}
}
