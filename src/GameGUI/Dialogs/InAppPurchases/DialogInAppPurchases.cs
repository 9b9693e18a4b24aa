using Common;
using GameGUI.Dialogs.Upgrade;
using GameGUI.Widgets;
using NetApi.Responses;
using Shared.Args;
using Shared.Commands;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Dialogs.InAppPurchases
{
	/// <summary>
	/// The gem packs of the store, one item each. A tap on one hands its purchase to the server;
	/// when the server's answer has been applied, the status says whether the gems were credited.
	/// </summary>
	public class DialogInAppPurchases : GUIMediatorBase
	{
		[SerializeField] private UIGrid itemsGrid;
		[SerializeField] private UILabel statusLabel;
		[SerializeField] private UIButton closeButton;

		int hardBefore;

		public override void Init()
		{
			base.Init();
			GameObject itemPrefab = Locator.GUI.Factory.GetWidgetPrefab("WidgetInAppPurchasesItem");
			foreach (var group in Locator.Defs.InAppPurchases.Values)
				foreach (var pack in group.Values)
				{
					var item = Locator.GUI.Factory.CreateWidgetFromPrefab<WidgetButton>(itemPrefab, itemsGrid.gameObject, pack.ProductId);
					item.Text = InfoWindowUtils.ResourcesText(ResourcesHelper.ToHardPrice(pack.Hard));
					string id = pack.ProductId;
					item.OnButtonClick += () => OnItemClicked(id);
				}
			itemsGrid.Reposition();
			Locator.Batches.OnBatchSuccess += OnBatchSuccess;
			events.Map(closeButton.onClick, Close);
		}

		public override void Uninit()
		{
			Locator.Batches.OnBatchSuccess -= OnBatchSuccess;
			base.Uninit();
		}

		void OnItemClicked(string productId)
		{
			hardBefore = ResourcesHelper.GetResource(Locator.Player, "Hard");
			var purchase = new InAppPurchaseRequestArgs { Platform = Locator.AppSettings.Platform, PurchaseId = productId };
			Locator.SharedManager.ExecuteCommand(Locator.Player, InAppPurchasesCommand.COMMAND_NAME, purchase);
		}

		/// <summary>
		/// The commands executor has applied the batch's service results before this runs.
		/// </summary>
		void OnBatchSuccess(BatchExecuteResponse response)
		{
			foreach (ServiceExecuteResultData result in response.Data)
				if (result.ServiceId == "InAppPurchaseService")
					statusLabel.text = Locator.I18n.GetLabel(ResourcesHelper.GetResource(Locator.Player, "Hard") > hardBefore ? "LABELS_INAPP_credited" : "LABELS_INAPP_not_paid");
		}
	}
}
