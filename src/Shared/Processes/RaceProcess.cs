/*
 * Ends a trade ship's race. Finish pays the contract reward and then runs Cancel, which frees the
 * ship, sets it Idle and reports the race as completed.
 */
using Shared.Constants;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Processes
{
	/// <summary>
	/// A tradeship's race for a contract: the contract's reward is paid when it ends.
	/// </summary>
	public class RaceProcess : BaseProcess
	{
		public override void Finish(PlayerStateModel state, BuildingModel building, long serverTime)
		{
			// The contract is looked up before Cancel runs, because Cancel clears IslandId and
			// ContractId.
			var contract = state.GlobalMap.TradeIslands[building.IslandId].Contracts[building.ContractId];
			ResourcesHelper.Add(state.Resources, contract.Reward);
			Cancel(state, building, serverTime);
			Locator.SharedEvents.FireEvent(SLEvents.PlayerResources, null);
		}

		public override void Cancel(PlayerStateModel state, BuildingModel building, long serverTime)
		{
			building.IslandId = null;
			building.ContractId = null;
			SetIdle(building, serverTime);
			// Listeners get the ship's building id under ShipId.
			var args = new System.Collections.Generic.Dictionary<string, object>();
			args["ShipId"] = building.Id;
			Locator.SharedEvents.FireEvent(SLEvents.TradeRaceCompleted, args);
		}
	}
}
