// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): UnityEvent and
// UnityAction (UnityEngine.Events). Listeners are runtime listeners: as in Unity, Instantiate does not
// copy them to the copy's events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal List<Delegate> calls = new List<Delegate>();

		internal List<Delegate> Calls { get { if (calls == null) calls = new List<Delegate>(); return calls; } }
		internal void Add(Delegate call) { if (call != null) Calls.Add(call); }
		internal Delegate[] Snapshot() { return Calls.ToArray(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public UnityEvent() { }
		public void AddListener(UnityAction call) { Add(call); }
		public void Invoke()
		{
			foreach (Delegate d in Snapshot()) ((UnityAction)d)();
		}
	}
}
