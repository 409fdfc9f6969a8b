// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): audio state only —
// AudioClip (a name and a length), AudioSource, AudioListener and Microphone. No sound is made.
//
// An AudioSource plays its clip until the clip's length has passed (at its pitch), or on and on when it loops.
// A source with a null clip never plays. Playing time advances after LateUpdate (EngineHost.AudioFrame) in unscaled time, as Unity's
// audio isn't slowed by Time.timeScale; AudioListener.pause holds it. playOnAwake (default on) plays the clip
// when the frame loop first sees the source enabled on an active object — so a clip set right after
// AddComponent still plays, as with a prefab — unless the source was already told to Play/Stop; and
// again each time it is re-enabled or its object re-activated. Disabling or deactivating stops it.
//
// Host surface (not Unity's): AudioSource.PlayedClips (names of the clips started by Play on that
// source, in order); EngineHost.MakeClip(name, seconds) makes a 44.1 kHz mono clip of that length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public static partial class EngineHost
	{
		public static AudioClip MakeClip(string name, float seconds)
		{
			return AudioClip.Create(name, Math.Max(0, (int)Math.Round(seconds * 44100.0)), 1, 44100, false);
		}

		static partial void AudioFrame()
		{
			List<AudioSource> sources = new List<AudioSource>();
			foreach (GameObject go in AllGameObjects())
				foreach (Component c in go.components)
					if (c is AudioSource && !c.destroyed) sources.Add((AudioSource)c);
			foreach (AudioSource s in sources) if (!s.destroyed) s.Advance(Time.unscaledDeltaTime);
		}

		static partial void ResetAudio()
		{
			AudioListener.pause = false;
			Microphone.Reset();
		}
	}

	public sealed class AudioClip : Object
	{
		int samplesValue;
		int frequencyValue = 44100;

		// Unity's constructor isn't public; the game's code calls it, so it is here.
		public AudioClip() { }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (name == null) throw new NullReferenceException();
			if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
			if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
			if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samplesValue = lengthSamples;
			clip.frequencyValue = frequency;
			return clip;
		}

		public float length { get { return frequencyValue > 0 ? (float)samplesValue / frequencyValue : 0f; } }
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip clipValue;
		bool loopValue, muteValue;
		float volumeValue = 1f, pitchValue = 1f;
		bool playOnAwakeValue = true;

		// Run state; stateId is the instance it belongs to, so a copy made by Instantiate starts afresh.
		int stateId;
		bool awakePending, activeSeen;
		bool playing;
		float playhead;          // seconds into the clip
		List<string> playedClips = new List<string>();

		public AudioClip clip { get { return clipValue; } set { clipValue = value; } }
		public bool loop { get { return loopValue; } set { loopValue = value; } }
		public bool mute { get { return muteValue; } set { muteValue = value; } }
		public float volume { get { return volumeValue; } set { volumeValue = Math.Max(0f, Math.Min(1f, value)); } }
		public float pitch { get { return pitchValue; } set { pitchValue = Math.Max(-3f, Math.Min(3f, value)); } }
		public bool playOnAwake { get { return playOnAwakeValue; } set { playOnAwakeValue = value; } }
		public float spatialBlend { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
		public float maxDistance { get; set; } = 500f;
		public float dopplerLevel { get; set; } = 1f;
		public bool ignoreListenerPause { get; set; }

		public List<string> PlayedClips { get { Own(); return playedClips; } }

		public bool isPlaying
		{
			get
			{
				Own();
				return isActiveAndEnabled && playing && clipValue != null;
			}
		}

		void Own()
		{
			if (stateId == GetInstanceID()) return;
			stateId = GetInstanceID();
			awakePending = true;
			activeSeen = false;
			playing = false;
			playhead = 0f;
			playedClips = new List<string>();
		}

		bool CanPlay()
		{
			if (isActiveAndEnabled) return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		public void Play()
		{
			Own();
			awakePending = false;
			if (!CanPlay() || clipValue == null) return;
			playing = true;
			playhead = 0f;
			playedClips.Add(clipValue.name);
		}
		public void Stop()
		{
			Own();
			awakePending = false;
			playing = false;
			playhead = 0f;
		}

		// One frame (EngineHost.AudioFrame): seconds of unscaled time.
		internal void Advance(float seconds)
		{
			Own();
			bool active = isActiveAndEnabled;
			if (!active)
			{
				if (activeSeen) { activeSeen = false; playing = false; playhead = 0f; awakePending = true; }
				return;
			}
			if (!activeSeen)
			{
				activeSeen = true;
				if (awakePending && playOnAwakeValue && clipValue != null) Play();
				awakePending = false;
			}
			if (AudioListener.pause && !ignoreListenerPause) return;
			float step = seconds * Math.Abs(pitchValue);
			if (!playing) return;
			if (clipValue == null) { playing = false; return; }
			playhead += step;
			float length = clipValue.length;
			if (playhead >= length - 0.0001f)
			{
				if (loopValue && length > 0f) playhead %= length;
				else { playing = false; playhead = 0f; }
			}
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	// Recording takes real (unscaled) time: a clip of the asked length is made at Start, IsRecording stays true
	// until End or, when not looping, until that length has passed.
	public static class Microphone
	{
		class Recording
		{
			public AudioClip clip;
			public bool loop;
			public float start;
			public int seconds;
		}

		const string DeviceName = "Built-in Microphone";
		static readonly Dictionary<string, Recording> recordings = new Dictionary<string, Recording>();

		static string Key(string deviceName) { return string.IsNullOrEmpty(deviceName) ? DeviceName : deviceName; }

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			if (lengthSec <= 0) { Debug.LogError("Length of recording must be greater than zero seconds (was: " + lengthSec + " seconds)"); return null; }
			if (lengthSec > 60 * 60) { Debug.LogError("Length of recording must be less than one hour (was: " + lengthSec + " seconds)"); return null; }
			if (frequency <= 0) { Debug.LogError("Frequency must be greater than zero"); return null; }
			Recording r = new Recording();
			r.clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			r.loop = loop;
			r.start = Time.unscaledTime;
			r.seconds = lengthSec;
			recordings[Key(deviceName)] = r;
			return r.clip;
		}
		public static void End(string deviceName) { recordings.Remove(Key(deviceName)); }
		public static bool IsRecording(string deviceName)
		{
			Recording r;
			if (!recordings.TryGetValue(Key(deviceName), out r)) return false;
			return r.loop || Time.unscaledTime - r.start < r.seconds;
		}

		internal static void Reset() { recordings.Clear(); }
	}
}
