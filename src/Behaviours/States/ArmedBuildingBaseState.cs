/*
 * Shared pre-step for armed building states. BeforeAction consumes the battle-start and deactivate
 * signals, sends destroyed buildings to the died state and pauses frozen ones; its result tells
 * the derived Execute whether to finish, skip this tick or continue.
 */
using UnityEngine;

using FSM.BelveTro;

namespace Behaviours.States {
	public class ArmedBuildingBaseState<T> : BelveTroBaseState<T> where T : ArmedBuildingBehaviour {

		public enum BeforeActionResult {
			Continue,
			Break,
			Finish
		}

		protected bool battleStarted;

		public virtual BeforeActionResult BeforeAction() {

			if(TryConsumeSignal(FSMSignalID.BattleStarted)) {
				battleStarted = true;
			}

			// Deactivation is checked before destruction, so a destroyed building that also
			// received the signal goes to the deactivated state.
			if(TryConsumeSignal(FSMSignalID.MAP_BUILDING_DEACTIVATE)) {
				NextState = FSMStateID.BuildingDeactivated;
				return BeforeActionResult.Finish;
			}

			if(Context.IsDestroyed) {
				NextState = FSMStateID.BuildingDied;
				return BeforeActionResult.Finish;
			}

			if(Context.IsFreezed) {
				return BeforeActionResult.Break;
			}

			return BeforeActionResult.Continue;
		}

		public override FSM.StateExecuteResult Execute() {

			BeforeActionResult baseResult = BeforeAction();
			if(baseResult == BeforeActionResult.Finish) {
				return FSM.StateExecuteResult.Finished;
			}

			return FSM.StateExecuteResult.Continue;
		}

	}
}
