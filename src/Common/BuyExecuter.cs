using System;
using System.Collections.Generic;
using GameGUI.Dialogs;
using Shared.DataModels;
using Shared.Definitions;
using Shared.StateHelpers;

namespace Common
{
	/// <summary>
	/// Confirms a priced action before its commands run: NotEnoughResources when the player cannot
	/// pay the price, with the HUD's note; a hard price asked for by an instant finish or a speed-up
	/// is shown in DialogSpendRealCurrency first, Ok on Yes and Declined on No; any other price is
	/// Ok at once. It spends nothing; the commands spend.
	/// </summary>
	public class BuyExecuter
	{
		public enum ActionType
		{
			Buy
		}

		public enum PurchaseResultType
		{
			Ok,
			NotEnoughResources,
			Declined
		}

		public class PurchaseResultArgs : EventArgs
		{
			public PurchaseResultType Result;
		}

		public event EventHandler<PurchaseResultArgs> OnResult;

		readonly Dictionary<string, int> price;

		public BuyExecuter(Dictionary<string, int> price, ActionType type, string item)
		{
			this.price = price;
		}

		public void RemoveObstacle(BuildingModel building) { Confirm(false); }
		public void StartBuildingUpgrade(BuildingModel building) { Confirm(false); }
		public void StartBuildingUpgradeInstant(BuildingModel building) { Confirm(true); }
		public void UpgradeWeaponOrUnit(string defId) { Confirm(false); }
		public void UpgradeWeaponOrUnitInstant(string defId) { Confirm(true); }
		public void SpeedUp(BuildingModel building) { Confirm(true); }
		public void SpeedUpAllTroops() { Confirm(true); }
		public void StartBuildingConstruction(BuildingDef def) { Confirm(false); }
		public void HireUnits(UnitDef unit) { Confirm(false); }
		public void MassiveHireUnits(List<UnitDef> units) { Confirm(false); }

		void Confirm(bool askHard)
		{
			int hard;
			price.TryGetValue("Hard", out hard);
			if (!ResourcesHelper.HaveResources(Locator.Player, price))
			{
				Locator.GUI.HUD.Current.ShowNoteQueue(Locator.I18n.GetLabel("LABELS_NOTE_not_enough_resources"), 3f);
				Report(PurchaseResultType.NotEnoughResources);
			}
			else if (askHard && hard > 0)
				Locator.GUI.Dialogs.ShowDialogSync<DialogSpendRealCurrency>().Init(hard, result =>
					Report(result == YesNoDialogResult.YesClicked ? PurchaseResultType.Ok : PurchaseResultType.Declined));
			else
				Report(PurchaseResultType.Ok);
		}

		void Report(PurchaseResultType result)
		{
			if (OnResult != null)
				OnResult(this, new PurchaseResultArgs { Result = result });
		}
	}
}
