using System;
using System.Collections.Generic;
using Shared.DataModels;
using Shared.Definitions;
using Shared.StateHelpers;

namespace Common
{
	/// <summary>
	/// Confirms a priced action before its commands run: Ok when the player can pay the price,
	/// NotEnoughResources otherwise. It spends nothing; the commands spend.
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
			NotEnoughResources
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

		public void RemoveObstacle(BuildingModel building) { Confirm(); }
		public void StartBuildingUpgrade(BuildingModel building) { Confirm(); }
		public void StartBuildingUpgradeInstant(BuildingModel building) { Confirm(); }
		public void UpgradeWeaponOrUnit(string defId) { Confirm(); }
		public void UpgradeWeaponOrUnitInstant(string defId) { Confirm(); }
		public void SpeedUp(BuildingModel building) { Confirm(); }
		public void SpeedUpAllTroops() { Confirm(); }
		public void StartBuildingConstruction(BuildingDef def) { Confirm(); }
		public void HireUnits(UnitDef unit) { Confirm(); }
		public void MassiveHireUnits(List<UnitDef> units) { Confirm(); }

		void Confirm()
		{
			var result = ResourcesHelper.HaveResources(Locator.Player, price) ? PurchaseResultType.Ok : PurchaseResultType.NotEnoughResources;
			if (OnResult != null)
				OnResult(this, new PurchaseResultArgs { Result = result });
		}
	}
}
