// Stand-in for the Firebase Analytics SDK: records the events it is sent.
// Collection starts off (the game turns it on in AnalyticsFirebase); while it is off, events are
// dropped as the SDK drops them. Recorded events are in FirebaseAnalytics.LoggedEvents, oldest first.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
	// An event's parameter; the game sends none.
	public class Parameter
	{
	}

	public static class FirebaseAnalytics
	{
		/// <summary>One recorded event: its name.</summary>
		public class LoggedEvent
		{
			public string Name;
		}

		/// <summary>The events sent while collection was on.</summary>
		public static readonly List<LoggedEvent> LoggedEvents = new List<LoggedEvent>();

		public static bool CollectionEnabled { get; private set; }

		public static void SetAnalyticsCollectionEnabled(bool enabled)
		{
			CollectionEnabled = enabled;
		}

		public static void LogEvent(string name)
		{
			LogEvent(name, new Parameter[0]);
		}

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			if (!CollectionEnabled)
				return;
			LoggedEvent logged = new LoggedEvent();
			logged.Name = name;
			LoggedEvents.Add(logged);
			Debug.Log("Firebase Analytics (stand-in): " + name);
		}
	}
}
