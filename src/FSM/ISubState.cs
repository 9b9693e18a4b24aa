/*
 * A sub-state contract whose states are named by strings, with enter, execute, exit and transition
 * by name; SubStateTransition is a parameterless callback.
 */
namespace FSM
{
	public delegate void SubStateTransition();

	public interface ISubState
	{
		string NextState
		{
			get;
			set;
		}

		bool FinishRequested
		{
			get;
			set;
		}

		void Enter();

		void Execute();

		void Exit();

		bool ExecuteTransition(string nextStateName);
	}
}
