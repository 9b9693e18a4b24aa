using GameGUI.Dialogs.Upgrade;
using GameGUI.Widgets;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Dialogs.Shop
{
	/// <summary>
	/// The buildings the player can build now, tab by tab with their price; a tap on one closes the
	/// shop and places a preview of it on the island.
	/// </summary>
	public class DialogShop : GUIMediatorBase
	{
		[SerializeField] private UIGrid itemsGrid;
		[SerializeField] private UIButton closeButton;

		public override void Init()
		{
			base.Init();
			GameObject itemPrefab = Locator.GUI.Factory.GetWidgetPrefab("WidgetButtonBigTextResource");
			foreach (var tab in Locator.Defs.DialogsItems.BuildShopItems)
			{
				InfoWindowUtils.AddLabel(itemsGrid.gameObject, tab.Key, Locator.I18n.GetTabName(tab.Key) + " " + BuildingsHelper.GetBuildableAmount(Locator.Player, tab.Key));
				foreach (string defId in tab.Value)
				{
					if (!BuildingsHelper.CanBuild(Locator.Player, defId))
						continue;
					var item = Locator.GUI.Factory.CreateWidgetFromPrefab<WidgetButton>(itemPrefab, itemsGrid.gameObject, defId);
					item.Text = Locator.I18n.GetBuildingName(defId) + "  " + InfoWindowUtils.ResourcesText(BuildingsHelper.GetBuildingCost(Locator.Defs.Buildings[defId]));
					string id = defId;
					item.OnButtonClick += () => OnItemClicked(id);
				}
			}
			itemsGrid.Reposition();
			events.Map(closeButton.onClick, Close);
		}

		void OnItemClicked(string defId)
		{
			Close();
			Locator.ScenesSwitcher.GetScene<BuildSceneManager>().MapItems.CreateDummyBuilding(defId);
		}
	}
}
