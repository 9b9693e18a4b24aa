/*
 * Base state for map buildings that finishes into the died state once the building is destroyed
 * and otherwise keeps running.
 */
using UnityEngine;

using FSM.BelveTro;
using Common;
using Shared.DataModels;

namespace Behaviours.States {
	public class BuildingBaseState : BelveTroBaseState<MapBuildingBehaviour> {

		public override FSM.StateExecuteResult Execute() {
			if(Context.IsDestroyed) {
				NextState = FSMStateID.BuildingDied;
				return FSM.StateExecuteResult.Finished;
			}
			return FSM.StateExecuteResult.Continue;
		}
	}
}
