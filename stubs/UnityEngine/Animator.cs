// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Animator that records
// what it was told — the states played and the parameters set — and keeps a state clock. There is no
// controller: a state has no motion, lasts 1 second unless the host says otherwise (SetStateLength), and its
// normalizedTime advances by speed / length per second while the Animator is enabled on an active object
// (EngineHost.RenderFrame).
//
// Host surface (not Unity's): CurrentState (the last state played, null before any), Played (every state name
// or "#hash" passed to Play/CrossFade, in order), Parameters (name -> value of the SetBool/SetFloat/
// SetInteger/SetTrigger calls; a trigger is true until ResetTrigger), Stopped (Stop was called and no Play
// since), SetStateLength(state, seconds), AddEvent(state, time, functionName): the state's clip has that
// animation event; when the state's clock passes time (seconds), functionName is sent to the Animator's
// GameObject as SendMessage sends it (in time order; an event that plays a state ends that frame's events).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 60f;
		public bool legacy { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		internal float normalized, stateLength, stateSpeed;
		internal bool looping;

		public bool IsName(string name)
		{
			if (stateName == null || name == null) return false;
			return name == stateName || name == "Base Layer." + stateName || name.EndsWith("." + stateName);
		}
		public bool IsTag(string tag) { return false; }
		public float normalizedTime { get { return normalized; } }
		public float length { get { return stateLength; } }
		public float speed { get { return stateSpeed; } }
		public float speedMultiplier { get { return 1f; } }
		public bool loop { get { return looping; } }
		public int shortNameHash { get { return Animator.StringToHash(stateName ?? ""); } }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (stateName ?? "")); } }
		public int nameHash { get { return fullPathHash; } }
		public int tagHash { get { return 0; } }
	}

	public class Animator : Behaviour
	{
		struct ClipEvent { public string state, functionName; public float time; }

		static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();

		int stateId;
		string currentState;
		float stateTime;   // seconds into the current state, at speed
		bool stopped;
		List<string> played = new List<string>();
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		List<ClipEvent> events = new List<ClipEvent>();
		float speedValue = 1f;

		public float speed { get { return speedValue; } set { speedValue = value; } }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public int layerCount { get { return 1; } }
		public bool isInitialized { get { return true; } }
		public bool hasBoundPlayables { get { return false; } }

		// ---- host surface ----
		public string CurrentState { get { Own(); return currentState; } }
		public List<string> Played { get { Own(); return played; } }
		public Dictionary<string, object> Parameters { get { Own(); return parameters; } }
		public bool Stopped { get { Own(); return stopped; } }
		public void SetStateLength(string state, float seconds) { Own(); stateLengths[state] = Math.Max(0.0001f, seconds); }
		public void AddEvent(string state, float time, string functionName)
		{
			Own();
			ClipEvent e = new ClipEvent();
			e.state = state;
			e.time = time;
			e.functionName = functionName;
			int i = events.Count;
			while (i > 0 && events[i - 1].time > time) i--;
			events.Insert(i, e);
		}

		// The recorded state belongs to this instance: a copy made by Instantiate starts with none.
		void Own()
		{
			if (stateId == GetInstanceID()) return;
			stateId = GetInstanceID();
			currentState = null;
			stateTime = 0f;
			stopped = false;
			played = new List<string>();
			parameters = new Dictionary<string, object>();
			stateLengths = new Dictionary<string, float>(stateLengths);
			events = new List<ClipEvent>(events);
		}

		float LengthOf(string state)
		{
			float l;
			return state != null && stateLengths.TryGetValue(state, out l) ? l : 1f;
		}

		public static int StringToHash(string name)
		{
			// FNV-1a, 32 bits: stable across runs.
			uint h = 2166136261;
			foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
			int hash = unchecked((int)h);
			lock (hashNames) hashNames[hash] = name ?? "";
			return hash;
		}
		static string NameOf(int hash)
		{
			string name;
			lock (hashNames) if (hashNames.TryGetValue(hash, out name)) return name;
			return "#" + hash;
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		// Without a normalizedTime the state starts from 0, unless it is the one already playing, which goes on.
		public void Play(string stateName, int layer, float normalizedTime)
		{
			Own();
			played.Add(stateName);
			stopped = false;
			bool same = stateName == currentState;
			currentState = stateName;
			if (!float.IsNegativeInfinity(normalizedTime)) stateTime = normalizedTime * LengthOf(stateName);
			else if (!same) stateTime = 0f;
		}
		public void Play(int stateNameHash) { Play(NameOf(stateNameHash), -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(NameOf(stateNameHash), layer, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { Play(NameOf(stateNameHash), layer, normalizedTime); }
		public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
		{
			Play(stateName, layer, float.IsNegativeInfinity(fixedTime) ? fixedTime : fixedTime / LengthOf(stateName));
		}
		public void CrossFade(string stateName, float transitionDuration) { CrossFade(stateName, transitionDuration, -1, float.NegativeInfinity); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { CrossFade(stateName, transitionDuration, layer, float.NegativeInfinity); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			Play(stateName, layer, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}
		public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			CrossFade(NameOf(stateNameHash), transitionDuration, layer, normalizedTime);
		}
		public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer = -1, float fixedTime = 0f)
		{
			Play(stateName, layer, fixedTime / LengthOf(stateName));
		}
		// Unity 5's Stop: the state clock stops until the next Play.
		public void Stop() { Own(); stopped = true; }
		public void Rebind()
		{
			Own();
			currentState = null;
			stateTime = 0f;
			stopped = false;
		}
		public void Update(float deltaTime) { Own(); Step(deltaTime); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Own();
			float length = LengthOf(currentState);
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.stateName = currentState;
			info.stateLength = length;
			info.normalized = currentState != null ? stateTime / length : 0f;
			info.stateSpeed = speedValue;
			return info;
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
		public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : null; }
		public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
		public float GetLayerWeight(int layerIndex) { return layerIndex == 0 ? 1f : 0f; }
		public void SetLayerWeight(int layerIndex, float weight) { }
		public bool HasState(int layerIndex, int stateID) { return true; }

		// ---- parameters ----
		object Get(string name) { Own(); object v; return name != null && parameters.TryGetValue(name, out v) ? v : null; }
		void Set(string name, object value) { Own(); parameters[name] = value; }

		public void SetTrigger(string name) { Set(name, true); }
		public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
		public void ResetTrigger(string name) { Set(name, false); }
		public void ResetTrigger(int id) { ResetTrigger(NameOf(id)); }
		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }
		public bool GetBool(string name) { object v = Get(name); return v is bool ? (bool)v : false; }
		public bool GetBool(int id) { return GetBool(NameOf(id)); }
		public void SetInteger(string name, int value) { Set(name, value); }
		public void SetInteger(int id, int value) { SetInteger(NameOf(id), value); }
		public int GetInteger(string name) { object v = Get(name); return v is int ? (int)v : (v is float ? (int)(float)v : 0); }
		public int GetInteger(int id) { return GetInteger(NameOf(id)); }
		public void SetFloat(string name, float value) { Set(name, value); }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { Set(name, value); }
		public void SetFloat(int id, float value) { SetFloat(NameOf(id), value); }
		public float GetFloat(string name) { object v = Get(name); return v is float ? (float)v : (v is int ? (int)v : 0f); }
		public float GetFloat(int id) { return GetFloat(NameOf(id)); }

		void Step(float deltaTime)
		{
			if (currentState == null || stopped) return;
			float from = stateTime;
			stateTime += deltaTime * speedValue;
			int plays = played.Count;
			foreach (ClipEvent e in events.ToArray())
				if (e.state == currentState && e.time >= from && e.time < stateTime && played.Count == plays)
					gameObject.SendMessage(e.functionName);
		}

		// One frame (EngineHost.RenderFrame).
		internal void Advance(float deltaTime)
		{
			Own();
			if (!enabledValue || !gameObject.activeInHierarchy) return;
			Step(deltaTime);
		}
	}
}
