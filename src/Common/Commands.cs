/*
 * Turns player actions into shared commands run against the current player state through
 * Locator.SharedManager. Paid actions first build a price dictionary and pass it to
 * GetResourceSpendExecutor, then call an action-specific method on the returned BuyExecuter. The
 * command itself runs only from the success callback, and only when the purchase result is Ok.
 * Instant variants price the same args (with "instant" set) through GetInstantFinishPrice, convert
 * that number with ResourcesHelper.ToHardPrice, and later execute the command with those same
 * args. Free actions such as moving, ticking or tutorial steps execute their command directly.
 */
using System.Collections.Generic;
using System;
using Shared.Args;
using Shared.Definitions;
using Shared.Processes;
using Shared;
using System.Linq;
using Common;
using Shared.DataModels;
using Shared.Services;
using Shared.Commands;
using Shared.StateHelpers;

namespace Common
{
	public static class Commands
	{
		/// <summary>
		/// Ties a price to a callback. The executer is built for a plain buy with an empty extra
		/// string, and the handler calls successCallback only on an Ok result, so on any other
		/// result no command is run. The caller still has to start the purchase by calling one of
		/// the executer's methods.
		/// </summary>
		private static BuyExecuter GetResourceSpendExecutor(Dictionary<string, int> price, Action successCallback)
		{
			var executer = new BuyExecuter(price, BuyExecuter.ActionType.Buy, string.Empty);
			executer.OnResult += (sender, args) =>
			{
				if (args.Result == BuyExecuter.PurchaseResultType.Ok)
				{
					successCallback();
				}
			};
			return executer;
		}

		/// <summary>
		/// Extension form, so calls read as player.ExecuteCommand(...); the command's result is
		/// discarded here.
		/// </summary>
		private static void ExecuteCommand(this PlayerStateModel state, string commandName, BaseCommandArgs args)
		{
			Locator.SharedManager.ExecuteCommand(state, commandName, args);
		}

		private static int GetInstantFinishPrice(this PlayerStateModel state, string commandId, BaseCommandArgs args)
		{
			return Locator.SharedManager.GetInstantFinishPrice(state, commandId, args);
		}

		public static void RemoveObstacle(string buildingId)
		{
			BuildingModel building = Locator.Player.Island.Buildings[buildingId];
			var executer = GetResourceSpendExecutor(
				BuildingsHelper.GetRemovalCost(building),
				() =>
				{
					// Args are created inside the callback, so nothing is built for a purchase
					// that does not succeed.
					var args = new BuildingCommandArgs(buildingId);
					Locator.Player.ExecuteCommand("RemoveObstacleCommand", args);
				}
			);
			executer.RemoveObstacle(building);
		}

		public static void InstantUpgradeBuilding(string buildingId)
		{
			PlayerStateModel playerModel = Locator.Player;
			BuildingModel upgradingBuilding = Locator.Player.Island.Buildings[buildingId];
			var commandArgs = new BuildingCommandArgs(buildingId);
			// One args object with "instant" set is both priced and later executed, so the quoted
			// price and the command that runs get identical inputs.
			commandArgs.Set("instant", true);
			int instantUpgradePrice = playerModel.GetInstantFinishPrice("UpgradeBuildingCommand", commandArgs);
			Dictionary<string, int> price = ResourcesHelper.ToHardPrice(instantUpgradePrice);

			var executer = GetResourceSpendExecutor(
				price, 
				() => playerModel.ExecuteCommand("UpgradeBuildingCommand", commandArgs)
			);
			executer.StartBuildingUpgradeInstant(upgradingBuilding);
		}

		public static void InstantUpgradeTraps(string trapsDefId)
		{
			PlayerStateModel playerModel = Locator.Player;
			// Traps are upgraded by definition id through the global upgrade command, not by a
			// single building id.
			var commandArgs = new BuildingCommandArgs(trapsDefId, true);
			int instantUpgradePrice = playerModel.GetInstantFinishPrice("GlobalUpgradeBuildingCommand", commandArgs);
			Dictionary<string, int> price = ResourcesHelper.ToHardPrice(instantUpgradePrice);
			var executer = GetResourceSpendExecutor(price, () => 
				playerModel.ExecuteCommand("GlobalUpgradeBuildingCommand", commandArgs));
			executer.UpgradeWeaponOrUnitInstant(trapsDefId);
		}

		public static void UpgradeTraps(string trapsDefId)
		{
			// The helper's price is copied into a fresh dictionary before it is handed to the
			// executer.
			var price = new Dictionary<string, int>(BuildingsHelper.GetGlobalUpgradeBuildingPrice(Locator.Player, trapsDefId));
			var executer = GetResourceSpendExecutor(price, () =>
			{
				// Running work in the upgrade center is skipped first, inside the paid callback,
				// so the global upgrade starts on an idle center; the price above does not include
				// that skip.
				FinishUpgradeInUpgradeCenterIfNeeded();
				var commandArgs = new BuildingCommandArgs(trapsDefId);
				Locator.Player.ExecuteCommand("GlobalUpgradeBuildingCommand", commandArgs);
			});
			executer.UpgradeWeaponOrUnit(trapsDefId);
		}

		/// <summary>
		/// Any state id other than "Idle" counts as busy and is skipped with SkipStateCommand.
		/// Called only from the paid callbacks of UpgradeTraps, UpgradeUnit and UpgradeProjectile.
		/// </summary>
		private static void FinishUpgradeInUpgradeCenterIfNeeded()
		{
			PlayerStateModel state = Locator.Player;
			BuildingModel upgradeCenter = BuildingsHelper.GetUpgradeCenter(state);

			bool inProgress = upgradeCenter.State.Id != "Idle";
			if (inProgress)
			{
				state.ExecuteCommand("SkipStateCommand", new BuildingCommandArgs(upgradeCenter.Id));
			}
		}

		public static void UpgradeBuilding(string buildingId)
		{
			BuildingModel building = Locator.Player.Island.Buildings[buildingId];
			// The copy is the dictionary ResourcesHelper.Add receives below, not the one the
			// helper returned.
			var price = new Dictionary<string, int>(BuildingsHelper.GetUpgradeBuildingPrice(building));
			// When another building is being constructed or upgraded, the cost of finishing it now
			// is added to this upgrade's price, so the player buys both in one purchase.
			BuildingModel buildingUnderConstruction = GetBuildingUnderConstruction();
			if (buildingUnderConstruction != null)
			{
				ResourcesHelper.Add(price, GetBuildingInProgressCompletePrice());
			}
			var executer = GetResourceSpendExecutor(price, () =>
			{
				// The skip runs before UpgradeBuildingCommand so the running work is finished
				// before the new upgrade starts. The building was captured when the price was
				// computed and is not searched for again here.
				if (buildingUnderConstruction != null)
				{
					Locator.Player.ExecuteCommand("SkipStateCommand", new BuildingCommandArgs(buildingUnderConstruction.Id));
				}
				var commandArgs = new BuildingCommandArgs(buildingId);
				Locator.Player.ExecuteCommand("UpgradeBuildingCommand", commandArgs);
			});
			executer.StartBuildingUpgrade(building);
		}

		private static BuildingModel GetBuildingUnderConstruction()
		{
			// Prefers a building under construction and falls back to one being upgraded; null
			// when neither exists.
			var building = BuildingsHelper.GetBuildingUnderConstruction(Locator.Player);
			if (building == null)
			{
				building = BuildingsHelper.GetUpgradeInProgressBuilding(Locator.Player);
			}
			return building;
		}

		/// <summary>
		/// Returns null when no building is in progress. UpgradeBuilding and Build call this only
		/// after they have found such a building.
		/// </summary>
		private static Dictionary<string, int> GetBuildingInProgressCompletePrice()
		{
			// Searches again instead of taking the building from the caller, so it finds the same
			// building UpgradeBuilding and Build just found.
			BuildingModel building = GetBuildingUnderConstruction();

			if (building != null)
			{
				// The skip price comes from the process registered for the building's current
				// state id, evaluated at the server time.
				BaseProcess process = Locator.SharedManager.GetProcess(building.State.Id);
				return process.GetResourcesToSkip(Locator.Player, building, Locator.Timer.ServerTime);
			}

			return null;
		}

		public static void InstantUpgradeUnit(string unitDefId)
		{
			PlayerStateModel playerModel = Locator.Player;
			var ca = new BaseCommandArgs();
			// Units are addressed by "unitDefId"; the same args, including "instant", are priced
			// and executed.
			ca.Set("unitDefId", unitDefId);
			ca.Set("instant", true);
			int instantUpgradePrice = playerModel.GetInstantFinishPrice("UpgradeUnitCommand", ca);
			Dictionary<string, int> price = ResourcesHelper.ToHardPrice(instantUpgradePrice);

			var executer = GetResourceSpendExecutor(price, () =>
				playerModel.ExecuteCommand("UpgradeUnitCommand", ca)
			);
			executer.UpgradeWeaponOrUnitInstant(unitDefId);
		}

		public static void UpgradeUnit(string unitDefId)
		{
			PlayerStateModel player = Locator.Player;
			Dictionary<string, int> price = UnitsHelper.GetUnitUpgradePrice(player, unitDefId);
			var executer = GetResourceSpendExecutor(price, () =>
			{
				// As with traps, the upgrade center is freed inside the callback and that skip is
				// not part of the price.
				FinishUpgradeInUpgradeCenterIfNeeded();
				var commandArgs = new BaseCommandArgs();
				commandArgs.Set("unitDefId", unitDefId);
				player.ExecuteCommand("UpgradeUnitCommand", commandArgs);
			});
			executer.UpgradeWeaponOrUnit(unitDefId);
		}

		public static void InstantUpgradeProjectile(string weaponDefId)
		{
			PlayerStateModel player = Locator.Player;
			var ca = new BaseCommandArgs();
			// Projectiles use the "weaponDefId" key instead of "unitDefId".
			ca.Set("weaponDefId", weaponDefId);
			ca.Set("instant", true);
			Dictionary<string, int> price =
				ResourcesHelper.ToHardPrice(player.GetInstantFinishPrice("UpgradeProjectileCommand", ca));

			var executer = GetResourceSpendExecutor(price, () =>
				player.ExecuteCommand("UpgradeProjectileCommand", ca)
			);
			executer.UpgradeWeaponOrUnitInstant(weaponDefId);
		}

		public static void UpgradeProjectile(string weaponDefId)
		{
			PlayerStateModel player = Locator.Player;
			Dictionary<string, int> price = ProjectilesHelper.GetWeaponUpgradePrice(player, weaponDefId);
			var executer = GetResourceSpendExecutor(price, () =>
			{
				FinishUpgradeInUpgradeCenterIfNeeded();
				var commandArgs = new BaseCommandArgs();
				commandArgs.Set("weaponDefId", weaponDefId);
				player.ExecuteCommand("UpgradeProjectileCommand", commandArgs);
			});
			executer.UpgradeWeaponOrUnit(weaponDefId);
		}

		public static void SpeedUp(string buildingId)
		{
			PlayerStateModel player = Locator.Player;
			BuildingModel building = player.Island.Buildings[buildingId];
			// The skip is priced by the process that matches the building's current state at
			// server time; on success, SkipStateCommand finishes that state.
			BaseProcess process = Locator.SharedManager.GetProcess(building.State.Id);
			Dictionary<string, int> price = process.GetResourcesToSkip(player, building, Locator.Timer.ServerTime);

			var executer = GetResourceSpendExecutor(price, () =>
				player.ExecuteCommand("SkipStateCommand", new BuildingCommandArgs(buildingId))
			);
			executer.SpeedUp(building);
		}

		public static void SpeedUpAllTroops(List<BuildingModel> dropships)
		{
			Dictionary<string, int> price = new Dictionary<string, int>();

			foreach (BuildingModel dropshipInitial in dropships)
			{
				// Dropships with an empty UnitsType are neither priced here nor skipped in the
				// callback, so empty boats cost nothing.
				if (dropshipInitial.UnitsType == string.Empty)
				{
					continue;
				}
				// Pricing reads each boat again from the player's island by id, so the state used
				// is the current one, while the callback works from the passed list's ids.
				BuildingModel dropship = Locator.Player.Island.Buildings[dropshipInitial.Id];
				BaseProcess process = Locator.SharedManager.GetProcess(dropship.State.Id);
				Dictionary<string, int> dropshipSkipPrice = process.GetResourcesToSkip(Locator.Player, dropship, Locator.Timer.ServerTime);
				// All per-boat skip prices are accumulated into one dictionary, so the speed-up is
				// a single purchase.
				ResourcesHelper.Add(price, dropshipSkipPrice);
			}

			var executer = GetResourceSpendExecutor(price, () =>
			{
				foreach (BuildingModel dropship in dropships)
				{
					if (dropship.UnitsType == string.Empty)
					{
						continue;
					}
					Locator.Player.ExecuteCommand("SkipStateCommand", new BuildingCommandArgs(dropship.Id));
				}
			});
			executer.SpeedUpAllTroops();
		}

		public static void CollectResourceBases(string resource)
		{
			// Free action: runs directly, with the resource type under "resourceType".
			var ca = new BaseCommandArgs();
			ca.Set("resourceType", resource);
			Locator.Player.ExecuteCommand("CollectResourcesFromBasesCommand", ca);
		}

		/// <summary>
		/// As in UpgradeBuilding, the price includes finishing a running construction, which is
		/// skipped inside the callback before BuildCommand runs.
		/// </summary>
		public static void Build(string defId, int x, int y)
		{
			BuildingDef buildingDef = Locator.Defs.Buildings[defId];
			// The definition's cost is copied so the in-progress finishing price can be added
			// without touching the helper's dictionary.
			var price = new Dictionary<string, int>(BuildingsHelper.GetBuildingCost(buildingDef));
			BuildingModel buildingUnderConstruction = GetBuildingUnderConstruction();
			if (buildingUnderConstruction != null)
			{
				ResourcesHelper.Add(price, GetBuildingInProgressCompletePrice());
			}
			var executer = GetResourceSpendExecutor(price, () =>
			{
				if (buildingUnderConstruction != null)
				{
					Locator.Player.ExecuteCommand("SkipStateCommand", new BuildingCommandArgs(buildingUnderConstruction.Id));
				}
				var commandArgs = new BaseCommandArgs();
				commandArgs.Set("buildingDefId", defId);
				commandArgs.Set("posX", x);
				commandArgs.Set("posY", y);
				Locator.Player.ExecuteCommand("BuildCommand", commandArgs);

				// After the build, if the definition is chain-built and another one can still be
				// built, a dummy building for the same definition is put on the build scene's map
				// items.
				if (buildingDef.ChainBuild && BuildingsHelper.CanBuild(Locator.Player, defId))
				{
					Locator.ScenesSwitcher.GetScene<BuildSceneManager>().MapItems.CreateDummyBuilding(defId);
				}
			});
			executer.StartBuildingConstruction(buildingDef);
		}

		public static void Reinforce(string buildingId, string unitType)
		{
			BuildingModel dropship = Locator.Player.Island.Buildings[buildingId];
			// The unit type string is converted with ToUnitDef for pricing and for the executer,
			// while the command receives the raw string under "unitDefId".
			Dictionary<string, int> price = UnitsHelper.GetReinforcePrice(Locator.Player, dropship, unitType.ToUnitDef());
			var executer = GetResourceSpendExecutor(price, () =>
			{
				var commandArgs = new BaseCommandArgs();
				commandArgs.Set("unitDefId", unitType);
				commandArgs.Set("buildingID", buildingId);
				Locator.Player.ExecuteCommand("HireReinforceCommand", commandArgs);
			});
			executer.HireUnits(unitType.ToUnitDef());
		}

		public static void Cancel(string buildingId)
		{
			// Free action: cancels the building's running process without a purchase step.
			Locator.Player.ExecuteCommand("CancelProcessCommand", new BuildingCommandArgs(buildingId));
		}

		public static void SkipToTutorialStep(string stepId)
		{
			var cargs = new BaseCommandArgs();
			// Writes baseArgs directly instead of Set and calls SharedManager directly; the result
			// is the same call path as the extension method.
			cargs.baseArgs["stepId"] = stepId;
			Locator.SharedManager.ExecuteCommand(Locator.Player, "TutorialCompleteStepCommand", cargs);
		}

		public static void CompleteTutorial()
		{
			var cargs = new BaseCommandArgs();
			// Completing the tutorial is the same command with the step id "Complete".
			cargs.baseArgs["stepId"] = "Complete";
			Locator.SharedManager.ExecuteCommand(Locator.Player, "TutorialCompleteStepCommand", cargs);
		}

		public static void Tick(string buildingId)
		{
			var cargs = new BaseCommandArgs();
			cargs.Set("buildingID", buildingId);
			Locator.Player.ExecuteCommand("TickCommand", cargs);
		}
        
        /// <summary>
        /// Moves a building on the player's own island; MoveBuildingOnIsland adds an island id and
        /// uses a different command.
        /// </summary>
        public static void MoveBuilding(string buildingId, int x, int y)
        {
			var cargs = new BaseCommandArgs();
			cargs.Set("buildingID", buildingId);
            cargs.Set("posX", x);
            cargs.Set("posY", y);
            Locator.Player.ExecuteCommand("MoveCommand", cargs);
        }

		public static void MoveBuildingOnIsland(string islandId, string buildingId, int x, int y)
		{
			var cargs = new BaseCommandArgs();
			cargs.Set("islandId", islandId);
			cargs.Set("buildingID", buildingId);
			cargs.Set("posX", x);
			cargs.Set("posY", y);
			Locator.Player.ExecuteCommand("ResourceBaseMoveBuildingCommand", cargs);
		}

		public static void RemoveObstacleOnIsland(string islandId, string buildingId)
		{
			var cargs = new BaseCommandArgs();
			cargs.Set("islandId", islandId);
			cargs.Set("buildingID", buildingId);
			Locator.Player.ExecuteCommand("ResourceBaseRemoveObstacleCommand", cargs);
		}

		public static void ReinforceAllDropships(PlayerStateModel state)
		{
			// Only idle dropships that have a unit type and hold fewer units than the boat's
			// maximum for that unit are reinforced.
			List<BuildingModel> allBoats = 
				BuildingsHelper.GetDropships(state, "Idle");
			List<BuildingModel> notEmptyBoats = 
				allBoats.FindAll(x => x.UnitsType != string.Empty);
			List<BuildingModel> dropshipsThatNeedToBeReinforced = notEmptyBoats.FindAll(
				(dropship) =>
				{
					UnitDef unit = dropship.UnitsType.ToUnitDef();
					return dropship.UnitsNum < UnitsHelper.GetMaxUnitsInBoat(dropship, unit);
				}
			);
			// Only the "Soft" entry of each reinforce price is summed. For example, boats priced
			// at 100 and 150 Soft give {"Soft": 250}. With no boats to fill, the price is {"Soft":
			// 0} and the executer receives an empty list.
			var price = 0;
			foreach (var dropship in dropshipsThatNeedToBeReinforced)
			{
				UnitDef unit = dropship.UnitsType.ToUnitDef();
				price += UnitsHelper.GetReinforcePrice(Locator.Player, dropship, unit)["Soft"];
			}
			Dictionary<string, int> priceDictionary = new Dictionary<string, int>();
			priceDictionary["Soft"] = price;
			var executer = GetResourceSpendExecutor(
				priceDictionary,
				() =>
				{
					foreach (var dropship in dropshipsThatNeedToBeReinforced)
					{
						var commandArgs = new BaseCommandArgs();
						commandArgs.Set("unitDefId", dropship.UnitsType);
						commandArgs.Set("buildingID", dropship.Id);
						Locator.Player.ExecuteCommand("HireReinforceCommand", commandArgs);
					}
				});
			// One unit def per boat, so a unit type carried by two boats appears twice.
			var unit_types = dropshipsThatNeedToBeReinforced.Select(
				x => x.UnitsType.ToUnitDef()
			).ToList();
			executer.MassiveHireUnits(unit_types);
		}

		public static void ClaimHistoryItemReward(string itemId)
		{
			var cargs = new BaseCommandArgs();
			// The history item is passed under the "id" key.
			cargs.baseArgs["id"] = itemId;
			Locator.SharedManager.ExecuteCommand(Locator.Player, "ClaimHistoryItemRewardCommand", cargs);
		}
	} // Commands
}
