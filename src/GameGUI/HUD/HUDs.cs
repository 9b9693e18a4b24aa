using System.Collections.Generic;
using Common;
using Shared.Constants;
using UnityEngine;

namespace GameGUI.HUD
{
	/// <summary>
	/// The home island's HUD: the player's name, level, experience and resources, kept up to date
	/// with the shared state, and the buttons that open the shop and the global map.
	/// </summary>
	public class HUDBuildScene : HUDMediator
	{
		[SerializeField] private UILabel playerName;
		[SerializeField] private UILabel playerLevel;
		[SerializeField] private UILabel playerExperience;
		[SerializeField] private UILabel playerResources;
		[SerializeField] private UIButton shopButton;
		[SerializeField] private UIButton mapButton;

		public override void Init()
		{
			base.Init();
			Locator.SharedEvents.OnEvent += OnSharedEvent;
			events.Map(shopButton.onClick, OnShopClicked);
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
