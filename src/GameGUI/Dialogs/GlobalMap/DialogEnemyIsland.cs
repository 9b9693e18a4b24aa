using System;
using GameGUI.HUD;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Dialogs.GlobalMap
{
	/// <summary>
	/// An island of another owner: Scout and Attack where there is someone to fight, Change
	/// opponent where the rules let the server find another one, and Open where a chest lies.
	/// A button closes the dialog and tells the caller which was chosen.
	/// </summary>
	public class DialogEnemyIsland : GUIMediatorBase
	{
		public enum Choice
		{
			Scout,
			Attack,
			ChangeOpponent,
			OpenChest
		}

		[SerializeField] private UILabel titleLabel;
		[SerializeField] private UIButton scoutButton;
		[SerializeField] private UIButton attackButton;
		[SerializeField] private UIButton changeOpponentButton;
		[SerializeField] private UIButton openChestButton;
		[SerializeField] private UIButton closeButton;

		Action<Choice> onChoice;

		public void Init(string islandId, Action<Choice> onChoice)
		{
			base.Init();
			this.onChoice = onChoice;
			var globalMap = Locator.Player.GlobalMap;
			string islandType = Locator.Defs.GlobalMap.Islands[islandId].IslandType;
			bool opponent = islandType == "npc" || islandType == "pvp" || islandType == "resources";
			titleLabel.text = HUDGlobalMap.IslandText(globalMap.IslandsData[islandId]);
			Offer(scoutButton, opponent, Choice.Scout);
			Offer(attackButton, opponent, Choice.Attack);
			Offer(changeOpponentButton, islandType != "npc" && opponent && GlobalMapHelper.CanChangeIslandOpponent(globalMap, islandId, Locator.Timer.ServerTime), Choice.ChangeOpponent);
			Offer(openChestButton, globalMap.Chests.ContainsKey(islandId), Choice.OpenChest);
			events.Map(closeButton.onClick, Close);
		}

		void Offer(UIButton button, bool offered, Choice choice)
		{
			button.gameObject.SetActive(offered);
			events.Map(button.onClick, () =>
			{
				Close();
				onChoice(choice);
			});
		}
	}
}
