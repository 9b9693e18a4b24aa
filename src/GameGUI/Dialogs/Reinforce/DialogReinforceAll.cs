using System.Collections.Generic;
using Common;
using GameGUI.Widgets;
using Shared.DataModels;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Dialogs.Reinforce
{
	/// <summary>
	/// The island's dropships, one item each with its units and capacity; Reinforce all tops up
	/// the dropships that hold units, Speed up all skips what those dropships are doing.
	/// </summary>
	public class DialogReinforceAll : StateListDialog
	{
		[SerializeField] private UIButton reinforceAllButton;
		[SerializeField] private UIButton speedUpAllButton;

		public override void Init()
		{
			base.Init();
			events.Map(reinforceAllButton.onClick, () => Commands.ReinforceAllDropships(Locator.Player));
			events.Map(speedUpAllButton.onClick, () => Commands.SpeedUpAllTroops(Dropships()));
		}

		protected override void Fill()
		{
			GameObject itemPrefab = Locator.GUI.Factory.GetWidgetPrefab("WidgetReinforceItem");
			foreach (BuildingModel dropship in Dropships())
				Locator.GUI.Factory.CreateWidgetFromPrefab<WidgetReinforceItem>(itemPrefab, itemsGrid.gameObject, dropship.Id).Init(dropship);
		}

		static List<BuildingModel> Dropships()
		{
			return BuildingsHelper.GetBuildingsByDefId(Locator.Player.Island.Buildings, "Platz");
		}
	}
}
