/*
 * Runs the global map screen. Init subscribes to batch successes, sends UpdateGlobalMapCommand and
 * builds one button per zone def and one per non-home island in the player's map data. Taps open
 * DialogExploreZone, DialogTradeRaces, DialogOwnedIsland or DialogEnemyIsland, and their answers
 * come back here as commands or island loads. A load records the battle target as it was, sends
 * GetOpponentInfoCommand and waits in OnBatchSuccess for a new target on that island, then hands
 * scene args to the stored callback; every other batch success rebuilds the lists.
 */
using System;
using GameGUI.Dialogs.GlobalMap;
using GameGUI.Dialogs.Upgrade;
using GameGUI.Widgets;
using NetApi.Responses;
using Shared.Args;
using Shared.DataModels;
using Shared.StateHelpers;
using UnityEngine;
using Utils;

namespace GameGUI.HUD
{
	/// <summary>
	/// The global map: its zones, and the islands of the player's map with their names, owners,
	/// levels and chests. Opening it asks the server for the islands' owners; every answer of the
	/// server is shown as it comes. An island's tap opens the dialog of its kind; Scout, Visit and
	/// Attack first load the island's owner from the server.
	/// </summary>
	public class HUDGlobalMap : HUDMediator
	{
		[SerializeField] private UIGrid zonesGrid;
		[SerializeField] private UIGrid islandsGrid;
		[SerializeField] private UIButton historyButton;
		[SerializeField] private UIButton backButton;

		/// <summary>
		/// Island id of a pending load; null while none waits. Cleared when the load completes and
		/// on Uninit.
		/// </summary>
		string loadingIslandId;
		/// <summary>
		/// Battle target from before the load: a reply is recognised by a target that is a
		/// different object, and the same island and opponent let the old info become
		/// PreviousState.
		/// </summary>
		TargetInfoArgs lastTarget;
		/// <summary>
		/// Callback for the pending load, replaced by each LoadTarget call.
		/// </summary>
		Action<SceneInitArgs> onTargetLoaded;

		public override void Init()
		{
			base.Init();
			events.Map(backButton.onClick, OnBackClicked);
			events.Map(historyButton.onClick, OnHistoryClicked);
			// Subscribed before the update command is sent, so the success of its batch reaches
			// OnBatchSuccess and redraws the lists.
			Locator.Batches.OnBatchSuccess += OnBatchSuccess;
			Run("UpdateGlobalMapCommand", null, null);
			// Draws the lists at once from the state held now, without waiting for the server.
			Refresh();
		}

		public override void Uninit()
		{
			Locator.Batches.OnBatchSuccess -= OnBatchSuccess;
			// A pending load is dropped together with the subscription.
			loadingIslandId = null;
			base.Uninit();
		}

		void OnBackClicked()
		{
			Locator.GUI.HUD.SwitchHUD("GameScene");
		}

		void OnHistoryClicked()
		{
			Locator.GUI.Dialogs.ShowDialogSync<Dialogs.DialogHistory>(this).Init();
		}

		/// <summary>
		/// The island being loaded goes on once the server's answer has made it the battle target;
		/// any other answer is shown on the map.
		/// </summary>
		void OnBatchSuccess(BatchExecuteResponse response)
		{
			TargetInfoArgs target = Locator.Player.BattleTarget;
			// All four checks must pass: a load is pending, a target exists, it is not the object
			// recorded before the load, and it is for the island being loaded. Otherwise the
			// answer only refreshes the map, even while a load is still waiting.
			if (loadingIslandId != null && target != null && target != lastTarget && target.GlobalMapIslandDefId == loadingIslandId)
			{
				// Cleared before the callback, so a further batch success does not run the same
				// load twice.
				loadingIslandId = null;
				var args = new SceneInitArgs
				{
					Target = new TargetIsland
					{
						Owner = target.TargetInfo,
						OwnerType = target.OpponentType,
						IslandType = Locator.Defs.GlobalMap.Islands[target.GlobalMapIslandDefId].IslandType,
						GlobalMapIslandDefId = target.GlobalMapIslandDefId
					}
				};
				// The last look at the same owner's island is what the notes compare with.
				if (lastTarget != null && lastTarget.GlobalMapIslandDefId == target.GlobalMapIslandDefId && lastTarget.OpponentId == target.OpponentId)
					args.PreviousState = lastTarget.TargetInfo;
				// Returns without refreshing the map.
				onTargetLoaded(args);
				return;
			}
			Refresh();
		}

		void LoadTarget(string islandId, Action<SceneInitArgs> onLoaded)
		{
			// Recorded before the command is sent, so the reply's target can be told apart from
			// the current one.
			lastTarget = Locator.Player.BattleTarget;
			loadingIslandId = islandId;
			onTargetLoaded = onLoaded;
			var args = new BaseCommandArgs();
			args.Set("IslandId", islandId);
			// The opponent id comes from the island's map data, so the island must be present in
			// IslandsData.
			args.Set("OpponentId", Locator.Player.GlobalMap.IslandsData[islandId].OwnerId);
			Locator.SharedManager.ExecuteCommand(Locator.Player, "GetOpponentInfoCommand", args);
		}

		static void Scout(SceneInitArgs args)
		{
			Locator.ScenesSwitcher.SwitchScene(ScenesSwitcher.SCENES.ScoutScene, args);
		}

		static void Run(string commandId, string argName, string value)
		{
			var args = new BaseCommandArgs();
			// A null argName sends the command with empty args, as the map update in Init does.
			if (argName != null)
				args.Set(argName, value);
			Locator.SharedManager.ExecuteCommand(Locator.Player, commandId, args);
		}

		void OnZoneClicked(string zoneId)
		{
			// Open runs OpenGlobalMapZoneCommand; the lists redraw when that batch succeeds.
			Locator.GUI.Dialogs.ShowDialogSync<DialogExploreZone>(this).Init(zoneId, () => Run("OpenGlobalMapZoneCommand", "ZoneId", zoneId));
		}

		void OnIslandClicked(string islandId)
		{
			// Trade islands are told apart by their def; the rest go by the map data, where owner
			// type player gets the visit dialog and any other owner type gets the enemy dialog.
			if (Locator.Defs.GlobalMap.Islands[islandId].IslandType == "trade")
				Locator.GUI.Dialogs.ShowDialogSync<Dialogs.DialogTradeRaces>(this).Init(islandId);
			else if (Locator.Player.GlobalMap.IslandsData[islandId].OwnerType == "player")
				Locator.GUI.Dialogs.ShowDialogSync<DialogOwnedIsland>(this).Init(islandId, () => LoadTarget(islandId, Scout));
			else
				Locator.GUI.Dialogs.ShowDialogSync<DialogEnemyIsland>(this).Init(islandId, choice => OnEnemyIslandChoice(islandId, choice));
		}

		void OnEnemyIslandChoice(string islandId, DialogEnemyIsland.Choice choice)
		{
			switch (choice)
			{
				case DialogEnemyIsland.Choice.Scout:
					LoadTarget(islandId, Scout);
					break;
				case DialogEnemyIsland.Choice.Attack:
					// Attack loads the owner the same way as Scout, then passes only the target on
					// to HUDScoutScene.Attack.
					LoadTarget(islandId, args => HUDScoutScene.Attack(args.Target));
					break;
				case DialogEnemyIsland.Choice.ChangeOpponent:
					// No Refresh here; the map redraws when the command's batch succeeds.
					Run("ChangeIslandOpponentCommand", "IslandId", islandId);
					break;
				case DialogEnemyIsland.Choice.OpenChest:
					Run("ConsumeChestCommand", "ChestId", islandId);
					// Refresh runs right after the command is handed over, and again when its
					// batch succeeds.
					Refresh();
					break;
			}
		}

		void Refresh()
		{
			// Both grids are emptied first so widgets are not doubled on each refresh.
			Clear(zonesGrid);
			Clear(islandsGrid);
			GameObject itemPrefab = Locator.GUI.Factory.GetWidgetPrefab("WidgetButtonBigTextResource");
			int observatory = BuildingsHelper.GetObservatoryLevel(Locator.Player.Island);
			foreach (var zone in Locator.Defs.GlobalMap.Zones.Values)
			{
				var item = Locator.GUI.Factory.CreateWidgetFromPrefab<WidgetButton>(itemPrefab, zonesGrid.gameObject, zone.Id);
				item.Text = DialogExploreZone.ZoneText(zone, observatory);
				string zoneId = zone.Id;
				item.OnButtonClick += () => OnZoneClicked(zoneId);
			}
			foreach (GlobalMapIslandDataModel island in Locator.Player.GlobalMap.IslandsData.Values)
			{
				// The home island gets no button.
				if (Locator.Defs.GlobalMap.Islands[island.Id].IslandType == "home")
					continue;
				var item = Locator.GUI.Factory.CreateWidgetFromPrefab<WidgetButton>(itemPrefab, islandsGrid.gameObject, island.Id);
				item.Text = IslandText(island);
				string islandId = island.Id;
				item.OnButtonClick += () => OnIslandClicked(islandId);
			}
			zonesGrid.Reposition();
			islandsGrid.Reposition();
		}

		static void Clear(UIGrid grid)
		{
			// Walks from the last child down with DestroyImmediate, so each removal leaves the
			// indices still to visit unchanged and the grid is empty before new widgets are added.
			for (int i = grid.transform.childCount - 1; i >= 0; i--)
				DestroyImmediate(grid.transform.GetChild(i).gameObject);
		}

		/// <summary>
		/// An island as the map names it, with its owner, level and any chest:
		/// "Rival 1003  Owner: Rival 1003  Level 1".
		/// </summary>
		public static string IslandText(GlobalMapIslandDataModel island)
		{
			// Only pvp owners show their own name; other owner types use a label keyed by the
			// type, such as LABELS_GLOBALMAP_owner_player.
			string owner = island.OwnerType == "pvp" ? island.OwnerName : Locator.I18n.GetLabel("LABELS_GLOBALMAP_owner_" + island.OwnerType);
			string text = GlobalMapUtils.GetTargetName(Locator.Defs.GlobalMap.Islands[island.Id].IslandType, island.OwnerType, island.OwnerName)
				+ "  " + Locator.I18n.GetLabel("LABELS_GLOBALMAP_owner").Replace("{name}", owner)
				+ "  " + Locator.I18n.GetLabel("LABELS_GLOBALMAP_level").Replace("{level}", island.Level.ToString());
			int chest;
			// The chest's int value is shown as a hard price; an island with no chest entry gets
			// no chest part.
			if (Locator.Player.GlobalMap.Chests.TryGetValue(island.Id, out chest))
				text += "  " + Locator.I18n.GetLabel("LABELS_GLOBALMAP_chest").Replace("{reward}", InfoWindowUtils.ResourcesText(ResourcesHelper.ToHardPrice(chest)));
			return text;
		}
	}
}
