using System.Collections.Generic;
using Common;
using Shared.Constants;
using UnityEngine;

namespace GameGUI.HUD
{
	/// <summary>
	/// The home island's HUD: the player's name, level, experience and resources, kept up to date
	/// with the shared state, and the buttons that open the shop, the troops and the global map. A
	/// tap on the name opens the rename dialog, one on the gems the store.
	/// </summary>
	public class HUDBuildScene : HUDMediator
	{
		[SerializeField] private UILabel playerName;
		[SerializeField] private UILabel playerLevel;
		[SerializeField] private UILabel playerExperience;
		[SerializeField] private UILabel playerResources;
		[SerializeField] private UIButton shopButton;
		[SerializeField] private UIButton troopsButton;
		[SerializeField] private UIButton playerNameButton;
		[SerializeField] private UIButton hardCurrencyButton;
		[SerializeField] private UIButton mapButton;

		public override void Init()
		{
			base.Init();
			Locator.SharedEvents.OnEvent += OnSharedEvent;
			events.Map(shopButton.onClick, OnShopClicked);
			events.Map(troopsButton.onClick, OnTroopsClicked);
			events.Map(playerNameButton.onClick, OnPlayerNameClicked);
			events.Map(hardCurrencyButton.onClick, OnHardCurrencyClicked);
			events.Map(mapButton.onClick, OnMapClicked);
			Refresh();
		}

		public override void Uninit()
		{
			Locator.SharedEvents.OnEvent -= OnSharedEvent;
			base.Uninit();
		}

		void OnSharedEvent(object sender, SharedEventArgs args)
		{
			if (args.Type == SLEvents.PlayerResources || args.Type == SLEvents.PlayerName)
				Refresh();
		}

		void OnShopClicked()
		{
			Locator.GUI.Dialogs.ShowDialogSync<Dialogs.Shop.DialogShop>(this).Init();
		}

		void OnTroopsClicked()
		{
			Locator.GUI.Dialogs.ShowDialogSync<Dialogs.Reinforce.DialogReinforceAll>(this).Init();
		}

		void OnPlayerNameClicked()
		{
			Locator.GUI.Dialogs.ShowDialogSync<Dialogs.DialogPlayerName>(this).Init();
		}

		void OnHardCurrencyClicked()
		{
			Locator.GUI.Dialogs.ShowDialogSync<Dialogs.InAppPurchases.DialogInAppPurchases>(this).Init();
		}

		void OnMapClicked()
		{
			Locator.GUI.HUD.LoadHUD("GlobalMap", HUDsManager.States.GlobalMap, true);
			Locator.GUI.HUD.SwitchHUD("GlobalMap");
		}

		void Refresh()
		{
			var player = Locator.Player;
			var levels = Locator.Defs.PlayerLevels;
			playerName.text = player.Name;
			playerLevel.text = player.Level.ToString();
			playerExperience.text = player.Experience + (levels.ContainsKey(player.Level) ? " / " + levels[player.Level].Exp : string.Empty);
			playerResources.text = Dialogs.Upgrade.InfoWindowUtils.ResourcesText(player.Resources);
		}
	}
}
