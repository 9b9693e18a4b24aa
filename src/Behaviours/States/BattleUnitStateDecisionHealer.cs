/*
 * Target selection for a healing unit: instead of buildings, it looks for the nearest other unit
 * that needs healing. Candidates are gathered from landed dropships in the battle scene, and the
 * healer itself is excluded. A found target sends the unit into the same move-and-attack state the
 * attacking decision uses.
 */
using FSM;
using FSM.BelveTro;
using Shared;
using Views;

namespace Behaviours.States
{
    public class BattleUnitStateDecisionHealer : BattleUnitBaseBattleState
    {
        public BattleUnitStateDecisionHealer()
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
            if (before == BeforeActionResult.Finish)
            {
                return StateExecuteResult.Finished;
            }
            else if (before == BeforeActionResult.Break)
            {
                return StateExecuteResult.Continue;
            }

            if (CheckTargetFailed())
            {
                var targetsList = Locator.ScenesSwitcher.GetScene<BattleSceneManager>()
                    .Units.Dropships;
                BattleUnitBehaviour nearestUnit = null;
                var nearestDist = float.MaxValue;
                foreach (var entry in targetsList)
                {
                    // Units of dropships that have not landed yet are not considered.
                    if (!entry.Value.IsLanded)
                        continue;

                    foreach (var target in entry.Value.Units)
                    {
                        if (target.IsDestroyed || target == Context || !target.IsHealNeed)
                        { }
                        else
                        {
                            var dist = target.CachedTransform.position -
                                           Context.CachedTransform.position;
                            // This uses squared distance on the ground plane; the first unit found
                            // keeps a tie because the comparison is strict.
                            dist.y = 0;
                            if (dist.sqrMagnitude < nearestDist)
                            {
                                nearestUnit = target;
                                nearestDist = dist.sqrMagnitude;
                            }
                        }
                    }
                }
                // This stays null when no landed unit needs healing, so Execute returns Continue
                // and searches again next tick.
                Context.AttackTarget = nearestUnit;
            }

            if (Context.AttackTarget != null)
            {
                NextState = FSMStateID.BattleUnitMoveAndAttack;
                return StateExecuteResult.Finished;
            }

            return StateExecuteResult.Continue;
        }

        protected bool CheckTargetFailed()
        {
            // A target counts as failed once it no longer needs healing, so the next tick looks
            // for a new one.
            return Context.AttackTarget == null || !(Context.AttackTarget as BattleUnitBehaviour).IsHealNeed;
        }
    }
}
