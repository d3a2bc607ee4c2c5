namespace ZenmeNia
{
	/// <summary>
	/// The framework's log, written through the engine's log.
	/// </summary>
	public static class TallenorDebug
	{
		public static void LogError(object message)
		{
			UnityEngine.Debug.LogError(message);
		}
	}
}
