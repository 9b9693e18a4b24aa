using System.Collections.Generic;
using FSM;
using FSM.BelveTro;
using UnityEngine;
using Utils;
using Views;

namespace Behaviours.States
{
    /// <summary>
    /// Goes for the attack target: walks towards it until it is within the unit's attack range,
    /// and fires whenever the unit's attack has reloaded and the target is within its maximum
    /// range (which a unit that can fire on the move reaches while still walking). A building's
    /// range is measured to its edge. A lost target hands back to Decision.
    /// </summary>
    public class BattleUnitStateMoveAndAttack : BattleUnitBaseBattleState
    {
        protected bool moving;

        public override void Enter()
        {
            base.Enter();
            moving = false;
        }

        public override StateExecuteResult Execute()
        {
            var before = BeforeAction();
            if (before == BeforeActionResult.Finish)
                return StateExecuteResult.Finished;
            if (before == BeforeActionResult.Break)
                return StateExecuteResult.Continue;

            IAttackable target = Context.AttackTarget;
            if (TargetLost(target))
            {
                NextState = FSMStateID.BattleUnitDecision;
                return StateExecuteResult.Finished;
            }

            float distance = Distance(target);
            if (distance > Context.AttackPositionDistance)
            {
                if (!moving)
                    Context.View.PlayBody(ViewState.AnimationType.Move, ViewState.AnimationWrap.Loop);
                moving = true;
                Context.NavAgent.ForcePath(new List<Vector3> { target.InjurePosition });
            }
            else if (moving)
            {
                moving = false;
                Context.NavAgent.Stop();
                Context.View.PlayBody(ViewState.AnimationType.Idle, ViewState.AnimationWrap.Loop);
            }

            if (Context.AttackTimeout <= 0 && distance <= Context.AttackStartDistance)
                Shoot(target);
            return StateExecuteResult.Continue;
        }

        protected virtual bool TargetLost(IAttackable target)
        {
            return target == null || target.IsDestroyed;
        }

        protected float Distance(IAttackable target)
        {
            var building = target as MapBuildingBehaviour;
            if (building != null)
                return GeometryUtils.GetRealDistanceToSquare(Context.Position, building.Position, building.MapSize);
            Vector3 way = target.InjurePosition - Context.Position;
            way.y = 0f;
            return way.magnitude;
        }

        /// <summary>
        /// One shot of the current weapon; the next waits for the unit's attack speed (attacks a
        /// second).
        /// </summary>
        protected void Shoot(IAttackable target)
        {
            Context.CurrentWeapon.TargetObject = target;
            Context.CurrentWeapon.TargetPosition = target.InjurePosition;
            Context.IncrementBarrelIndex();
            Context.CurrentWeapon.StartAttack();
            Context.AttackTimeout = 1 / Context.AttackSpeed;
        }

        public override void Exit()
        {
            base.Exit();
            Context.NavAgent.Stop();
        }
    }
}
