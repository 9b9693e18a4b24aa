/*
 * Shows upgrade progress for a trade ship with the same timing as the build state, under the
 * "UpgradeBuilding" label, and returns to idle on cancel or when the end time is reached.
 */
using Common.Managers;
using FSM.BelveTro;
using Shared.DataModels;
using UnityEngine;

namespace Behaviours.States
{
    public class TradeshipStateUpgrade : BelveTroBaseState<TradeshipBehaviour>
    {
		public TradeshipStateUpgrade()
		{
		}

		public override void Enter()
		{
			base.Enter();
			Context.ShowProgressBar("UpgradeBuilding");
		}

		public override StateExecuteResult Execute()
		{
			BuildingModel buildingModel = Context.Model;
			long buildingTimeMS = buildingModel.State.EndTime - buildingModel.State.StartTime;
			// Elapsed fraction of the upgrade, the same calculation as in TradeshipStateBuild.
			float t = (Locator.Timer.ServerTime - buildingModel.State.StartTime)*1f/ buildingTimeMS;
			int buildingTimeS = Mathf.RoundToInt((buildingModel.State.EndTime - Locator.Timer.ServerTime) / 1000f);
			Context.UpdateProgressBar(t, buildingTimeS);

			if (TryConsumeSignal(FSMSignalID.CANCEL))
			{
				NextState = FSMStateID.TradeshipIdle;
				return StateExecuteResult.Finished;
			}
			if (Locator.Timer.ServerTime >= Context.Model.State.EndTime)
			{
				Common.Commands.Tick(Context.Model.Id);
				NextState = FSMStateID.TradeshipIdle;
				return StateExecuteResult.Finished;
			}
			return StateExecuteResult.Continue;
		}
	}
}
