using System;
using System.Collections.Generic;
using GameGUI.Dialogs.Upgrade;
using UnityEngine;

namespace GameGUI.Widgets
{
	/// <summary>
	/// One research of the laboratory: its name and level, what its next level brings, the price
	/// and time of that level, and Research and Instant buttons. An item that cannot be researched
	/// says why, and its buttons do nothing.
	/// </summary>
	public class WidgetLaboratoryItem : MonoBehaviour
	{
		[SerializeField] private UILabel titleLabel;
		[SerializeField] private UIGrid rowsGrid;
		[SerializeField] private UILabel priceLabel;
		[SerializeField] private UILabel timeLabel;
		[SerializeField] private UILabel statusLabel;
		[SerializeField] private UIButton researchButton;
		[SerializeField] private UIButton instantButton;

		public void Init(string name, int level)
		{
			titleLabel.text = name + " " + level;
		}

		/// <summary>
		/// A row of the next level, as the upgrade dialog shows it.
		/// </summary>
		public void AddRow(LabelData row)
		{
			InfoWindowUtils.AddUpgradeRow(rowsGrid.gameObject, row);
		}

		/// <summary>
		/// The next level's price and time; the buttons run research and instant only when the
		/// status is empty, else the status is shown instead.
		/// </summary>
		public void SetResearch(Dictionary<string, int> price, long timeMs, string status, Action research, Action instant)
		{
			rowsGrid.Reposition();
			priceLabel.text = InfoWindowUtils.ResourcesText(price);
			timeLabel.text = Utils.Misc.GetTimeText(timeMs / 1000);
			statusLabel.text = status;
			if (status != string.Empty)
				return;
			EventDelegate.Add(researchButton.onClick, () => research());
			EventDelegate.Add(instantButton.onClick, () => instant());
		}

		public void SetStatus(string status)
		{
			statusLabel.text = status;
		}
	}
}
