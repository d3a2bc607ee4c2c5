using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Analytics: every event and timed event is written to the log with its parameters.
	/// </summary>
	public static class TallenorFlurry
	{
		private static Dictionary<string, float> m_TimedEvents = new Dictionary<string, float>();

		public static void LogEvent(string eventName)
		{
			Debug.Log("Flurry: " + eventName);
		}

		public static void LogEvent(string eventName, Dictionary<string, object> parameters)
		{
			string args = string.Join(", ", parameters.Select(pair => pair.Key + "=" + pair.Value));
			Debug.Log("Flurry: " + eventName + " {" + args + "}");
		}

		public static void TimeStart(string eventName)
		{
			m_TimedEvents[eventName] = Time.realtimeSinceStartup;
			Debug.Log("Flurry: " + eventName + " started");
		}

		/// <summary>
		/// An event that was never started is logged with no duration.
		/// </summary>
		public static void TimeEnd(string eventName)
		{
			float start;
			if (m_TimedEvents.TryGetValue(eventName, out start))
			{
				m_TimedEvents.Remove(eventName);
				Debug.Log("Flurry: " + eventName + " ended after " + (Time.realtimeSinceStartup - start).ToString("0.0") + " s");
			}
			else
			{
				Debug.Log("Flurry: " + eventName + " ended");
			}
		}
	}
}
