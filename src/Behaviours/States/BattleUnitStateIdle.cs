/*
 * Parks an active unit in looping idle animations; it only leaves through the signal, death and
 * freeze checks in BeforeAction.
 */
using FSM;
using FSM.BelveTro;
using Views;

namespace Behaviours.States
{
    public class BattleUnitStateIdle : BattleUnitBaseState
    {
        public BattleUnitStateIdle()
        {
        }

        public override void Enter()
        {
            base.Enter();

            Context.View.PlayBody(ViewState.AnimationType.Idle, ViewState.AnimationWrap.Loop);
            Context.View.PlayWeapon(ViewState.AnimationType.Idle, ViewState.AnimationWrap.Loop);
        }

        public override FSM.StateExecuteResult Execute()
        {
            var before = BeforeAction();
            if(before == BeforeActionResult.Finish)
            {
                return StateExecuteResult.Finished;
            }
            else if(before == BeforeActionResult.Break)
            {
                return StateExecuteResult.Continue;
            }
            return StateExecuteResult.Continue;
        }
    }
}
