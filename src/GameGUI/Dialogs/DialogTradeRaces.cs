/*
 * Names the player's idle tradeships, then adds one widget per contract def that the given trade
 * island currently offers, in the order of the defs. Each widget gets a start action bound to the
 * first idle ship whose level meets the contract's ShipLevel, or null when none does. Start closes
 * the dialog and runs StartTradeRaceCommand with the ship, island and contract ids.
 */
using System.Collections.Generic;
using GameGUI.Widgets;
using Shared.Args;
using Shared.DataModels;
using UnityEngine;

namespace GameGUI.Dialogs
{
	/// <summary>
	/// The contracts of a trade island and the player's idle tradeships. A contract's Start sends
	/// the first idle ship of its level or more on it.
	/// </summary>
	public class DialogTradeRaces : GUIMediatorBase
	{
		[SerializeField] private UILabel shipsLabel;
		[SerializeField] private UIGrid contractsGrid;
		[SerializeField] private UIButton closeButton;

		public void Init(string islandId)
		{
			base.Init();
			// Only buildings with DefId Tradeship in state Idle count, in the order the buildings
			// dictionary yields them.
			var ships = new List<BuildingModel>(Locator.Player.Island.Buildings.Values).FindAll(b => b.DefId == "Tradeship" && b.State.Id == "Idle");
			var names = ships.ConvertAll(ship => Locator.I18n.GetBuildingName(ship.DefId) + " " + ship.Level);
			shipsLabel.text = Locator.I18n.GetLabel("LABELS_RACE_idle_ships").Replace("{ships}", string.Join(", ", names.ToArray()));

			GameObject itemPrefab = Locator.GUI.Factory.GetWidgetPrefab("WidgetTradeRace");
			var contracts = Locator.Player.GlobalMap.TradeIslands[islandId].Contracts;
			foreach (var contract in Locator.Defs.TradeContracts.Values)
			{
				// Contract defs the island does not hold are skipped.
				if (!contracts.ContainsKey(contract.Id))
					continue;
				// The start action captures this local together with ship and islandId.
				string contractId = contract.Id;
				// Find takes the first ship in list order whose level is at least ShipLevel, not
				// the lowest such ship. Ships are not reserved, so one ship can be offered for
				// several contracts: with idle ships of levels 3 and 1, contracts of ShipLevel 1
				// and 2 both get the level 3 ship.
				BuildingModel ship = ships.Find(s => s.Level >= contract.ShipLevel);
				var item = Locator.GUI.Factory.CreateWidgetFromPrefab<WidgetTradeRace>(itemPrefab, contractsGrid.gameObject, contractId);
				// The widget receives null when no idle ship is high enough.
				item.Init(contract, ship == null ? null : (System.Action)(() => OnStart(ship.Id, islandId, contractId)));
			}
			contractsGrid.Reposition();
			events.Map(closeButton.onClick, Close);
		}

		void OnStart(string shipId, string islandId, string contractId)
		{
			Close();
			var args = new BaseCommandArgs();
			args.Set("buildingID", shipId);
			args.Set("islandId", islandId);
			args.Set("contractId", contractId);
			Locator.SharedManager.ExecuteCommand(Locator.Player, "StartTradeRaceCommand", args);
		}
	}
}
