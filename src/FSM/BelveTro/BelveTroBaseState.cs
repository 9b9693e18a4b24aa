using System.Collections.Generic;

namespace FSM.BelveTro
{
	/// <summary>
	/// Base of the game's states. A state sees its owner as Context; the signals sent to it wait
	/// until it consumes them and are dropped when it is left. Execute returns Finished to leave,
	/// for NextState, or for nothing when NextState is null or FSMCancelRequested is set.
	/// </summary>
	public abstract class BelveTroBaseState<T> : IBelveTroBaseState where T : class
	{
		readonly List<FSMSignalID> signals = new List<FSMSignalID>();

		protected T Context { get; private set; }
		public CombatContext env { get; set; }
		public FSMStateID? NextState { get; protected set; }
		public object[] NextStateArguments { get; protected set; }
		public bool FSMCancelRequested { get; protected set; }
		public object[] optionalArguments { get; set; }

		public object context
		{
			set { Context = (T)value; }
		}

		public void SendSignal(FSMSignal<FSMSignalID> signal)
		{
			signals.Add(signal.Id);
		}

		/// <summary>
		/// Takes one waiting signal of that id; true when there was one.
		/// </summary>
		protected bool TryConsumeSignal(FSMSignalID id)
		{
			return signals.Remove(id);
		}

		public virtual void Init()
		{
		}

		public virtual void Enter()
		{
			NextState = null;
			NextStateArguments = null;
			FSMCancelRequested = false;
		}

		public virtual void Exit()
		{
			signals.Clear();
		}

		public abstract StateExecuteResult Execute();
	}
}
