/*
 * Construction state. Enter shows the build progress bar and schedules a completion notification.
 * Execute updates progress from server time and returns to idle on cancel, or after sending a Tick
 * command once the end time passes. Exit removes the notification.
 */
using UnityEngine;

using FSM.BelveTro;
using Common;
using Utils;
using Shared.DataModels;
using Shared.Constants;

namespace Behaviours.States {
	public class BuildingStateBuilding : BelveTroBaseState<BuildingBehaviour> {

		public override void Enter() {
			base.Enter();
			Context.ShowProgressBar(BuildingStatuses.Build);

			string buildNotificationGUID = "Build_" + Context.Model.Id;
			Misc.AddNotification(buildNotificationGUID, Context.Model, "LABELS_NOTIFICATIONS_build_complete_title", "LABELS_NOTIFICATIONS_build_complete_ticker", "LABELS_NOTIFICATIONS_build_complete_message");

		}

		public override FSM.StateExecuteResult Execute() {
			BuildingModel model = Context.Model;

			long duration = model.State.EndTime - model.State.StartTime;
			// Progress is elapsed time over total time, and the second value is the rounded
			// remaining seconds; e.g. start 0, end 60000, now 15000 gives 0.25 and 45.
			Context.UpdateProgressBar((Locator.Timer.ServerTime - model.State.StartTime) * 1f / duration, Mathf.RoundToInt((model.State.EndTime - Locator.Timer.ServerTime) / 1000f));

			if(TryConsumeSignal(FSMSignalID.CANCEL)) {
				NextState = FSMStateID.BuildingIdle;
				return FSM.StateExecuteResult.Finished;
			}

			if(Locator.Timer.ServerTime >= Context.Model.State.EndTime) {
				Common.Commands.Tick(Context.Model.Id);
				NextState = FSMStateID.BuildingIdle;
				return FSM.StateExecuteResult.Finished;
			}

			return FSM.StateExecuteResult.Continue;
		}

		public override void Exit() {
			base.Exit();
			Locator.Notifications.RemoveNotification("Build_" + Context.Model.Id);
		}
	}
}
