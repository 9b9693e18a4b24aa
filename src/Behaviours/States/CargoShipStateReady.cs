/*
 * Keeps a landed cargo ship on its landing point with a pickup icon, which it refreshes each frame
 * until the AllResourcesPicked signal arrives. The state then finishes into the depart state, and
 * leaving it hides the icon.
 */
using FSM.BelveTro;

namespace Behaviours.States
{
    public class CargoShipStateReady : BelveTroBaseState<CargoShipBehaviour>
    {
        public override void Enter()
        {
            base.Enter();
            Context.CachedTransform.position = Context.LandPoint.position;
            Context.CachedTransform.forward = Context.LandPoint.forward;
            Context.ShowPickupIcon();
        }

        public override FSM.StateExecuteResult Execute()
        {
            // On the frame this signal is consumed, the icon update is skipped.
            if (TryConsumeSignal(FSMSignalID.AllResourcesPicked))
            {
                NextState = FSMStateID.CargoShipDepart;
                return FSM.StateExecuteResult.Finished;
            }

            Context.UpdatePickupIcon();


            return FSM.StateExecuteResult.Continue;
        }

        public override void Exit()
        {
            Context.HidePickupIcon();

            base.Exit();
        }
    }
}
