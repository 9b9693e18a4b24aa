/*
 * Holds a unit while it rides in a dropship, until a LandingStarted signal switches it to landing.
 */
using FSM;
using FSM.BelveTro;

namespace Behaviours.States
{
    public class BattleUnitStateInDropship : BelveTroBaseState<BattleUnitBehaviour>
    {
        public BattleUnitStateInDropship() : base()
        {
        }

        public override StateExecuteResult Execute()
        {
            // BeforeAction is not called here, so retreat, deactivate and death are not checked
            // while the unit is aboard.
            if (TryConsumeSignal(FSMSignalID.LandingStarted))
            {
                NextState = FSMStateID.BattleUnitLanding;
                return StateExecuteResult.Finished;
            }
            return StateExecuteResult.Continue;
        }
    }
}
