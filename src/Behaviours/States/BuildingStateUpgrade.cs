/*
 * Upgrade state for buildings. Enter shows a progress bar keyed by the model's state id and
 * schedules a completion notification. Execute updates the bar from server time each tick. On
 * completion it plays XP effects and sounds, sends Tick and returns to idle; a cancel signal
 * returns to idle without these. Exit removes the notification on either path.
 */
using FSM;
using FSM.BelveTro;

using UnityEngine;

namespace Behaviours.States
{
  public class BuildingStateUpgrade : BelveTroBaseState<BuildingBehaviour>
  {
    public override void Enter()
    {
      base.Enter();
      Context.ShowProgressBar(Context.Model.State.Id);
      // The id uses a fixed prefix instead of the model's state id, so Exit can rebuild the same
      // string.
      var notificationId = "UpgradeBuilding" + "_" + Context.Model.Id;
      Utils.Misc.AddNotification(notificationId, Context.Model,
          "LABELS_NOTIFICATIONS_upgrade_complete_title",
          "LABELS_NOTIFICATIONS_upgrade_complete_ticker",
          "LABELS_NOTIFICATIONS_upgrade_complete_message");
    }

    public override StateExecuteResult Execute()
    {
      var model = Context.Model;
      var totalTime = model.State.EndTime - model.State.StartTime;
      var currentTime = Locator.Timer.ServerTime;
      // Example: start 1000, end 11000, now 6000 gives progress 0.5 and 5 remaining after dividing
      // by 1000.
      var progress = (currentTime - model.State.StartTime) * 1f / totalTime;   
      var remainingSeconds = Mathf.RoundToInt((model.State.EndTime - currentTime) / 1000f);
      Context.UpdateProgressBar(progress, remainingSeconds);

      if (TryConsumeSignal(FSMSignalID.CANCEL))
      {
        NextState = FSMStateID.BuildingIdle;
        return StateExecuteResult.Finished;
      }

      if (Locator.Timer.ServerTime >= Context.Model.State.EndTime)
      {
        var scene = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>();
        // Reward effects and sounds play only when the end time is reached, never on cancel.
        scene.FXs.SpawnCollectResourcesFX("XP", Context.CachedTransform.position, scene.Camera);
        Locator.Sounds.PlayDefaultSound("Pick_Xp", "Common");
        Locator.Sounds.PlayDefaultSound("Activation", "Common");

        Common.Commands.Tick(Context.Model.Id);
        NextState = FSMStateID.BuildingIdle;
        return StateExecuteResult.Finished;
      }
      return StateExecuteResult.Continue;
    }

    public override void Exit()
    {
      base.Exit();
      Locator.Notifications.RemoveNotification("UpgradeBuilding" + "_" + Context.Model.Id);
    }
  }
}
