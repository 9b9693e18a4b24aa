using Shared.Args;

namespace Shared.DataModels
{
	/// <summary>
	/// The local player's whole state; every command changes it, on the client and on the server.
	/// </summary>
	public class PlayerStateModel : BaseStateModel
	{
		public GlobalMapModel GlobalMap;
		public StatsModel Stats;
		public TargetInfoArgs BattleTarget;		// the island scouted or attacked
		public int MaxDestroyedNpcLevel;
		public long LastTimeSpawnedObstacle;

		public PlayerStateModel()
		{
			GlobalMap = new GlobalMapModel();
			Stats = new StatsModel();
		}
	}

	public class StatsModel
	{
		public int GlobalBattleCount;
	}

	public class TopPlayerInfoModel
	{
	}
}
