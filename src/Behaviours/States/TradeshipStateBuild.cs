/*
 * Shows construction progress for a trade ship and returns it to idle on cancel or when the build
 * end time on the server clock is reached.
 */
using Common.Managers;
using FSM.BelveTro;
using GameGUI.Dialogs;
using GameGUI.Tooltips;
using Shared.DataModels;
using UnityEngine;
using UN = UnityEngine;
using Common;

namespace Behaviours.States
{
    public class TradeshipStateBuild : BelveTroBaseState<TradeshipBehaviour>
    {
        public TradeshipStateBuild()
        {
        }

        public override void Enter()
        {
            base.Enter();
            Context.ShowProgressBar("Build");
        }

        public override StateExecuteResult Execute()
        {
            BuildingModel model = Context.Model;
            long buildingTimeMS = model.State.EndTime - model.State.StartTime;
            float t = (Locator.Timer.ServerTime - model.State.StartTime) * 1f / buildingTimeMS;
            int buildingTimeS = Mathf.RoundToInt((model.State.EndTime - Locator.Timer.ServerTime) / 1000f);
            Context.UpdateProgressBar(t, buildingTimeS);

            // Progress is drawn before these checks, so the bar updates on the frame the state
            // ends.
            if (TryConsumeSignal(FSMSignalID.CANCEL))
            {
                NextState = FSMStateID.TradeshipIdle;
                return StateExecuteResult.Finished;
            }

            if (Locator.Timer.ServerTime >= Context.Model.State.EndTime)
            {
                // When the end time is reached, the ship's model ID is passed to Commands.Tick
                // before the switch to idle.
                Common.Commands.Tick(Context.Model.Id);
                NextState = FSMStateID.TradeshipIdle;
                return StateExecuteResult.Finished;
            }

            return StateExecuteResult.Continue;
        }
    }
}
