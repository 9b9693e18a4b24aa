using System.Collections.Generic;
using FSM;
using FSM.BelveTro;
using UnityEngine;
using Views;

namespace Behaviours.States
{
    /// <summary>
    /// Walks back to where the unit came ashore and leaves the battle there. It does not go through
    /// BeforeAction: a new destination marker or another Retreat signal does not turn it back, and
    /// only death ends the walk early.
    /// </summary>
    public class BattleUnitStateRetreat : BelveTroBaseState<BattleUnitBehaviour>
    {
        protected bool shoreReached;

        public override void Enter()
        {
            base.Enter();
            shoreReached = false;
            Context.View.PlayBody(ViewState.AnimationType.Move, ViewState.AnimationWrap.Loop);
            Context.NavAgent.ForcePath(new List<Vector3> { Context.LandingPoints[0] });
            Context.NavAgent.OnDestinationReached += ShoreReached;
        }

        void ShoreReached(NavigationAgentBehaviour navAgent)
        {
            shoreReached = true;
        }

        public override StateExecuteResult Execute()
        {
            if (Context.IsDestroyed)
            {
                NextState = FSMStateID.BattleUnitDied;
                return StateExecuteResult.Finished;
            }
            if (!shoreReached)
                return StateExecuteResult.Continue;
            Context.RetreatCompleted();
            FSMCancelRequested = true;
            return StateExecuteResult.Finished;
        }

        public override void Exit()
        {
            base.Exit();
            Context.NavAgent.OnDestinationReached -= ShoreReached;
            Context.NavAgent.Stop();
        }
    }
}
