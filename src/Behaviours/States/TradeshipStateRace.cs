/*
 * Handles a trade ship on a contract voyage. Enter finds the contract from the model's island and
 * contract IDs, computes the end time, and moves the ship far off while the voyage runs. Once the
 * end time passes, Execute puts the ship back, shows a "Done" marker and waits for the completion
 * signal to return to idle.
 */
using Common.Managers;
using FSM.BelveTro;
using Shared.DataModels;
using UN = UnityEngine;

namespace Behaviours.States
{
    public class TradeshipStateRace : BelveTroBaseState<TradeshipBehaviour>
    {
        protected GlobalMapTradeContractModel contract;
        protected long endTime;
        protected UN.Vector3 startPosition;
        public TradeshipStateRace()
        {
        }

        public override void Enter()
        {
            base.Enter();
            contract = Locator.Player.GlobalMap.TradeIslands[Context.Model.IslandId].Contracts[Context.Model.ContractId];
            // The voyage ends at the state's start time plus the contract's duration, both in
            // milliseconds.
            endTime = Context.Model.State.StartTime + contract.TimeMS;
            startPosition = Context.CachedTransform.position;
            // If the voyage already finished, the ship stays in place, and Execute shows "Done" on
            // its first tick.
            if(endTime > Locator.Timer.ServerTime)
            {
                // hide from world
                Context.CachedTransform.position = UN.Vector3.one * 1000;
            }
        }

        public override StateExecuteResult Execute()
        {
            if(endTime > 0 && endTime <= Locator.Timer.ServerTime)
            {
                // return from hiding from world
                Context.CachedTransform.position = startPosition;
                Context.ShowPickUpinfo("Done", false);
                // Zeroing endTime makes the return and the marker happen only once per entry.
                endTime = 0;
            }
            if (TryConsumeSignal(FSMSignalID.TradeContractCompleted))
            {
                NextState = FSMStateID.TradeshipIdle;
                return StateExecuteResult.Finished;
            }

            return StateExecuteResult.Continue;
        }

        public override void Exit()
        {
            Context.HidePickUpinfo();
        }
    }
}
