// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): audio state only —
// AudioClip (a name and a length), AudioSource, AudioListener and Microphone. No sound is made.
//
// An AudioSource plays its clip until the clip's length has passed (at its pitch), or on and on when it loops;
// PlayOneShot sounds keep isPlaying true until the longest of them ends, as in Unity. A source with a null clip
// never plays. Playing time advances after LateUpdate (EngineHost.AudioFrame) in unscaled time, as Unity's
// audio isn't slowed by Time.timeScale; AudioListener.pause holds it. playOnAwake (default on) plays the clip
// when the frame loop first sees the source enabled on an active object — so a clip set right after
// AddComponent still plays, as with a prefab — unless the source was already told to Play/Stop/Pause; and
// again each time it is re-enabled or its object re-activated. Disabling or deactivating stops it.
//
// Host surface (not Unity's): AudioSource.PlayedClips (names of the clips started by Play/PlayOneShot on that
// source, in order); EngineHost.MakeClip(name, seconds) makes a 44.1 kHz mono clip of that length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
	public enum AudioClipLoadType { DecompressOnLoad = 0, CompressedInMemory = 1, Streaming = 2 }
	public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }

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
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			Microphone.Reset();
		}
	}

	public sealed class AudioClip : Object
	{
		public delegate void PCMReaderCallback(float[] data);
		public delegate void PCMSetPositionCallback(int position);

		int samplesValue;
		int channelsValue = 1;
		int frequencyValue = 44100;
		float[] data;

		// Unity's constructor isn't public; the game's code calls it, so it is here.
		public AudioClip() { }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, stream, null, null);
		}
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback)
		{
			return Create(name, lengthSamples, channels, frequency, stream, pcmreadercallback, null);
		}
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
		{
			if (name == null) throw new NullReferenceException();
			if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
			if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
			if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samplesValue = lengthSamples;
			clip.channelsValue = channels;
			clip.frequencyValue = frequency;
			if (pcmreadercallback != null)
			{
				float[] all = new float[lengthSamples * channels];
				pcmreadercallback(all);
				clip.data = all;
			}
			return clip;
		}

		public float length { get { return frequencyValue > 0 ? (float)samplesValue / frequencyValue : 0f; } }
		public int samples { get { return samplesValue; } }
		public int channels { get { return channelsValue; } }
		public int frequency { get { return frequencyValue; } }
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
		public AudioClipLoadType loadType { get { return AudioClipLoadType.DecompressOnLoad; } }
		public bool preloadAudioData { get { return true; } }
		public bool loadInBackground { get { return false; } }
		public bool ambisonic { get { return false; } }
		public bool isReadyToPlay { get { return true; } }

		public bool LoadAudioData() { return true; }
		public bool UnloadAudioData() { return true; }

		// Samples are interleaved by channel, as Unity keeps them; unset samples are silence.
		public bool GetData(float[] data, int offsetSamples)
		{
			if (data == null) return false;
			int total = samplesValue * channelsValue;
			for (int i = 0; i < data.Length; i++)
			{
				int at = offsetSamples * channelsValue + i;
				data[i] = this.data != null && total > 0 ? this.data[((at % total) + total) % total] : 0f;
			}
			return true;
		}
		public bool SetData(float[] data, int offsetSamples)
		{
			if (data == null) return false;
			int total = samplesValue * channelsValue;
			if (total == 0) return false;
			if (this.data == null) this.data = new float[total];
			for (int i = 0; i < data.Length; i++)
			{
				int at = offsetSamples * channelsValue + i;
				this.data[((at % total) + total) % total] = data[i];
			}
			return true;
		}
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
		bool playing, paused;
		float playhead;          // seconds into the clip; negative while a delay runs
		List<float> shots = new List<float>();   // seconds left of each one-shot
		List<string> playedClips = new List<string>();

		public AudioClip clip { get { return clipValue; } set { clipValue = value; } }
		public bool loop { get { return loopValue; } set { loopValue = value; } }
		public bool mute { get { return muteValue; } set { muteValue = value; } }
		public float volume { get { return volumeValue; } set { volumeValue = Math.Max(0f, Math.Min(1f, value)); } }
		public float pitch { get { return pitchValue; } set { pitchValue = Math.Max(-3f, Math.Min(3f, value)); } }
		public bool playOnAwake { get { return playOnAwakeValue; } set { playOnAwakeValue = value; } }
		public float spatialBlend { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float dopplerLevel { get; set; } = 1f;
		public float spread { get; set; }
		public float panStereo { get; set; }
		public int priority { get; set; } = 128;
		public float reverbZoneMix { get; set; } = 1f;
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }

		public List<string> PlayedClips { get { Own(); return playedClips; } }

		public bool isPlaying
		{
			get
			{
				Own();
				return isActiveAndEnabled && !paused && ((playing && clipValue != null) || shots.Count > 0);
			}
		}
		public float time
		{
			get { Own(); return playing || paused ? Math.Max(0f, playhead) : 0f; }
			set { Own(); playhead = clipValue != null ? Math.Max(0f, Math.Min(clipValue.length, value)) : 0f; }
		}
		public int timeSamples
		{
			get { return clipValue != null ? (int)(time * clipValue.frequency) : 0; }
			set { if (clipValue != null) time = (float)value / clipValue.frequency; }
		}

		void Own()
		{
			if (stateId == GetInstanceID()) return;
			stateId = GetInstanceID();
			awakePending = true;
			activeSeen = false;
			playing = paused = false;
			playhead = 0f;
			shots = new List<float>();
			playedClips = new List<string>();
		}

		bool CanPlay()
		{
			if (isActiveAndEnabled) return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		public void Play() { PlayAfter(0f); }
		public void Play(ulong delay) { PlayAfter(delay / 44100f); }
		public void PlayDelayed(float delay) { PlayAfter(Math.Max(0f, delay)); }
		public void PlayScheduled(double time) { PlayAfter(Math.Max(0f, (float)(time - AudioSettings.dspTime))); }
		void PlayAfter(float delay)
		{
			Own();
			awakePending = false;
			if (!CanPlay() || clipValue == null) return;
			playing = true;
			paused = false;
			playhead = -delay;
			playedClips.Add(clipValue.name);
		}
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Own();
			awakePending = false;
			if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
			if (!CanPlay()) return;
			shots.Add(clip.length);
			playedClips.Add(clip.name);
		}
		public void Stop()
		{
			Own();
			awakePending = false;
			playing = paused = false;
			playhead = 0f;
			shots.Clear();
		}
		public void Pause() { Own(); awakePending = false; if (playing || shots.Count > 0) paused = true; }
		public void UnPause() { Own(); paused = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.spatialBlend = 1f;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}

		// One frame (EngineHost.AudioFrame): seconds of unscaled time.
		internal void Advance(float seconds)
		{
			Own();
			bool active = isActiveAndEnabled;
			if (!active)
			{
				if (activeSeen) { activeSeen = false; playing = paused = false; playhead = 0f; shots.Clear(); awakePending = true; }
				return;
			}
			if (!activeSeen)
			{
				activeSeen = true;
				if (awakePending && playOnAwakeValue && clipValue != null) Play();
				awakePending = false;
			}
			if (paused || (AudioListener.pause && !ignoreListenerPause)) return;
			float step = seconds * Math.Abs(pitchValue);
			for (int i = shots.Count - 1; i >= 0; i--)
			{
				shots[i] -= step;
				if (shots[i] <= 0.0001f) shots.RemoveAt(i);
			}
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

	public static class AudioSettings
	{
		public static double dspTime { get { return Time.unscaledTime; } }
		public static int outputSampleRate { get { return 44100; } }
	}

	public sealed class AudioListener : Behaviour
	{
		static float volumeValue = 1f;
		public static float volume { get { return volumeValue; } set { volumeValue = Math.Max(0f, Math.Min(1f, value)); } }
		public static bool pause { get; set; }
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
	}

	// Recording takes real (unscaled) time: a clip of the asked length is made at Start, IsRecording stays true
	// until End or, when not looping, until that length has passed; GetPosition is the sample being written.
	public static class Microphone
	{
		class Recording
		{
			public AudioClip clip;
			public bool loop;
			public float start;
			public int seconds;
			public int frequency;
		}

		const string DeviceName = "Built-in Microphone";
		static readonly Dictionary<string, Recording> recordings = new Dictionary<string, Recording>();

		public static string[] devices { get { return new string[] { DeviceName }; } }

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
			r.frequency = frequency;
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
		public static int GetPosition(string deviceName)
		{
			Recording r;
			if (!recordings.TryGetValue(Key(deviceName), out r)) return 0;
			int total = r.seconds * r.frequency;
			int at = (int)((Time.unscaledTime - r.start) * r.frequency);
			return r.loop ? at % total : Math.Min(at, total);
		}
		public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) { minFreq = 0; maxFreq = 0; }

		internal static void Reset() { recordings.Clear(); }
	}
}
