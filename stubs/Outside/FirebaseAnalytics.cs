// Stand-in for the Firebase Analytics SDK: records the events it is sent.
// Collection starts off (the game turns it on in AnalyticsFirebase); while it is off, events are
// dropped as the SDK drops them. Recorded events are in FirebaseAnalytics.LoggedEvents, oldest first.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		public string Name { get; private set; }
		public object Value { get; private set; }

		public Parameter(string parameterName, string parameterValue)
		{
			Name = parameterName;
			Value = parameterValue;
		}

		public Parameter(string parameterName, long parameterValue)
		{
			Name = parameterName;
			Value = parameterValue;
		}

		public Parameter(string parameterName, double parameterValue)
		{
			Name = parameterName;
			Value = parameterValue;
		}

		public override string ToString()
		{
			return Name + "=" + Value;
		}
	}

	public static class FirebaseAnalytics
	{
		/// <summary>One recorded event: its name and the parameters it came with.</summary>
		public class LoggedEvent
		{
			public string Name;
			public Parameter[] Parameters;

			public override string ToString()
			{
				return Name + (Parameters.Length > 0 ? " " + string.Join(", ", (object[])Parameters) : "");
			}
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
			logged.Parameters = parameters != null ? parameters : new Parameter[0];
			LoggedEvents.Add(logged);
			Debug.Log("Firebase Analytics (stand-in): " + logged);
		}
	}
}
