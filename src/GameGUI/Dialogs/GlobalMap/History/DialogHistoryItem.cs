using GameGUI.Dialogs.Upgrade;
using GameGUI.Widgets.History;
using Shared.DataModels;
using UnityEngine;

namespace GameGUI.Dialogs.GlobalMap.History
{
	/// <summary>
	/// One event of the map's history in full: what happened, the attacker's troops landed and
	/// destroyed, and the resources they took.
	/// </summary>
	public class DialogHistoryItem : GUIMediatorBase
	{
		[SerializeField] private UILabel titleLabel;
		[SerializeField] private UIGrid rowsGrid;
		[SerializeField] private UIButton closeButton;

		public void Init(GlobalMapHistoryModel item)
		{
			base.Init();
			titleLabel.text = WidgetHistoryItem.Text(item);
			if (item.Assault != null)
			{
				foreach (AssaultUnitModel unit in item.Assault.Units.Values)
					InfoWindowUtils.AddLabel(rowsGrid.gameObject, unit.DefId, Locator.I18n.GetLabel("LABELS_HISTORY_units")
						.Replace("{name}", Locator.I18n.GetUnitName(unit.DefId))
						.Replace("{landed}", unit.Landed.ToString())
						.Replace("{destroyed}", unit.Destroyed.ToString()));
				if (item.Assault.RaidedResources.Count > 0)
					InfoWindowUtils.AddLabel(rowsGrid.gameObject, "Raided", Locator.I18n.GetLabel("LABELS_HISTORY_raided")
						.Replace("{resources}", InfoWindowUtils.ResourcesText(item.Assault.RaidedResources)));
			}
			rowsGrid.Reposition();
			events.Map(closeButton.onClick, Close);
		}
	}

	/// <summary>
	/// A scout or trade event of the day.
	/// </summary>
	public class DialogDailyRecap : DialogHistoryItem { }

	/// <summary>
	/// An attack the home island beat off.
	/// </summary>
	public class DialogHistoryBaseDefended : DialogHistoryItem { }

	/// <summary>
	/// An attack that raided the home island.
	/// </summary>
	public class DialogHistoryBaseRaided : DialogHistoryItem { }

	/// <summary>
	/// An island the player lost.
	/// </summary>
	public class DialogHistoryIslandLost : DialogHistoryItem { }
}
