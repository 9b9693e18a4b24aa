/*
 * Shared pre-check for trap states. BeforeAction latches the battle-start signal and then sends
 * the machine to the deactivated or died state, or reports Break while frozen so callers skip
 * their action for that tick. The default Execute acts only on Finish.
 */
using FSM;
using FSM.BelveTro;

using UnityEngine;

namespace Behaviours.States
{
  public class TrapsBuildingBaseState : BelveTroBaseState<TrapsBuildingBehaviour>
  {
    public enum BeforeActionResult
    {
      Continue,
      Break,
      Finish
    }

    protected bool battleStarted;

    public virtual BeforeActionResult BeforeAction()
    {
      // The signal is latched before the early exits, so a later Finish or Break result does not
      // lose it.
      if (TryConsumeSignal(FSMSignalID.BattleStarted))
      {
        battleStarted = true;
      }

      if (TryConsumeSignal(FSMSignalID.MAP_BUILDING_DEACTIVATE))
      {
        NextState = FSMStateID.BuildingDeactivated;
        return BeforeActionResult.Finish;
      }

      if (Context.IsDestroyed)
      {
        NextState = FSMStateID.BuildingDied;
        return BeforeActionResult.Finish;
      }

      if (Context.IsFreezed)
        return BeforeActionResult.Break;

      return BeforeActionResult.Continue;
    }

    public override StateExecuteResult Execute()
    {
      var beforeResult = BeforeAction();
      if (beforeResult == BeforeActionResult.Finish)
        return StateExecuteResult.Finished;

      return StateExecuteResult.Continue;
    }
  }
}
