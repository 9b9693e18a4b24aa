/*
 * Attack state for traps. Once the pre-checks pass, the first non-destroyed unit within range
 * makes the trap call StartAttack once and go back to idle; with no unit it keeps waiting.
 */
using FSM;
using FSM.BelveTro;

using UnityEngine;

namespace Behaviours.States
{
  public class TrapsBuildingStateAttack : TrapsBuildingBaseState
  {
    public override StateExecuteResult Execute()
    {
      var beforeResult = BeforeAction();
      if (beforeResult == BeforeActionResult.Finish)
        return StateExecuteResult.Finished;

      if (beforeResult == BeforeActionResult.Break)
        return StateExecuteResult.Continue;

      var target = Context.GetNearestAttackableUnit();
      if(target != null)
      {
        Context.CurrentWeapon.StartAttack();

        NextState = FSMStateID.BuildingIdle;
        return StateExecuteResult.Finished;
      }

      return StateExecuteResult.Continue;

    }
  }
}
