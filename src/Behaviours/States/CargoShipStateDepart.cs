/*
 * Moves a cargo ship off its landing point in three timed phases run from Execute: lift to one
 * unit above the pad, turn toward the pad's right, then fly out. Enter snaps the ship onto the
 * pad, and the shared timer restarts at zero at each phase change. The last phase dispatches a
 * departed event, destroys the ship and requests FSM cancellation.
 */
using FSM.BelveTro;
using NextGen.Events;
using UnityEngine;

namespace Behaviours.States
{
    public class CargoShipStateDepart : BelveTroBaseState<CargoShipBehaviour>
    {
        protected enum FlyState
        {
            Departing,
            Unlanding,
            Rotating,
        };

        private FlyState state;
        /// <summary>
        /// Fixed in Enter, so the lift target and exit heading keep the pad pose from that moment.
        /// </summary>
        private Vector3 upPoint;
        private Vector3 departingDirection;

        private Utils.FFP timer;

        /// <summary>
        /// Length of the flight-out phase; the lift and turn phases each end once the timer reaches
        /// 1.
        /// </summary>
        private Utils.FFP time = 5f;

        public override void Enter()
        {
            base.Enter();
            Context.SwitchEngine(true);
            upPoint = Context.LandPoint.position + Vector3.up;
            departingDirection = Context.LandPoint.right;
            Context.CachedTransform.position = Context.LandPoint.position;
            Context.CachedTransform.forward = Context.LandPoint.forward;
            state = FlyState.Unlanding;
            timer = 0f;
        }

        public override FSM.StateExecuteResult Execute()
        {
            if (state == FlyState.Unlanding)
            {
                timer += env.time.deltaTime;
                // Eases from the pad toward upPoint; the snap below settles the position when the
                // timer passes 1.
                Context.CachedTransform.position = Context.LandPoint.position +
                                                   (upPoint - Context.LandPoint.position) *
                                                   Context.ManeuverEasing.Evaluate((float)timer);

                if (timer >= 1f)
                {
                    timer = 0f;
                    Context.CachedTransform.position = upPoint;
                    state = FlyState.Rotating;
                }
            }
            else if (state == FlyState.Rotating)
            {
                timer += env.time.deltaTime;
                var angle = Vector3.Angle(departingDirection, Context.LandPoint.forward);
                // Vector3.Angle is unsigned, so the sign of the cross product's y picks the turn
                // direction; on a level pad this gives +90 degrees scaled by the easing value.
                var degrees = Mathf.Sign(Vector3.Cross(Context.LandPoint.forward, departingDirection).y) * angle *
                              Context.ManeuverEasing.Evaluate((float)timer);
                Quaternion rot = Quaternion.AngleAxis(degrees, Vector3.up);
                Context.CachedTransform.forward = rot * (Context.LandPoint.forward);

                if (timer >= 1f)
                {
                    timer = 0f;
                    Context.CachedTransform.forward = departingDirection;
                    state = FlyState.Departing;
                    Context.SwitchEngine(true);
                }
            }
            else if (state == FlyState.Departing)
            {
                timer += env.time.deltaTime;
                if (timer < time)
                {
                    // For example, at timer 2.5 with time 5, the curve is read at 0.5, placing the
                    // ship 140·(1−curve(0.5)) along the exit direction.
                    var phase = 1f - Context.MoveEasing.Evaluate((float)(1f - timer / time));
                    Context.CachedTransform.position = upPoint + departingDirection * 140f * phase;
                }
                else
                {
                    // The event carries the ship before Destroy runs.
                    EventsManager.Dispatch(Context.CargoShipDeparted, Context);
                    Context.Destroy();
                    FSMCancelRequested = true;
                }
            }

            return FSM.StateExecuteResult.Continue;
        }
    }
}
