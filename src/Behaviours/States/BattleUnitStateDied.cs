/*
 * Terminal state for a destroyed unit: entering stops the view, and the first Execute asks the
 * state machine to cancel and finishes without choosing a next state.
 */
using FSM;
using FSM.BelveTro;
using Views;

namespace Behaviours.States
{
    public class BattleUnitStateDied : BelveTroBaseState<BattleUnitBehaviour>
    {
        public BattleUnitStateDied()
        {
        }

        public override void Enter()
        {
            base.Enter();

            Context.View.Stop();
        }

        public override FSM.StateExecuteResult Execute()
        {
            FSMCancelRequested = true;
            return StateExecuteResult.Finished;
        }
    }
}
