/*
 * Attack state for a flamethrower building. After the shared pre-checks it keeps a target and
 * swaps it for the nearest attackable unit when it is missing, destroyed or already under this
 * weapon's influence. Targets beyond the max radius on the ground plane are dropped; otherwise the
 * view and flame turn toward the target and the weapon keeps attacking. Exit stops both the flame
 * effect and the weapon.
 */
using FSM;
using FSM.BelveTro;

using UnityEngine;

namespace Behaviours.States
{
  public class FlamethrowerBuildingStateAttack : ArmedBuildingBaseState<FlamethrowerBuildingBehaviour>
  {
    public override StateExecuteResult Execute()
    {
      var beforeResult = BeforeAction();
      if (beforeResult == BeforeActionResult.Finish)
        return StateExecuteResult.Finished;

      if (beforeResult == BeforeActionResult.Break)
        return StateExecuteResult.Continue; 

      var target = Context.AttackTarget;
      // A target already carrying this weapon's influence is replaced by the nearest attackable
      // unit.
      if (target == null || target.IsDestroyed || target.Influence.HasInfluence(Context.CurrentWeapon))
      {
        Context.AttackTarget = Context.NearestAttackableUnit;
      }

      if (Context.AttackTarget == null)
      {
        StopAttack();
        // With no target, the flame effect stays on as long as units remain in attack range.
        if (!Context.IsUnitsInAttackRange)
          StopEffect();
        return StateExecuteResult.Continue;
      }

      var direction = Context.Position - Context.AttackTarget.Position;
      // Height is zeroed so range and facing are measured on the ground plane. Squared lengths
      // avoid a square root; for example, a radius of 10 compares against 100.
      direction.y = 0;
      var sqrDistance = direction.sqrMagnitude;

      if (sqrDistance > Context.MaxAttackRadius * Context.MaxAttackRadius)
      {
        // Clearing the target makes the next Execute pick a new one.
        Context.AttackTarget = null;
        return StateExecuteResult.Continue;
      }

      Context.View.SetLookDirection(-direction);
      Context.SetFlameDirection(-direction);

      // StartAttack repeats on every tick a target is held, refreshing the weapon's target
      // position.
      StartAttack();

      return StateExecuteResult.Continue;
    }

    protected void StartAttack()
    {
      Context.Flame.Play();
      Context.CurrentWeapon.TargetObject = Context.AttackTarget;
      Context.CurrentWeapon.TargetPosition = Context.AttackTarget.CachedTransform.position;
      Context.CurrentWeapon.StartAttack();
    }

    protected void StopAttack()
    {
      Context.CurrentWeapon.TargetObject = null;
      Context.CurrentWeapon.TargetPosition = Vector3.zero;
      Context.CurrentWeapon.StopAttack();
    }

    public void StopEffect()
    {
      if (Context.Flame != null)
        Context.Flame.Stop();
    }

    public override void Exit()
    {
      base.Exit();
      StopEffect();
      StopAttack();
    }
  }
}
