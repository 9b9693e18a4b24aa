/*
 * Defines the shared per-tick guard for battle unit states and the scaffolding for sub-states
 * nested inside the move-and-attack state. BeforeAction is meant to run at the start of each
 * state's Execute. It reads pending signals and the unit's context, then either picks the next
 * state, asks the caller to skip this tick, or lets it act. ASubState holds a parent state, the
 * unit context and a table of named transitions that ExecuteTransition dispatches; SubState adds
 * the combat context.
 */
using FSM;
using FSM.BelveTro;

namespace Behaviours.States
{
    public class BattleUnitBaseState : BelveTroBaseState<BattleUnitBehaviour>
    {
        public BattleUnitBaseState()
        {
        }

        /// <summary>
        /// Checks run in a fixed priority: retreat signal, deactivate signal, death, then freeze.
        /// Because signals are checked first, a destroyed unit with a pending Retreat signal goes
        /// to the retreat state, not the died state. Freeze returns Break without setting
        /// NextState.
        /// </summary>
        public virtual BeforeActionResult BeforeAction()
        {
            if (TryConsumeSignal(FSMSignalID.Retreat))
            {
                NextState = FSMStateID.BattleUnitRetreat;
                return BeforeActionResult.Finish;
            }

            if (TryConsumeSignal(FSMSignalID.Deactivate))
            {
                NextState = FSMStateID.BattleUnitIdle;
                return BeforeActionResult.Finish;
            }

            if (Context.IsDestroyed)
            {
                NextState = FSMStateID.BattleUnitDied;
                return BeforeActionResult.Finish;
            }

            if (Context.IsFreezed)
            {
                return BeforeActionResult.Break;
            }

            return BeforeActionResult.Continue;
        }

        public override StateExecuteResult Execute()
        {
            // Break and Continue both keep the state running here; only Finish ends it.
            var before = BeforeAction();
            if(before == BeforeActionResult.Finish)
            {
                return StateExecuteResult.Finished;
            }
            return StateExecuteResult.Continue;
        }

        public enum BeforeActionResult
        {
            Continue,
            Break,
            Finish,
        }
    }

    public class SubState : ASubState<BattleUnitStateMoveAndAttack, BattleUnitBehaviour>
    {
        protected CombatContext env;

        public SubState(BattleUnitStateMoveAndAttack parentState, BattleUnitBehaviour stateContext, CombatContext env) : base(parentState, stateContext)
        {
            this.env = env;
        }
    }

    public abstract class ASubState<T1, T2> : ISubState
        where T1 : BattleUnitBaseState
        where T2 : BattleUnitBehaviour
    {
        protected System.Collections.Generic.Dictionary<string, SubStateTransition> transitions;
        protected T1 parentState;
        protected T2 Context;

        protected ASubState(T1 parentState, T2 stateContext)
        {
            this.parentState = parentState;
            this.Context = stateContext;
            transitions = new System.Collections.Generic.Dictionary<string, SubStateTransition>();
        }

        public string NextState { get; set; }
        public bool FinishRequested { get; set; }

        public virtual void Shoot()
        {
            
        }

        public virtual void MoveStarted()
        {

        }

        public virtual void Enter()
        {

        }

        public virtual void Execute()
        {

        }

        public virtual void Exit()
        {

        }
        /// <summary>
        /// Returns false with no side effect when no transition was registered under the id;
        /// otherwise invokes the stored delegate.
        /// </summary>
        public virtual bool ExecuteTransition(string nextStateId)
        {
            if (!transitions.ContainsKey(nextStateId)) return false;
            transitions[nextStateId]();
            return true;
        }
    }
}
