/*
 * Shows the reward of the contract a tradeship is running and the time left until its state's end
 * time. Collect is offered only once that time is up and runs FinishTradeRaceCommand for the ship
 * kept in Ship.
 */
using Behaviours;
using Shared.Args;
using Shared.DataModels;
using UnityEngine;

namespace GameGUI.Dialogs
{
	/// <summary>
	/// A tradeship's race: the contract's pay and the time left; once the time is up, Collect
	/// ends the race and takes the pay.
	/// </summary>
	public class DialogTradeRaceResult : GUIMediatorBase
	{
		[SerializeField] private UILabel rewardLabel;
		[SerializeField] private UILabel timeLabel;
		[SerializeField] private UIButton collectButton;
		[SerializeField] private UIButton closeButton;

		public TradeshipBehaviour Ship { get; private set; }

		public void Init(TradeshipBehaviour ship)
		{
			base.Init();
			Ship = ship;
			BuildingModel model = ship.Model;
			// The contract is found through the ship model's IslandId and ContractId in the
			// player's trade islands.
			GlobalMapTradeContractModel contract = Locator.Player.GlobalMap.TradeIslands[model.IslandId].Contracts[model.ContractId];
			// Milliseconds left by the server clock; zero or below means the race is over.
			long leftMS = model.State.EndTime - Locator.Timer.ServerTime;
			rewardLabel.text = Locator.I18n.GetLabel("LABELS_RACE_reward").Replace("{reward}", Upgrade.InfoWindowUtils.ResourcesText(contract.Reward));
			// (leftMS + 999) / 1000 rounds up to whole seconds: 1500 ms shows 2 s and 1 ms shows 1
			// s, so a running race never shows zero.
			timeLabel.text = leftMS > 0
				? Locator.I18n.GetLabel("LABELS_RACE_time_left").Replace("{time}", Utils.Misc.GetTimeText((leftMS + 999) / 1000))
				: Locator.I18n.GetLabel("LABELS_RACE_done");
			// Both texts and this visibility are computed once in Init from the clock at that
			// moment.
			collectButton.gameObject.SetActive(leftMS <= 0);
			events.Map(collectButton.onClick, OnCollectClicked);
			events.Map(closeButton.onClick, Close);
		}

		void OnCollectClicked()
		{
			Close();
			var args = new BaseCommandArgs();
			args.Set("buildingID", Ship.Id);
			Locator.SharedManager.ExecuteCommand(Locator.Player, "FinishTradeRaceCommand", args);
		}
	}
}
