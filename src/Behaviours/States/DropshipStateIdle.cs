using FSM;
using FSM.BelveTro;

namespace Behaviours.States
{
	/// <summary>
	/// The dropship waits beside the battleship, or at the shore once it has landed, until it is
	/// sent ashore.
	/// </summary>
	public class DropshipStateIdle : BelveTroBaseState<DropshipBehaviour>
	{
		public override StateExecuteResult Execute()
		{
			if (!TryConsumeSignal(FSMSignalID.SIGNAL_LANDING_STARTED))
				return StateExecuteResult.Continue;
			NextState = FSMStateID.DropshipLanding;
			return StateExecuteResult.Finished;
		}
	}
}
