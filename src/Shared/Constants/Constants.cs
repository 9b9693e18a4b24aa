namespace Shared.Constants
{
	/// <summary>
	/// Outcome codes of commands. Ok and Done are one value: commands return Done, the executor
	/// checks for Ok.
	/// </summary>
	public enum ExecutionResult
	{
		Ok = 0,
		Done = Ok,
		MiscError,
		CommandNotFound,
		NoResources,
		UnableChangeOpponent
	}

	public static class SLEvents
	{
		public const string PlayerResources = "PlayerResources";
		public const string PlayerName = "PlayerName";
		public const string BuildingAdded = "BuildingAdded";
		public const string BuildingLevelChanged = "BuildingLevelChanged";
		public const string StateChanged = "StateChanged";
		public const string TradeRaceStarted = "TradeRaceStarted";
		public const string TradeRaceCompleted = "TradeRaceCompleted";
	}

	/// <summary>
	/// Building statuses are the ids of the processes a building runs.
	/// </summary>
	public static class BuildingStatuses
	{
		public const string Idle = "Idle";
		public const string Build = "Build";
		public const string UpgradeBuilding = "UpgradeBuilding";
		public const string GlobalUpgradeBuilding = "GlobalUpgradeBuilding";
	}

	/// <summary>
	/// Building defs that are obstacles: they grow on the island and are cleared, not built.
	/// </summary>
	public static class Obstacles
	{
		static readonly string[] defIds = { "Tree", "Rock", "Bush" };

		public static bool Contains(string defId)
		{
			return System.Array.IndexOf(defIds, defId) >= 0;
		}
	}
}

namespace Constants
{
}
