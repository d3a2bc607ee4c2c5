/*
 * Holds the saved session and funnel counters as a TabTale state record; Clone copies all four
 * fields into a new record, so changing the copy leaves this one as it was.
 */
using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// Session and funnel counters, stored under the state name "TallenorGlobalRecord".
	/// </summary>
	public class TallenorGlobalRecordData : IStateData
	{
		public int sessionNumber;
		/// <summary>
		/// Seconds played in all sessions, kept as a double so the fractions of a second added at
		/// each save still add up.
		/// </summary>
		public double gameDuration;
		public int funnelSceneCount;
		public bool firstTimeFlowOver;

		public string GetStateName()
		{
			return "TallenorGlobalRecord";
		}

		public string ToLogString()
		{
			return "TallenorGlobalRecord";
		}

		public IStateData Clone()
		{
			return new TallenorGlobalRecordData
			{
				sessionNumber = sessionNumber,
				gameDuration = gameDuration,
				funnelSceneCount = funnelSceneCount,
				firstTimeFlowOver = firstTimeFlowOver
			};
		}
	}
}
