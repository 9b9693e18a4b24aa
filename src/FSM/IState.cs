/*
 * A generic state contract: a state receives signals, runs through Enter, Execute and Exit, and
 * reports a possible next state with its arguments.
 */
namespace FSM
{
	public interface IState<TStateId, TSignal>
		where TStateId : struct
	{
		void SendSignal(FSMSignal<TSignal> signal);

		/// <summary>
		/// Because TStateId is constrained to struct, this property is a nullable value and can be
		/// null.
		/// </summary>
		TStateId? NextState { get; }

		object[] NextStateArguments { get; }

		StateExecuteResult Execute();

		void Enter();

		void Exit();

		bool FSMCancelRequested
		{
			get;
		}

		/// <summary>
		/// The context can only be set through this interface, never read.
		/// </summary>
		object context
		{
			set;
		}

		void Init();

		object[] optionalArguments { get;  set; }
	}
	
	public enum StateExecuteResult
	{
		Continue,
		Finished,
	}
}
