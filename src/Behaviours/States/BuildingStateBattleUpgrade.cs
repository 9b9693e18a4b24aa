/*
 * Never finishes, so a building that starts in it outside the build scene stays there.
 */
namespace Behaviours.States {
	public class BuildingStateBattleUpgrade : FSM.BelveTro.BelveTroBaseState<MapBuildingBehaviour> {

		public override FSM.StateExecuteResult Execute() {
			// empty upgrade
			return FSM.StateExecuteResult.Continue;
		}
	}
}
