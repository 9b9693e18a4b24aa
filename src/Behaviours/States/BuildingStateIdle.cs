/*
 * Idle state for buildings. It hides the progress bar on entry and, on each Execute, moves to the
 * upgrade or global upgrade state when the matching signal arrives. Otherwise it refreshes pick
 * tooltips while the build scene is loaded.
 */
using FSM;
using FSM.BelveTro;

using UnityEngine;

namespace Behaviours.States
{
  public class BuildingStateIdle : BuildingBaseState
  {
    public override void Enter()
    {
      base.Enter();
      Context.HideProgressBar();
    }

    public override StateExecuteResult Execute()
    {
      // The base check runs first, so its Finished result wins before any signal here is consumed.
      if (base.Execute() == StateExecuteResult.Finished)
        return StateExecuteResult.Finished;

      if (TryConsumeSignal(FSMSignalID.UPGRADE_STARTED))
      {
        NextState = FSMStateID.BuildingUpgrade;
        return StateExecuteResult.Finished;
      }

      if (TryConsumeSignal(FSMSignalID.GLOBAL_UPGRADE_STARTED))
      {
        NextState = FSMStateID.BuildingGlobalUpgrade;
        return StateExecuteResult.Finished;
      }

      if (Locator.ScenesSwitcher.GetScene<BuildSceneManager>() != null)
      {
        var pickBehaviour = Context as PickBuildingBehaviour;
        if (pickBehaviour != null)
          pickBehaviour.UpdatePickTooltips();
      }

      return StateExecuteResult.Continue;
    }
  }
}
