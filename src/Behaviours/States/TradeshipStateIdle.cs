/*
 * Idle trade ship state: hides the progress bar and waits for an upgrade-start or
 * trade-contract-start signal to move on.
 */
using FSM.BelveTro;

namespace Behaviours.States
{
    public class TradeshipStateIdle : BelveTroBaseState<TradeshipBehaviour>
    {
        public TradeshipStateIdle()
        {
        }

        public override void Enter()
        {
            base.Enter();
            Context.HideProgressBar();
        }

        public override StateExecuteResult Execute()
        {
            if (TryConsumeSignal(FSMSignalID.UPGRADE_STARTED))
            {
                NextState = FSMStateID.TradeshipUpgrade;
                return StateExecuteResult.Finished;
            }

            if (TryConsumeSignal(FSMSignalID.TradeContractStarted))
            {
                NextState = FSMStateID.TradeshipRace;
                return StateExecuteResult.Finished;
            }

            return StateExecuteResult.Continue;
        }
    }
}
