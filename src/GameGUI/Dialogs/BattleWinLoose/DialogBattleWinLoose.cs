using System.Collections.Generic;
using GameGUI.Dialogs.Upgrade;
using Shared.Args;
using Shared.DataModels;
using UnityEngine;

namespace GameGUI.Dialogs.BattleWinLoose
{
	/// <summary>
	/// The end of a battle: victory or defeat, the rewards of the island won and the units lost.
	/// Its button reports the result (EndBattleCommand) and goes back to the home island.
	/// </summary>
	public class DialogBattleWinLoose : GUIMediatorBase
	{
		[SerializeField] private UILabel resultLabel;
		[SerializeField] private UILabel rewardsLabel;
		[SerializeField] private UILabel lostUnitsLabel;
		[SerializeField] private UIButton homeButton;

		BattleResultArgs result;

		public void Init(BattleResultArgs result)
		{
			base.Init();
			this.result = result;
			resultLabel.text = Locator.I18n.GetLabel(result.IsVictory ? "LABELS_BATTLE_victory" : "LABELS_BATTLE_defeat");
			GlobalMapIslandDataModel island;
			var rewards = new Dictionary<string, int>();
			if (result.IsVictory && Locator.Player.GlobalMap.IslandsData.TryGetValue(result.TargetId, out island) && island.Rewards != null)
				rewards = island.Rewards.Resources;
			rewardsLabel.text = Locator.I18n.GetLabel("LABELS_BATTLE_rewards") + " " + InfoWindowUtils.ResourcesText(rewards);
			var lost = new List<string>();
			foreach (var units in result.LostUnits)
				lost.Add(Locator.I18n.GetUnitName(units.Key) + " " + units.Value);
			lostUnitsLabel.text = Locator.I18n.GetLabel("LABELS_BATTLE_units_lost") + " " + string.Join("  ", lost.ToArray());
			events.Map(homeButton.onClick, OnHomeClicked);
		}

		void OnHomeClicked()
		{
			Close();
			Locator.SharedManager.ExecuteCommand(Locator.Player, "EndBattleCommand", result);
			Locator.ScenesSwitcher.SwitchScene(ScenesSwitcher.SCENES.BuildScene);
		}
	}
}
