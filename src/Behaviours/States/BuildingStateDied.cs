/*
 * Terminal state that requests FSM cancellation and finishes on its first tick.
 */
using Common;
using FSM.BelveTro;

namespace Behaviours.States {
	public class BuildingStateDied : FSM.BelveTro.BelveTroBaseState<MapBuildingBehaviour> {
		public override FSM.StateExecuteResult Execute() {
			FSMCancelRequested = true;
			return FSM.StateExecuteResult.Finished;
		}
	}
}
