// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Animator that records
// the states it was told to play and keeps a state clock. There is no controller: a state has no motion, lasts
// 1 second, and its clock advances with the frame time while the Animator is enabled on an active object
// (EngineHost.RenderFrame).
//
// Host surface (not Unity's): CurrentState (the last state played, null before any), Played (every state name
// passed to Play, in order), AddEvent(state, time, functionName): the state's clip has that
// animation event; when the state's clock passes time (seconds), functionName is sent to the Animator's
// GameObject as SendMessage sends it (in time order; an event that plays a state ends that frame's events).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public float length { get { return 1f; } }
	}

	public class Animator : Behaviour
	{
		struct ClipEvent { public string state, functionName; public float time; }

		int stateId;
		string currentState;
		float stateTime;   // seconds into the current state
		bool stopped;
		List<string> played = new List<string>();
		List<ClipEvent> events = new List<ClipEvent>();

		// ---- host surface ----
		public string CurrentState { get { Own(); return currentState; } }
		public List<string> Played { get { Own(); return played; } }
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
			events = new List<ClipEvent>(events);
		}

		// The state starts from 0, unless it is the one already playing, which goes on.
		public void Play(string stateName)
		{
			Own();
			played.Add(stateName);
			stopped = false;
			bool same = stateName == currentState;
			currentState = stateName;
			if (!same) stateTime = 0f;
		}
		// Unity 5's Stop: the state clock stops until the next Play.
		public void Stop() { Own(); stopped = true; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		void Step(float deltaTime)
		{
			if (currentState == null || stopped) return;
			float from = stateTime;
			stateTime += deltaTime;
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
