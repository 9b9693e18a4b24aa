using System.Collections.Generic;
using Shared.Constants;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Processes
{
	/// <summary>
	/// The rules of one timed process a building runs: what skipping it costs, what finishing it
	/// does and what cancelling it undoes.
	/// </summary>
	public abstract class BaseProcess
	{
		/// <summary>
		/// One hard for every started minute.
		/// </summary>
		public static int GetHardForTime(long ms)
		{
			return ms <= 0 ? 0 : (int)((ms + 59999) / 60000);
		}

		public virtual Dictionary<string, int> GetResourcesToSkip(PlayerStateModel state, BuildingModel building, long serverTime)
		{
			return ResourcesHelper.ToHardPrice(GetHardForTime(building.State.EndTime - serverTime));
		}

		public abstract void Finish(PlayerStateModel state, BuildingModel building, long serverTime);

		/// <summary>
		/// Back to Idle; what the process cost is not returned.
		/// </summary>
		public virtual void Cancel(PlayerStateModel state, BuildingModel building, long serverTime)
		{
			SetIdle(building, serverTime);
		}

		protected static void SetIdle(BuildingModel building, long serverTime)
		{
			building.State = new ProcessStateModel { Id = BuildingStatuses.Idle, StartTime = serverTime, EndTime = serverTime };
			Locator.SharedEvents.FireBuildingChangedEvent(SLEvents.StateChanged, building.Id);
		}
	}

	public class IdleProcess : BaseProcess
	{
		public override void Finish(PlayerStateModel state, BuildingModel building, long serverTime)
		{
		}

		public override void Cancel(PlayerStateModel state, BuildingModel building, long serverTime)
		{
		}
	}

	/// <summary>
	/// Construction: the building stands at level 1 and gives its experience when done; cancelling
	/// takes it down and returns its price.
	/// </summary>
	public class BuildProcess : BaseProcess
	{
		public override void Finish(PlayerStateModel state, BuildingModel building, long serverTime)
		{
			PlayerHelper.AddExperience(state, Locator.Defs.Buildings[building.DefId].Levels[building.Level].XpGain);
			SetIdle(building, serverTime);
		}

		public override void Cancel(PlayerStateModel state, BuildingModel building, long serverTime)
		{
			ResourcesHelper.Add(state.Resources, BuildingsHelper.GetBuildingCost(Locator.Defs.Buildings[building.DefId]));
			state.Island.Buildings.Remove(building.Id);
			Locator.SharedEvents.FireBuildingChangedEvent(SLEvents.StateChanged, building.Id);
			Locator.SharedEvents.FireEvent(SLEvents.PlayerResources, null);
		}
	}

	/// <summary>
	/// Upgrade: one level up when done; cancelling returns the upgrade's price.
	/// </summary>
	public class UpgradeBuildingProcess : BaseProcess
	{
		public override void Finish(PlayerStateModel state, BuildingModel building, long serverTime)
		{
			building.Level++;
			PlayerHelper.AddExperience(state, Locator.Defs.Buildings[building.DefId].Levels[building.Level].XpGain);
			SetIdle(building, serverTime);
			Locator.SharedEvents.FireBuildingChangedEvent(SLEvents.BuildingLevelChanged, building.Id);
		}

		public override void Cancel(PlayerStateModel state, BuildingModel building, long serverTime)
		{
			ResourcesHelper.Add(state.Resources, BuildingsHelper.GetUpgradeBuildingPrice(building));
			SetIdle(building, serverTime);
			Locator.SharedEvents.FireEvent(SLEvents.PlayerResources, null);
		}
	}

	/// <summary>
	/// Laboratory research of State.Target: its level in the given table rises by one when done.
	/// </summary>
	public class ResearchProcess : BaseProcess
	{
		readonly System.Func<PlayerStateModel, Dictionary<string, int>> levels;

		public ResearchProcess(System.Func<PlayerStateModel, Dictionary<string, int>> levels)
		{
			this.levels = levels;
		}

		public override void Finish(PlayerStateModel state, BuildingModel building, long serverTime)
		{
			Dictionary<string, int> table = levels(state);
			int level;
			if (!table.TryGetValue(building.State.Target, out level))
				level = 1;
			table[building.State.Target] = level + 1;
			SetIdle(building, serverTime);
		}
	}
}
