/*
 * Lists the player's global map history newest first, one widget per entry named by its history
 * key. A tap on a widget deselects the one tapped before it and opens a detail dialog chosen by
 * the entry's EventType.
 */
using System.Collections.Generic;
using GameGUI.Dialogs.GlobalMap.History;
using GameGUI.Widgets.History;
using Shared.DataModels;
using UnityEngine;

namespace GameGUI.Dialogs
{
	/// <summary>
	/// The map's history, newest first, one item each; a tap on an item opens the dialog of its
	/// kind.
	/// </summary>
	public class DialogHistory : GUIMediatorBase
	{
		[SerializeField] private UIGrid itemsGrid;
		[SerializeField] private UIButton closeButton;

		IHistoryItem selected;

		public override void Init()
		{
			base.Init();
			GameObject itemPrefab = Locator.GUI.Factory.GetWidgetPrefab("WidgetHistoryItem");
			// Copies the pairs into a list so they can be sorted without reordering the player's
			// map data.
			var history = new List<KeyValuePair<string, GlobalMapHistoryModel>>(Locator.Player.GlobalMap.History);
			// Comparing b to a sorts by descending Time: times 100, 300 and 200 come out as 300,
			// 200, 100.
			history.Sort((a, b) => b.Value.Time.CompareTo(a.Value.Time));
			foreach (var item in history)
			{
				var widget = Locator.GUI.Factory.CreateWidgetFromPrefab<WidgetHistoryItem>(itemPrefab, itemsGrid.gameObject, item.Key);
				widget.Init(item.Key, item.Value);
				widget.ItemSelected += OnItemSelected;
			}
			itemsGrid.Reposition();
			events.Map(closeButton.onClick, Close);
		}

		void OnItemSelected(IHistoryItem item)
		{
			// A second tap on the widget already selected skips Deselect, so it stays selected
			// while its dialog opens again.
			if (selected != null && selected != item)
				selected.Deselect();
			selected = item;
			// The cast holds as long as every widget raising ItemSelected is a WidgetHistoryItem,
			// as Init creates them.
			GlobalMapHistoryModel model = ((WidgetHistoryItem)item).Model;
			switch (model.EventType)
			{
				case "attacked":
					Show<DialogHistoryBaseRaided>(model);
					break;
				case "defeated":
					Show<DialogHistoryBaseDefended>(model);
					break;
				case "islandLost":
					Show<DialogHistoryIslandLost>(model);
					break;
				// Any other event type, including one not listed, falls back to the daily recap
				// dialog.
				default:
					Show<DialogDailyRecap>(model);
					break;
			}
		}

		static void Show<T>(GlobalMapHistoryModel model) where T : DialogHistoryItem
		{
			// Passes the current HUD rather than this dialog to ShowDialogSync, then gives the
			// entry's model to the new dialog's Init.
			Locator.GUI.Dialogs.ShowDialogSync<T>(Locator.GUI.HUD.Current).Init(model);
		}
	}
}
