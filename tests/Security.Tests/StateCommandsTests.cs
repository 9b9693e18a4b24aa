/*
 * These tests run shared commands by id through Run and leave the dialogs out, then read the
 * player state from Locator.Player. Some also give server service results to
 * Locator.SharedManager.UseServiceResult. Their payloads are built by the Result helper, which
 * wraps command args as JSON the way a server response carries them. The constructor resets the
 * game before every test, so each test starts from the same player, resources and global map.
 * Several tests set player data by hand first, such as an island owner, a battle target or a
 * chest, to reach the case they check.
 */
using System;
using System.Collections.Generic;
using ClientLogic;
using Common;
using JsonUtilsNameSpace;
using Shared.Args;
using Shared.Constants;
using Shared.DataModels;
using Shared.StateHelpers;
using Xunit;
using static Security.Tests.Game;

namespace Security.Tests
{
    public class StateCommandsTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this Reset runs once per test and no state
        /// carries over.
        /// </summary>
        public StateCommandsTests()
        {
            Reset();
        }

        /// <summary>
        /// The laboratory is read again on every access, so its State always reflects the last
        /// command.
        /// </summary>
        static BuildingModel Lab
        {
            get { return Locator.Player.Island.Buildings["Laboratory"]; }
        }

        /// <summary>
        /// The args are serialized here into ResultData, next to a fixed id and command id. A
        /// service id that is unknown or null reaches UseServiceResult unchanged.
        /// </summary>
        static ServiceExecuteResultData Result(string serviceId, BaseCommandArgs args)
        {
            return new ServiceExecuteResultData { Id = 1, CommandId = 2, ServiceId = serviceId, ResultData = JsonUtils.GetJsonString(args) };
        }

        [Fact]
        public void ResearchRunsInTheLaboratoryAndRaisesTheLevelWhenDone()
        {
            var before = Resources();
            // The expected charge comes from the same price helper the command uses, so the check
            // still holds if the definitions change.
            Assert.Equal(ExecutionResult.Ok, Run("UpgradeUnitCommand", Args("unitDefId", "Rifleman")).GetResult());
            Assert.Equal("UpgradeUnit", Lab.State.Id);
            Assert.Equal(before["Soft"] - UnitsHelper.GetUnitUpgradePrice(Locator.Player, "Rifleman")["Soft"], Res("Soft"));
            // A second research is refused while the lab is busy with a unit.
            Assert.NotEqual(ExecutionResult.Ok, Run("UpgradeProjectileCommand", Args("weaponDefId", "Artillery")).GetResult());
            // The process span is stored in milliseconds and Wait takes seconds; for example, a
            // span of 60000 becomes 60f.
            Wait((Lab.State.EndTime - Lab.State.StartTime) / 1000f);
            // The tick lets the lab finish its process before the level is read.
            Run("TickCommand", Args("buildingID", "Laboratory"));
            Assert.Equal(2, UnitsHelper.GetUpgradeableUnitLevel(Locator.Player, "Rifleman"));
            Assert.Equal("Idle", Lab.State.Id);

            Assert.Equal(ExecutionResult.Ok, Run("UpgradeProjectileCommand", Args("weaponDefId", "Artillery")).GetResult());
            Assert.Equal("UpgradeWeapon", Lab.State.Id);
            // Skipping the state ends the weapon research at once and applies the new level.
            Assert.Equal(ExecutionResult.Ok, Run("SkipStateCommand", new BuildingCommandArgs("Laboratory")).GetResult());
            Assert.Equal(2, ProjectilesHelper.GetUpgradeableProjectileLevel(Locator.Player, "Artillery"));

            var traps = new BuildingCommandArgs("MineTrap", true);
            // The instant price is read before the command runs, because running it changes the
            // trap level the price depends on.
            int hard = Res("Hard") - Locator.SharedManager.GetInstantFinishPrice(Locator.Player, "GlobalUpgradeBuildingCommand", traps);
            // With these args the trap research finishes in one step: the lab never leaves Idle
            // and Hard drops by exactly that price.
            Assert.Equal(ExecutionResult.Ok, Run("GlobalUpgradeBuildingCommand", traps).GetResult());
            Assert.Equal(2, BuildingsHelper.GetBuildingGlobalLevel(Locator.Player, "MineTrap"));
            Assert.Equal("Idle", Lab.State.Id);
            Assert.Equal(hard, Res("Hard"));
        }

        [Fact]
        public void TradeshipRacesForTheContractsTimeAndIsPaid()
        {
            // A tradeship is placed by hand, since the default island has none.
            Locator.Player.Island.Buildings["Ship"] = new BuildingModel { Id = "Ship", DefId = "Tradeship", Level = 1, Position = new IntPointModel { X = 2 }, State = new ProcessStateModel { Id = "Idle" } };
            var contract = Locator.Player.GlobalMap.TradeIslands["1005"].Contracts["1"];
            Assert.Equal(ExecutionResult.Ok, Run("StartTradeRaceCommand", Args("buildingID", "Ship", "islandId", "1005", "contractId", "1")).GetResult());
            Assert.Equal("Race", Locator.Player.Island.Buildings["Ship"].State.Id);
            // Finishing before the contract's time has passed is refused.
            Assert.NotEqual(ExecutionResult.Ok, Run("FinishTradeRaceCommand", Args("buildingID", "Ship")).GetResult());

            int soft = Res("Soft");
            // The contract time is in milliseconds, so it is divided by 1000 to get the seconds
            // that Wait takes.
            Wait(contract.TimeMS / 1000f);
            Assert.Equal(ExecutionResult.Ok, Run("FinishTradeRaceCommand", Args("buildingID", "Ship")).GetResult());
            Assert.Equal(soft + contract.Reward["Soft"], Res("Soft"));
            Assert.Equal("Idle", Locator.Player.Island.Buildings["Ship"].State.Id);
        }

        [Fact]
        public void NameTutorialAndCheatsChangeTheState()
        {
            // Markup characters, quotes and surrounding whitespace are dropped from the name, so
            // the stored name is BadName.
            Assert.Equal(ExecutionResult.Ok, Run("ChangePlayerNameCommand", Args("NewName", " <Bad\"Name/>\n")).GetResult());
            Assert.Equal("BadName", Locator.Player.Name);
            // A name made only of such characters is refused, and the earlier name stays.
            Assert.NotEqual(ExecutionResult.Ok, Run("ChangePlayerNameCommand", Args("NewName", "'<>/'")).GetResult());
            Assert.Equal("BadName", Locator.Player.Name);

            // Tutorial steps are recorded in the order they are completed.
            Run("TutorialCompleteStepCommand", Args("stepId", "Build"));
            Run("TutorialCompleteStepCommand", Args("stepId", "Complete"));
            Assert.Equal(new[] { "Build", "Complete" }, Locator.Player.TutorialSteps);

            int wood = Res("Wood");
            // The resource cheat adds 5 Wood and the console give adds 10, so Wood rises by 15 in
            // total.
            Run("CHEAT_ADD_PLAYER_RESOURCES", Args("Soft", 0, "Hard", 0, "Wood", 5, "Stone", 0, "Steel", 0, "Experience", 0));
            Run("CONSOLE_CHEATS_COMMANDS", Args("Action", "give", "Type", "wood", "Amount", 10));
            Assert.Equal(wood + 15, Res("Wood"));
            Run("CONSOLE_CHEATS_COMMANDS", Args("Action", "upgrade", "Type", "building", "Target", "Vault", "Level", 3));
            Assert.Equal(3, Locator.Player.Island.Buildings["Vault"].Level);
            int history = Locator.Player.GlobalMap.History.Count;
            // Generating history adds exactly Amount entries to the global map history.
            Run("CONSOLE_CHEATS_COMMANDS", Args("Action", "generate", "Type", "history", "Amount", 3));
            Assert.Equal(history + 3, Locator.Player.GlobalMap.History.Count);
        }

        [Fact]
        public void BattleIsPaidAndAVictoryTakesTheIslandWithItsRewards()
        {
            // The attack cost is read before the battle, and StartBattleCommand needs no args.
            var cost = BattlesHelper.GetAttackCost(Locator.Player);
            int soft = Res("Soft");
            Assert.Equal(ExecutionResult.Ok, Run("StartBattleCommand", null).GetResult());
            Assert.Equal(soft - cost["Soft"], Res("Soft"));
            Assert.Equal(1, Locator.Player.Stats.GlobalBattleCount);

            var island = Locator.Player.GlobalMap.IslandsData["1002"];
            int hard = Res("Hard");
            int reward = island.Rewards.Resources["Hard"];
            // A victory over the NPC island 1002 makes it the player's, clears its rewards and
            // credits its Hard reward.
            var result = new BattleResultArgs { TargetId = "1002", OpponentType = "npc", IsVictory = true };
            Assert.Equal(ExecutionResult.Ok, Run("EndBattleCommand", result).GetResult());
            Assert.Equal("player", island.OwnerType);
            Assert.Null(island.Rewards);
            Assert.Equal(hard + reward, Res("Hard"));

            // With no Soft left, CanExecuteCommand reports NoResources without running the
            // command.
            Locator.Player.Resources["Soft"] = 0;
            Assert.Equal(ExecutionResult.NoResources, Locator.SharedManager.CanExecuteCommand(Locator.Player, "StartBattleCommand", null).GetResult());
        }

        [Fact]
        public void ServiceResultsFromTheServerAreApplied()
        {
            Assert.Equal(ExecutionResult.Ok, Run("ChangeIslandOpponentCommand", Args("IslandId", "1003")).GetResult());
            var islands = new IslandsResponseArgs();
            islands.LoadedIslands["1003"] = new GlobalMapIslandDataModel { Id = "1003", OwnerId = "42", OwnerName = "Rival", OwnerType = "pvp" };
            // The opponents result rewrites the owner data of island 1003, and true means it was
            // applied.
            Assert.True(Locator.SharedManager.UseServiceResult(Locator.Player, Result("GetOpponentsService", islands)));
            Assert.Equal("Rival", Locator.Player.GlobalMap.IslandsData["1003"].OwnerName);

            Run("GetOpponentInfoCommand", Args("IslandId", "1003", "OpponentId", "42"));
            var target = new TargetInfoArgs { OpponentId = "42", GlobalMapIslandDefId = "1003", TargetInfo = new BaseStateModel { Name = "Rival" } };
            Assert.True(Locator.SharedManager.UseServiceResult(Locator.Player, Result("GetOpponentInfoService", target)));
            Assert.Equal("Rival", Locator.Player.BattleTarget.TargetInfo.Name);

            // An unknown service id is declined with false, while a null service id throws.
            Assert.False(Locator.SharedManager.UseServiceResult(Locator.Player, Result("NoSuchService", islands)));
            Assert.Throws<Exception>(() => Locator.SharedManager.UseServiceResult(Locator.Player, Result(null, islands)));

            // A StringBuilder is not game data, so the serializer refuses these args both when
            // they are wrapped as a service result and in a direct round trip.
            var notGame = new BaseCommandArgs();
            notGame.Set("text", new System.Text.StringBuilder("x"));
            Assert.Throws<Newtonsoft.Json.JsonSerializationException>(() => Result("GetOpponentsService", notGame).GetResult());
            Assert.Throws<Newtonsoft.Json.JsonSerializationException>(() => JsonUtils.GetObjectFromJson(JsonUtils.GetJsonString(notGame), typeof(BaseCommandArgs)));
        }

        [Fact]
        public void APurchaseIsCreditedOnlyWhenTheServerSaysItWasPaid()
        {
            var purchase = new InAppPurchaseRequestArgs { PurchaseId = "hard_small" };
            // Requesting the purchase succeeds but credits nothing by itself.
            Assert.Equal(ExecutionResult.Ok, Run("InAppPurchasesCommand", purchase).GetResult());
            int hard = Res("Hard");
            // A result without Paid is declined and Hard does not change.
            Assert.False(Locator.SharedManager.UseServiceResult(Locator.Player, Result("InAppPurchaseService", purchase)));
            Assert.Equal(hard, Res("Hard"));

            purchase.Set("Paid", true);
            Assert.True(Locator.SharedManager.UseServiceResult(Locator.Player, Result("InAppPurchaseService", purchase)));
            // Once the result says Paid, the Hard amount for the hard_small definition is
            // credited.
            Assert.Equal(hard + Locator.Defs.InAppPurchases["Hard"]["hard_small"].Hard, Res("Hard"));
        }

        [Fact]
        public void ChestsAndHistoryRewardsPayOnce()
        {
            int hard = Res("Hard");
            int chest = Locator.Player.GlobalMap.Chests["1004"];
            // The chest pays its stored Hard value once, and a second claim is refused.
            Assert.Equal(ExecutionResult.Ok, Run("ConsumeChestCommand", Args("ChestId", "1004")).GetResult());
            Assert.Equal(hard + chest, Res("Hard"));
            Assert.NotEqual(ExecutionResult.Ok, Run("ConsumeChestCommand", Args("ChestId", "1004")).GetResult());
            // A chest added by hand for island 1003 is refused, and its entry stays in the map.
            Locator.Player.GlobalMap.Chests["1003"] = 10;
            Assert.NotEqual(ExecutionResult.Ok, Run("ConsumeChestCommand", Args("ChestId", "1003")).GetResult());
            Assert.True(Locator.Player.GlobalMap.Chests.ContainsKey("1003"));

            // The fake history cheat adds an item with id a, which this test then claims twice.
            Run("CONSOLE_CHEATS_COMMANDS", Args("Action", "add_fake_global_map_history"));
            hard = Res("Hard");
            Assert.Equal(ExecutionResult.Ok, Run("ClaimHistoryItemRewardCommand", Args("id", "a")).GetResult());
            Assert.True(Res("Hard") > hard);
            hard = Res("Hard");
            // The second claim is refused and pays nothing.
            Assert.NotEqual(ExecutionResult.Ok, Run("ClaimHistoryItemRewardCommand", Args("id", "a")).GetResult());
            Assert.Equal(hard, Res("Hard"));
        }

        [Fact]
        public void ResourceBasesAreChangedAndCollectedOnlyWhenHeld()
        {
            // The target island's buildings live in a dictionary the test keeps, so later moves
            // and removals can be read straight from it.
            var buildings = new Dictionary<string, BuildingModel>();
            buildings["Rock"] = new BuildingModel { Id = "Rock", DefId = "Rock", Level = 1, Position = new IntPointModel { X = 1, Y = 1 } };
            buildings["Mine"] = new BuildingModel { Id = "Mine", DefId = "Quarry", Level = 1, Position = new IntPointModel { X = 5, Y = 5 } };
            var targetState = new BaseStateModel();
            targetState.Island.Buildings = buildings;
            Locator.Player.BattleTarget = new TargetInfoArgs { GlobalMapIslandDefId = "1009", TargetInfo = targetState };
            // Editing the base is refused while island 1009 is not owned by the player.
            Assert.NotEqual(ExecutionResult.Ok, Run("ResourceBaseMoveBuildingCommand", Args("islandId", "1009", "buildingID", "Mine", "posX", 7, "posY", 7)).GetResult());

            var island = Locator.Player.GlobalMap.IslandsData["1009"];
            island.OwnerType = "player";
            Assert.Equal(ExecutionResult.Ok, Run("ResourceBaseMoveBuildingCommand", Args("islandId", "1009", "buildingID", "Mine", "posX", 7, "posY", 7)).GetResult());
            Assert.Equal(7, buildings["Mine"].Position.X);
            Assert.Equal(ExecutionResult.Ok, Run("ResourceBaseRemoveObstacleCommand", Args("islandId", "1009", "buildingID", "Rock")).GetResult());
            Assert.False(buildings.ContainsKey("Rock"));

            // One hour passes, so the Stone gathered equals one hour's ResourcePerHour from the
            // income definition at index 1.
            Wait(3600);
            int stone = Res("Stone");
            int expected = CargoShipsHelper.GetResourcesBasesAccumulatedResource(Locator.Player, "Stone", Locator.Timer.ServerTime);
            Assert.Equal(Locator.Defs.IslandsGoldIncome[1].ResourcePerHour, expected);
            // Collecting adds exactly that amount and resets the amount gathered to zero.
            Assert.Equal(ExecutionResult.Ok, Run("CollectResourcesFromBasesCommand", Args("resourceType", "Stone")).GetResult());
            Assert.Equal(stone + expected, Res("Stone"));
            Assert.Equal(0, CargoShipsHelper.GetResourcesBasesAccumulatedResource(Locator.Player, "Stone", Locator.Timer.ServerTime));
        }

        [Fact]
        public void MapCommandsAskTheServerAndUnknownIdsAreRefused()
        {
            // Zone 1 opens and zone 2 is refused.
            Assert.Equal(ExecutionResult.Ok, Run("OpenGlobalMapZoneCommand", Args("ZoneId", "1")).GetResult());
            Assert.NotEqual(ExecutionResult.Ok, Run("OpenGlobalMapZoneCommand", Args("ZoneId", "2")).GetResult());
            Assert.Equal(ExecutionResult.Ok, Run("UpdateGlobalMapCommand", null).GetResult());
            Assert.Equal(ExecutionResult.Ok, Run("UseServiceResultCommand", Args("Id", 1)).GetResult());

            // An unknown command id gives CommandNotFound and does not throw, while an unknown
            // process id makes GetProcess throw.
            Assert.Equal(ExecutionResult.CommandNotFound, Run("NoSuchCommand", null).GetResult());
            Assert.Throws<Exception>(() => Locator.SharedManager.GetProcess("NoSuchProcess"));
        }
    }
}
