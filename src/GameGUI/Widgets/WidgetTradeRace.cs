using System;
using Shared.Definitions;
using UnityEngine;

namespace GameGUI.Widgets
{
	/// <summary>
	/// One trade contract: its time, the weight it needs and its pay, with Start where a ship can
	/// take it.
	/// </summary>
	public class WidgetTradeRace : MonoBehaviour
	{
		[SerializeField] private UILabel timeLabel;
		[SerializeField] private UILabel weightLabel;
		[SerializeField] private UILabel rewardLabel;
		[SerializeField] private UIButton startButton;

		/// <summary>
		/// Without onStart the contract is only shown.
		/// </summary>
		public void Init(TradeContractDef contract, Action onStart)
		{
			timeLabel.text = Locator.I18n.GetLabel("LABELS_RACE_time").Replace("{time}", Utils.Misc.GetTimeText(contract.TimeS));
			weightLabel.text = Locator.I18n.GetLabel("LABELS_RACE_require_weight").Replace("{weight}", contract.Weight.ToString());
			rewardLabel.text = Locator.I18n.GetLabel("LABELS_RACE_reward").Replace("{reward}", Dialogs.Upgrade.InfoWindowUtils.ResourcesText(contract.Reward));
			startButton.gameObject.SetActive(onStart != null);
			EventDelegate.Add(startButton.onClick, () => onStart());
		}
	}
}
