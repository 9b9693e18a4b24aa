/*
 * Moves a freshly dropped unit from its first landing point to the second and hands it to the
 * decision state on arrival. Enter orients and animates the unit, forces the nav path, and
 * subscribes to the arrival event that Execute polls through targetReached. Exit removes the
 * subscription.
 */
using UnityEngine;
using Views;
using Shared;
using FSM;
using FSM.BelveTro;
using Shared.Definitions;

namespace Behaviours.States
{
    public class BattleUnitStateLanding : BattleUnitBaseState
    {
        protected bool targetReached;

        public BattleUnitStateLanding() : base()
        {
        }

        public override void Enter()
        {
            base.Enter();

            // LandingPoints needs at least two entries; the body and tower face along the segment
            // from the first point to the second.
            var forceDir = Context.LandingPoints[1] - Context.LandingPoints[0];
            Context.ViewData.ForceBodyDirection(forceDir);
            Context.ViewData.ForceTowerDirection(forceDir);

            Context.View.PlayBody(ViewState.AnimationType.Move, ViewState.AnimationWrap.Loop);
            Context.View.PlayWeapon(ViewState.AnimationType.Idle, ViewState.AnimationWrap.Loop);

            // The flag is reset before subscribing so that a previous landing cannot leave it set.
            targetReached = false;
            Context.NavAgent.ForcePath(Context.LandingPoints.GetRange(1, 1));
            Context.NavAgent.OnDestinationReached += DestinationReached;

            var unitDef = Context.UnitDef;
            if (unitDef.LandingSound.Count > 0)
            {
                // One sound is picked at random, and only when the unit definition lists any.
                var rndSound = unitDef.LandingSound[env.random.Range(0, unitDef.LandingSound.Count)];
                Locator.Sounds.PlaySnappedSound(Context.CachedTransform, rndSound, "Battle", true);
            }
        }

        public void DestinationReached(NavigationAgentBehaviour navAgent)
        {
            targetReached = true;
        }

        public override StateExecuteResult Execute()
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

            if (targetReached)
            {
                NextState = FSMStateID.BattleUnitDecision;
                return StateExecuteResult.Finished;
            }

            return StateExecuteResult.Continue;
        }

        public override void Exit()
        {
            base.Exit();

            // Without this the agent would keep calling back into this state after it has been
            // left.
            Context.NavAgent.OnDestinationReached -= DestinationReached;
        }
    }
}
