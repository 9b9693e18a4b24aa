using NextGen.Events;
using Shared.DataModels;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Widgets.History
{
	/// <summary>
	/// One event of the map's history: what happened and when, and Claim while its reward waits.
	/// A tap on it marks it and raises ItemSelected.
	/// </summary>
	[RequireComponent(typeof(UIButton))]
	public class WidgetHistoryItem : MonoBehaviour, IHistoryItem
	{
		[SerializeField] private UILabel label;
		[SerializeField] private UIButton claimButton;
		[SerializeField] private UISprite selection;

		public GameEventAction<IHistoryItem> ItemSelected { get; set; }
		public GlobalMapHistoryModel Model { get; private set; }

		public void Init(string id, GlobalMapHistoryModel model)
		{
			Model = model;
			label.text = Text(model);
			selection.gameObject.SetActive(false);
			claimButton.gameObject.SetActive(model.Assault != null && !model.Assault.IsRewardClaimed && BattlesHelper.GetRewardForAttackOnHomeBase(model.Assault) > 0);
			EventDelegate.Add(claimButton.onClick, () =>
			{
				Common.Commands.ClaimHistoryItemReward(id);
				claimButton.gameObject.SetActive(false);
			});
			EventDelegate.Add(GetComponent<UIButton>().onClick, () =>
			{
				selection.gameObject.SetActive(true);
				EventsManager.Dispatch(ItemSelected, this);
			});
		}

		public void Deselect()
		{
			selection.gameObject.SetActive(false);
		}

		/// <summary>
		/// "Rival raided your base  2h 05m ago", with the reward while it waits.
		/// </summary>
		public static string Text(GlobalMapHistoryModel model)
		{
			string attacker = model.Assault == null || model.Assault.AttackerName == null ? string.Empty : model.Assault.AttackerName;
			long ago = (Locator.Timer.ServerTime - model.Time) / 1000;
			string text = Locator.I18n.GetLabel("LABELS_HISTORY_" + model.EventType).Replace("{name}", attacker)
				+ "  " + Locator.I18n.GetLabel("LABELS_HISTORY_ago").Replace("{time}", Utils.Misc.GetTimeText(ago));
			if (model.Assault != null && !model.Assault.IsRewardClaimed && BattlesHelper.GetRewardForAttackOnHomeBase(model.Assault) > 0)
				text += "  " + Locator.I18n.GetLabel("LABELS_HISTORY_reward").Replace("{reward}",
					Dialogs.Upgrade.InfoWindowUtils.ResourcesText(ResourcesHelper.ToHardPrice(BattlesHelper.GetRewardForAttackOnHomeBase(model.Assault))));
			return text;
		}
	}
}
