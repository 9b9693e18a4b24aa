using Behaviours;
using GameGUI.Dialogs.Upgrade;
using UnityEngine;

namespace GameGUI.Dialogs.Info
{
	/// <summary>
	/// A building's name and level with one row per property its info window names.
	/// </summary>
	public class DialogInfo : GUIMediatorBase
	{
		[SerializeField] private UILabel titleLabel;
		[SerializeField] private UIGrid rowsGrid;
		[SerializeField] private UIButton closeButton;

		public void Init(BuildingBehaviour building)
		{
			base.Init();
			titleLabel.text = Locator.I18n.GetBuildingName(building.Def.DefId) + " " + building.Model.Level;
			BuildingUpgradeWindowUtils.CreateBuildingInfoLabels(building.Model, building.GetInfoWindowProperties(),
				row => InfoWindowUtils.AddLabel(rowsGrid.gameObject, row.Caption, row.Caption + ": " + row.CurrentValue));
			rowsGrid.Reposition();
			events.Map(closeButton.onClick, Close);
		}
	}
}
