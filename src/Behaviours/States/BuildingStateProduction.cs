/*
 * Production state for map buildings that finishes on its first Execute without setting a next
 * state.
 */
using FSM;
using FSM.BelveTro;

namespace Behaviours.States
{
  public class BuildingStateProduction : BelveTroBaseState<MapBuildingBehaviour>
  {
    public override StateExecuteResult Execute()
    {
      return StateExecuteResult.Finished;
    }

  }
}
