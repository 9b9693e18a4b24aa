/*
 * State for a map building during a global upgrade. Enter shows a progress bar and schedules an
 * upgrade-complete notification. Each Execute refreshes the bar from server time and returns to
 * idle on a cancel signal or once the end time is reached, removing the notification either way.
 */
using FSM;
using FSM.BelveTro;

using UnityEngine;

namespace Behaviours.States
{
  public class BuildingStateGlobalUpgrade : BelveTroBaseState<MapBuildingBehaviour>
  {
    public override void Enter()
    {
      base.Enter();
      Context.ShowProgressBar("UpgradeBuilding");
      // The id joins the model's state id and model id; Execute rebuilds the same string to remove
      // it.
      var notificationId = Context.Model.State.Id + "_" + Context.Model.Id;
      Utils.Misc.AddNotification(notificationId, Context.Model,
          "LABELS_NOTIFICATIONS_upgrade_complete_title",
          "LABELS_NOTIFICATIONS_upgrade_complete_ticker",
          "LABELS_NOTIFICATIONS_upgrade_complete_message");
    }

    public override StateExecuteResult Execute()
    {
      var model = Context.Model;
      var timeFull = model.State.EndTime - model.State.StartTime;
      // Example: start 0, end 10000, now 2500 gives progress 0.25 and a remaining time of 7.5
      // after dividing by 1000, rounded to 8.
      Context.UpdateProgressBar((Locator.Timer.ServerTime - model.State.StartTime) * 1f / timeFull, Mathf.RoundToInt((model.State.EndTime - Locator.Timer.ServerTime) / 1000f));

      if (TryConsumeSignal(FSMSignalID.CANCEL))
      {
        NextState = FSMStateID.BuildingIdle;
        Locator.Notifications.RemoveNotification(model.State.Id + "_" + model.Id);
        return StateExecuteResult.Finished;
      }

      if (Locator.Timer.ServerTime >= Context.Model.State.EndTime)
      {
        // Tick is sent only on reaching the end time, not on cancel.
        Common.Commands.Tick(Context.Model.Id);
        NextState = FSMStateID.BuildingIdle;
        Locator.Notifications.RemoveNotification(model.State.Id + "_" + model.Id);
        return StateExecuteResult.Finished;
      }
      return StateExecuteResult.Continue;
    }
  }

}
