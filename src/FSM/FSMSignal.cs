namespace FSM
{
	/// <summary>
	/// A signal sent to a state.
	/// </summary>
	public class FSMSignal<TSignal>
	{
		public TSignal Id;
	}
}
