using System.Collections.Generic;
using FSM;
using FSM.BelveTro;
using UnityEngine;
using Views;

namespace Behaviours.States
{
    /// <summary>
    /// Walks to the destination marker (a flare on open ground) and waits there; a new marker, or
    /// none, hands back to Decision through BeforeAction.
    /// </summary>
    public class BattleUnitStateMoveToTarget : BattleUnitBaseBattleState
    {
        public override void Enter()
        {
            base.Enter();
            Context.View.PlayBody(ViewState.AnimationType.Move, ViewState.AnimationWrap.Loop);
            Context.NavAgent.ForcePath(new List<Vector3> { Context.DestinationMarker.Position });
            Context.NavAgent.OnDestinationReached += DestinationReached;
        }

        void DestinationReached(NavigationAgentBehaviour navAgent)
        {
            Context.View.PlayBody(ViewState.AnimationType.Idle, ViewState.AnimationWrap.Loop);
        }

        public override StateExecuteResult Execute()
        {
            if (BeforeAction() == BeforeActionResult.Finish)
                return StateExecuteResult.Finished;
            return StateExecuteResult.Continue;
        }

        public override void Exit()
        {
            base.Exit();
            Context.NavAgent.OnDestinationReached -= DestinationReached;
            Context.NavAgent.Stop();
        }
    }
}
