using System;
using Behaviours;
using GameGUI.Dialogs.Upgrade;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Dialogs
{
	/// <summary>
	/// Asks before an obstacle is cleared: its name and the clearing cost, with Yes and a close
	/// button. Yes closes the dialog and then tells the caller.
	/// </summary>
	public class DialogRemoveObstacle : GUIMediatorBase
	{
		[SerializeField] private UILabel titleLabel;
		[SerializeField] private UILabel priceLabel;
		[SerializeField] private UIButton yesButton;
		[SerializeField] private UIButton closeButton;

		public void Init(BuildingBehaviour obstacle, Action onYes)
		{
			base.Init();
			titleLabel.text = Locator.I18n.GetBuildingName(obstacle.Model.DefId);
			priceLabel.text = Locator.I18n.GetLabel("LABELS_REMOVE_OBSTACLE_cost") + ": " + InfoWindowUtils.ResourcesText(BuildingsHelper.GetRemovalCost(obstacle.Model));
			events.Map(yesButton.onClick, () =>
			{
				Close();
				onYes();
			});
			events.Map(closeButton.onClick, Close);
		}
	}
}
