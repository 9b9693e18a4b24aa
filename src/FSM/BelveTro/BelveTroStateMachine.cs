using System;
using System.Collections.Generic;

namespace FSM.BelveTro
{
	/// <summary>
	/// The state machine of a behaviour or scene: registered state types by id, one instance of
	/// each, entered from the start state at the first Update and stepped at each Update after.
	/// </summary>
	public class BelveTroStateMachine
	{
		readonly object context;
		readonly CombatContext env;
		readonly Dictionary<FSMStateID, Type> types = new Dictionary<FSMStateID, Type>();
		readonly Dictionary<FSMStateID, IBelveTroBaseState> states = new Dictionary<FSMStateID, IBelveTroBaseState>();
		FSMStateID? startState;
		object[] startArguments;
		bool stopped;

		public IBelveTroBaseState CurrentState { get; private set; }

		public BelveTroStateMachine(object context, CombatContext env)
		{
			this.context = context;
			this.env = env;
		}

		/// <summary>
		/// A second registration of an id replaces its type.
		/// </summary>
		public void RegisterState(FSMStateID id, Type stateType, bool flag = false)
		{
			types[id] = stateType;
			states.Remove(id);
		}

		public void SetStartState(FSMStateID id, object[] args = null)
		{
			startState = id;
			startArguments = args;
		}

		public void SendSignal(FSMSignalID id)
		{
			if (CurrentState != null)
				CurrentState.SendSignal(new FSMSignal<FSMSignalID> { Id = id });
		}

		public void Update()
		{
			if (stopped)
				return;
			if (CurrentState == null)
			{
				if (startState == null)
					return;
				Enter(startState.Value, startArguments);
				startState = null;
				return;
			}
			IBelveTroBaseState state = CurrentState;
			if (state.Execute() != StateExecuteResult.Finished || stopped || state != CurrentState)
				return;
			state.Exit();
			if (stopped)
				return;
			if (state.FSMCancelRequested || state.NextState == null)
			{
				CurrentState = null;
				stopped = true;
				return;
			}
			Enter(state.NextState.Value, state.NextStateArguments);
		}

		void Enter(FSMStateID id, object[] args)
		{
			IBelveTroBaseState state;
			if (!states.TryGetValue(id, out state))
			{
				state = (IBelveTroBaseState)Activator.CreateInstance(types[id]);
				state.context = context;
				state.env = env;
				state.Init();
				states[id] = state;
			}
			state.optionalArguments = args;
			CurrentState = state;
			state.Enter();
		}

		/// <summary>
		/// Stops the machine; may be called from a state while Update runs.
		/// </summary>
		public void Uninit()
		{
			stopped = true;
			CurrentState = null;
		}
	}
}
