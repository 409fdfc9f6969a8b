// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): UnityEvent and
// UnityAction (UnityEngine.Events). Listeners are runtime listeners: as in Unity, Instantiate does not
// copy them to the copy's events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal List<Delegate> calls = new List<Delegate>();

		internal List<Delegate> Calls { get { if (calls == null) calls = new List<Delegate>(); return calls; } }
		internal void Add(Delegate call) { if (call != null) Calls.Add(call); }
		internal void Remove(Delegate call) { Calls.Remove(call); }
		internal Delegate[] Snapshot() { return Calls.ToArray(); }

		public void RemoveAllListeners() { Calls.Clear(); }
		public int GetPersistentEventCount() { return 0; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public UnityEvent() { }
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke()
		{
			foreach (Delegate d in Snapshot()) ((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
		}
	}
}
