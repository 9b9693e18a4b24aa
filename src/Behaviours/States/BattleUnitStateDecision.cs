/*
 * Chooses what a battle unit does next once it is free to act. A destination marker wins: a live
 * target on it sends the unit to move-and-attack, and otherwise to move-to-target with the attack
 * target cleared. Without a marker, a missing or destroyed target is replaced by the nearest
 * attackable building. Any target then leads to move-and-attack; with none, the state keeps
 * waiting.
 */
using FSM;
using FSM.BelveTro;
using Shared;
using Views;

namespace Behaviours.States
{
    public class BattleUnitStateDecision : BattleUnitBaseBattleState
    {
        public BattleUnitStateDecision()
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

            // The marker branch always finishes the state, even when it leaves no attack target
            // set.
            var marker = Context.DestinationMarker;
            if (marker != null)
            {
                if (marker.TargetObject != null && !marker.TargetObject.IsDestroyed)
                {
                    Context.AttackTarget = marker.TargetObject;
                    NextState = FSMStateID.BattleUnitMoveAndAttack;
                }
                else
                {
                    Context.AttackTarget = null;
                    NextState = FSMStateID.BattleUnitMoveToTarget;
                }
                return StateExecuteResult.Finished;
            }

            if (CheckTargetFailed())
            {
                // Buildings come from the battle scene when it exists, and otherwise from the
                // build scene's map items.
                var scene = Locator.ScenesSwitcher.GetScene<BattleSceneManager>();
                System.Collections.Generic.Dictionary<string, MapBuildingBehaviour> targetsList;
                if (scene != null)
                {
                    targetsList = scene.MapItems.Buildings;
                }
                else
                {
                    var buildScene = Locator.ScenesSwitcher.GetScene<BuildSceneManager>();
                    targetsList = buildScene.MapItems.Buildings;
                }
                MapBuildingBehaviour nearestBuild = null;
                var nearestDist = float.MaxValue;
                foreach (var build in targetsList.Values)
                {
                    // Destroyed, non-attackable and trap buildings are skipped as candidates.
                    if (build.IsDestroyed || !build.IsAttackable || build is TrapsBuildingBehaviour)
                    { }
                    else
                    {
                        var dist = build.CachedTransform.position - Context.CachedTransform.position;
                        // Height is ignored, so distance is measured on the ground plane. For
                        // example, offsets (3,5,4) and (1,0,6) give 25 and 37, so the first
                        // building is chosen. The strict comparison keeps the earlier building on
                        // a tie.
                        dist.y = 0;
                        if (dist.sqrMagnitude < nearestDist)
                        {
                            nearestBuild = build;
                            nearestDist = dist.sqrMagnitude;
                        }
                    }
                }
                // This is null when no building qualifies, which makes the check below fall
                // through to Continue and the scan repeat next tick.
                Context.AttackTarget = nearestBuild;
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
            return Context.AttackTarget == null || Context.AttackTarget.IsDestroyed;
        }
    }
}
