namespace Shared
{
	/// <summary>
	/// Game analytics; here the events go to the log.
	/// </summary>
	public static class StatsManager
	{
		public static void LogTutorMissionComplete(string placementId, bool victory)
		{
			Logger.Debug("Stats: tutorial mission", placementId, victory);
		}

		public static void LogBattleResults(bool victory, int islandLevel)
		{
			Logger.Debug("Stats: battle", victory, islandLevel);
		}
	}

	/// <summary>
	/// Marks a string parameter that holds a process id.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Parameter)]
	public class ProcessStateAttribute : System.Attribute
	{
	}
}

namespace Shared.StateProvider
{
}
