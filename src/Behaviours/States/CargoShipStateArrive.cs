/*
 * Flies the cargo ship to its landing point in phases tracked by FlyState. First a straight
 * approach with the engine on, ending one unit above the point, then a turn to the point's
 * forward, then a descent onto the point, after which the machine moves to the ready state. Enter
 * starts directly in Arriving with the timer set to a random value between 0 and 1, so ships begin
 * part way into the approach. Each phase advances the timer by env.time.deltaTime and shapes
 * motion with the ship's easing curves.
 */
using FSM;
using FSM.BelveTro;

using Shared;
using Shared.DataModels;

using UnityEngine;

namespace Behaviours.States
{
  public class CargoShipStateArrive : BelveTroBaseState<CargoShipBehaviour>
  {
    protected enum FlyState { Waiting, Arriving, Landing, Rotating };
    FlyState state;

    Vector3 upPoint;
    Vector3 arrivingDirection;

    Utils.FFP timer;
    /// <summary>
    /// Length of the Arriving phase in timer units.
    /// </summary>
    Utils.FFP time = 5;

    public override void Enter()
    {
      base.Enter();
      Context.SwitchEngine(true);
      // The approach runs along the landing point's negative right axis toward a spot one unit
      // above the point.
      upPoint = Context.LandPoint.position + Vector3.up;
      arrivingDirection = -Context.LandPoint.right;
      // The ship starts 140 units back along the approach, which is the distance the Arriving
      // phase closes.
      Context.CachedTransform.position = upPoint - arrivingDirection * 140;
      Context.CachedTransform.forward = arrivingDirection;
      state = FlyState.Arriving;
      timer = env.random.Range(0f, 1f);
    }

    public override StateExecuteResult Execute()
    {
      switch (state)
      {
        // Waiting counts the timer down to zero and then switches to Arriving; Enter does not
        // select it.
        case FlyState.Waiting:
          timer -= env.time.deltaTime;
          if (timer < 0)
          {
            timer = 0;
            state = FlyState.Arriving;
          }
          break;
        case FlyState.Arriving:

          timer += env.time.deltaTime;
          if (timer < time)
          {
            // control falls from 1 toward 0 as the eased fraction rises. Example: at timer 2.5 of
            // 5 the curve is read at 0.5; if it returns 0.5, the ship is 70 units from upPoint.
            var control = 1 - Context.MoveEasing.Evaluate((float)(timer / time));
            Context.CachedTransform.position = upPoint - arrivingDirection * 140 * control;
          }
          else
          {
            Context.CachedTransform.position = upPoint;
            Context.SwitchEngine(false);
            state = FlyState.Rotating;
            timer = 0;
          }
          break;
        case FlyState.Rotating:
          timer += env.time.deltaTime;
          var angle = Vector3.Angle(arrivingDirection, Context.LandPoint.forward);
          // The sign of the cross product's y picks the turn direction about the vertical axis,
          // and the angle is at most 180. The curve is read at the raw timer, so this phase lasts
          // one timer unit.
          var degrees = Mathf.Sign(Vector3.Cross(arrivingDirection, Context.LandPoint.forward).y) * angle * Context.ManeuverEasing.Evaluate((float)timer);
          Quaternion q = Quaternion.AngleAxis(degrees, Vector3.up);
          Context.CachedTransform.forward = q * arrivingDirection;
          if (timer >= 1)
          {
            timer = 0;
            // Snaps to the exact final heading so any shortfall in the easing curve is removed.
            Context.CachedTransform.forward = Context.LandPoint.forward;
            state = FlyState.Landing;
          }
          break;
        case FlyState.Landing:
          timer += env.time.deltaTime;
          // Moves from upPoint down to the landing point as the curve is read at the timer, then
          // snaps exactly onto the point after one timer unit.
          Context.CachedTransform.position = upPoint + (Context.LandPoint.position - upPoint) * Context.ManeuverEasing.Evaluate((float)timer);
          if (timer >= 1)
          {
            Context.CachedTransform.position = Context.LandPoint.position;
            NextState = FSMStateID.CargoShipReady;
            return StateExecuteResult.Finished;
          }
          break;
      }

      return StateExecuteResult.Continue;
    }

  }
}
