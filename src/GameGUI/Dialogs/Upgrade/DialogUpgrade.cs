using System;
using Behaviours;
using Shared.Args;
using Shared.Definitions;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Dialogs.Upgrade
{
	/// <summary>
	/// What a building's next level brings: one row per property its upgrade window names, the
	/// price and time of that level, and the hard price of finishing it at once. Upgrade or Instant
	/// closes the dialog and tells the caller which was chosen.
	/// </summary>
	public class DialogUpgrade : GUIMediatorBase
	{
		[SerializeField] private UILabel titleLabel;
		[SerializeField] private UIGrid rowsGrid;
		[SerializeField] private UILabel priceLabel;
		[SerializeField] private UILabel timeLabel;
		[SerializeField] private UILabel instantPriceLabel;
		[SerializeField] private UIButton upgradeButton;
		[SerializeField] private UIButton instantButton;
		[SerializeField] private UIButton closeButton;

		Action<UpgradeInstantDialogResult> onResult;

		public void Init(BuildingBehaviour building, Action<UpgradeInstantDialogResult> onResult)
		{
			base.Init();
			this.onResult = onResult;
			var model = building.Model;
			BuildingLevelDef next = building.Def.Levels[model.Level + 1];
			titleLabel.text = Locator.I18n.GetBuildingName(model.DefId) + " " + model.Level + " > " + (model.Level + 1);
			BuildingUpgradeWindowUtils.CreateBuildingUpgradeLabels(model, building.GetUpgradeWindowProperties(),
				row => InfoWindowUtils.AddUpgradeRow(rowsGrid.gameObject, row));
			rowsGrid.Reposition();
			priceLabel.text = InfoWindowUtils.ResourcesText(BuildingsHelper.GetUpgradeBuildingPrice(model));
			timeLabel.text = Utils.Misc.GetTimeText(BuildingsHelper.GetBuildTime(next) / 1000);
			int instantPrice = Locator.SharedManager.GetInstantFinishPrice(Locator.Player, "UpgradeBuildingCommand", new BuildingCommandArgs(model.Id, true));
			instantPriceLabel.text = InfoWindowUtils.ResourcesText(ResourcesHelper.ToHardPrice(instantPrice));
			events.Map(upgradeButton.onClick, () => Answer(UpgradeInstantDialogResult.UpgradeClicked));
			events.Map(instantButton.onClick, () => Answer(UpgradeInstantDialogResult.InstantClicked));
			events.Map(closeButton.onClick, Close);
		}

		void Answer(UpgradeInstantDialogResult result)
		{
			Close();
			onResult(result);
		}
	}
}
