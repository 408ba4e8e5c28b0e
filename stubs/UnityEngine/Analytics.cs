// Stand-in for UnityEngine.Analytics (the Unity Analytics service): nothing is sent anywhere; the events
// are kept in Analytics.SentEvents and logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public sealed class SentEvent
		{
			public SentEvent(string name, IDictionary<string, object> data) { this.name = name; this.data = data; }
			public string name { get; }
			public IDictionary<string, object> data { get; }
		}

		/// Every custom event in the order given, each with a copy of its data.
		public static readonly List<SentEvent> SentEvents = new List<SentEvent>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
			SentEvents.Add(new SentEvent(customEventName, copy));
			Debug.Log("Analytics " + customEventName + " {" + string.Join(", ", copy.Select(p => p.Key + "=" + p.Value)) + "}");
			return AnalyticsResult.Ok;
		}
	}
}
