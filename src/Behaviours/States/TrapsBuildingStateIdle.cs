/*
 * Idle state for traps. It clears the battle flag on entry, moves to upgrade on an upgrade signal,
 * and moves to attack once the base pre-check has latched a battle-start signal.
 */
using FSM;
using FSM.BelveTro;

using UnityEngine;

namespace Behaviours.States
{
  public class TrapsBuildingStateIdle : TrapsBuildingBaseState
  {
    protected Utils.FFP rotationTimer = 0;
    protected int currentDirection = 1;
    protected Utils.FFP rotationPeriod = 2;

    public override void Enter()
    {
      // Cleared before base.Enter, so each new visit to idle waits for a fresh battle-start
      // signal.
      battleStarted = false;
      rotationPeriod = env.random.Range(2f, 5f);
      rotationTimer = rotationPeriod;
      Context.HideProgressBar();
      base.Enter();
    }

    public override StateExecuteResult Execute()
    {
      // Upgrade is checked before BeforeAction, so it is taken even while frozen and ahead of a
      // deactivate signal.
      if (TryConsumeSignal(FSMSignalID.UPGRADE_STARTED))
      {
        NextState = FSMStateID.BuildingUpgrade;
        return StateExecuteResult.Finished;
      }

      var beforeResult = BeforeAction();
      if (beforeResult == BeforeActionResult.Finish)
        return StateExecuteResult.Finished;

      if (beforeResult == BeforeActionResult.Break)
        return StateExecuteResult.Continue;

      if (battleStarted)
      {
        NextState = FSMStateID.BuildingAttack;
        return StateExecuteResult.Finished;
      }

      return StateExecuteResult.Continue;
    }
  }
}
