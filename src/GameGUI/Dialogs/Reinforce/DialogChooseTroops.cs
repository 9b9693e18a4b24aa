using Common;
using GameGUI.Dialogs.Upgrade;
using GameGUI.Widgets;
using Shared.DataModels;
using Shared.Definitions;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Dialogs.Reinforce
{
	/// <summary>
	/// The units a dropship can be filled with, each with the price of filling it; a tap on one
	/// closes the dialog and hires it into the dropship.
	/// </summary>
	public class DialogChooseTroops : GUIMediatorBase
	{
		[SerializeField] private UIGrid unitsGrid;
		[SerializeField] private UIButton closeButton;

		public void Init(string dropshipId)
		{
			base.Init();
			BuildingModel dropship = Locator.Player.Island.Buildings[dropshipId];
			GameObject itemPrefab = Locator.GUI.Factory.GetWidgetPrefab("WidgetButtonBigTextResource");
			foreach (UnitDef unit in Locator.Defs.Units.Values)
			{
				var item = Locator.GUI.Factory.CreateWidgetFromPrefab<WidgetButton>(itemPrefab, unitsGrid.gameObject, unit.DefId);
				item.Text = Locator.I18n.GetUnitName(unit.DefId) + "  " + InfoWindowUtils.ResourcesText(UnitsHelper.GetReinforcePrice(Locator.Player, dropship, unit));
				string unitId = unit.DefId;
				item.OnButtonClick += () => OnUnitClicked(dropshipId, unitId);
			}
			unitsGrid.Reposition();
			events.Map(closeButton.onClick, Close);
		}

		void OnUnitClicked(string dropshipId, string unitId)
		{
			Close();
			Commands.Reinforce(dropshipId, unitId);
		}
	}
}
