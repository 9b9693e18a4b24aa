/*
 * Runs the shared game commands by name against the player model, and checks their results, the
 * buildings and the resources. The constructor resets the game state; xUnit makes a new instance
 * for every test, so each test starts from the same player. Most checks read a value before a
 * command, such as the resources, a price or a batch count, and compare it afterwards. Time-bound
 * states are driven either by Wait or by moving a stored start time back, and then TickCommand,
 * SkipStateCommand or SpawnObstacleCommand.
 */
using System.Collections.Generic;
using ClientLogic;
using Shared;
using Shared.Args;
using Shared.Constants;
using Shared.DataModels;
using Shared.StateHelpers;
using Xunit;
using static Security.Tests.Game;

namespace Security.Tests
{
    public class BuildingCommandsTests
    {
        public BuildingCommandsTests()
        {
            Reset();
        }

        static BuildingModel Building(string id)
        {
            return Locator.Player.Island.Buildings[id];
        }

        /// <summary>
        /// Checks only the resources named in the price; for example, with 1000 Soft before and a
        /// price of 200 Soft, Soft must now be 800.
        /// </summary>
        static void AssertSpent(Dictionary<string, int> before, Dictionary<string, int> price)
        {
            foreach (var kvp in price)
                Assert.Equal(before[kvp.Key] - kvp.Value, Res(kvp.Key));
        }

        [Fact]
        public void BuildStandsInBuildSpendsItsPriceAndTurnsIdleWhenItsTimeIsUp()
        {
            var before = Resources();
            // Runs the command at cell (7, 1), which the test expects to be free.
            Assert.Equal(ExecutionResult.Ok, Run("BuildCommand", Args("buildingDefId", "Sawmill", "posX", 7, "posY", 1)).GetResult());

            var sawmill = BuildingsHelper.GetBuildingUnderConstruction(Locator.Player);
            Assert.Equal("Sawmill", sawmill.DefId);
            Assert.Equal(7, sawmill.Position.X);
            AssertSpent(before, Locator.Defs.Buildings["Sawmill"].Levels[1].BuildCost);
            Assert.True(Locator.Batches.HasChanges);

            // A tick before the build time has passed must not finish the building.
            Assert.NotEqual(ExecutionResult.Ok, Run("TickCommand", Args("buildingID", sawmill.Id)).GetResult());
            // The build time is divided by 1000, so the test treats it as milliseconds, like
            // ServerTime.
            Wait(BuildingsHelper.GetBuildTime(Locator.Defs.Buildings["Sawmill"].Levels[1]) / 1000f);
            Assert.Equal(ExecutionResult.Ok, Run("TickCommand", Args("buildingID", sawmill.Id)).GetResult());
            Assert.Equal("Idle", sawmill.State.Id);
            Assert.Equal(1, sawmill.Level);
        }

        [Fact]
        public void BuildOnATakenSpotOrWithoutThePriceBuildsNothing()
        {
            int count = Locator.Player.Island.Buildings.Count;
            // Cell (5, 5) is expected to be taken.
            Assert.NotEqual(ExecutionResult.Ok, Run("BuildCommand", Args("buildingDefId", "Sawmill", "posX", 5, "posY", 5)).GetResult());
            Locator.Player.Resources["Soft"] = 0;
            // With Soft at 0 the build is refused, the building count stays the same and nothing
            // is charged.
            Assert.NotEqual(ExecutionResult.Ok, Run("BuildCommand", Args("buildingDefId", "Sawmill", "posX", 7, "posY", 1)).GetResult());
            Assert.Equal(count, Locator.Player.Island.Buildings.Count);
            Assert.Equal(0, Res("Soft"));
        }

        [Fact]
        public void UpgradeRaisesTheLevelAfterItsTimeOrAtOnceForHard()
        {
            var before = Resources();
            Assert.Equal(ExecutionResult.Ok, Run("UpgradeBuildingCommand", new BuildingCommandArgs("Vault")).GetResult());
            Assert.Equal("UpgradeBuilding", Building("Vault").State.Id);
            // The cost of level 2 is charged when the upgrade starts, not when it ends.
            AssertSpent(before, Locator.Defs.Buildings["Vault"].Levels[2].BuildCost);
            Wait(BuildingsHelper.GetBuildTime(Locator.Defs.Buildings["Vault"].Levels[2]) / 1000f);
            Run("TickCommand", Args("buildingID", "Vault"));
            Assert.Equal(2, Building("Vault").Level);

            var instant = new BuildingCommandArgs("Laboratory");
            instant.Set("instant", true);
            // The instant price is read before the command runs, so it can be compared with the
            // gems spent.
            int hard = Locator.SharedManager.GetInstantFinishPrice(Locator.Player, "UpgradeBuildingCommand", instant);
            int hardBefore = Res("Hard");
            Assert.Equal(ExecutionResult.Ok, Run("UpgradeBuildingCommand", instant).GetResult());
            Assert.Equal(2, Building("Laboratory").Level);
            Assert.Equal("Idle", Building("Laboratory").State.Id);
            Assert.Equal(hardBefore - hard, Res("Hard"));
        }

        [Fact]
        public void SkipFinishesForTheHardPriceAndCancelRefunds()
        {
            Run("UpgradeBuildingCommand", new BuildingCommandArgs("Vault"));
            // The skip price depends on the time left, so it is read at the current server time,
            // just before the skip.
            var skipPrice = Locator.SharedManager.GetProcess("UpgradeBuilding").GetResourcesToSkip(Locator.Player, Building("Vault"), Locator.Timer.ServerTime);
            int hard = Res("Hard");
            Assert.Equal(ExecutionResult.Ok, Run("SkipStateCommand", new BuildingCommandArgs("Vault")).GetResult());
            Assert.Equal(2, Building("Vault").Level);
            Assert.Equal(hard - skipPrice["Hard"], Res("Hard"));

            var before = Resources();
            Run("UpgradeBuildingCommand", new BuildingCommandArgs("Warehouse"));
            // Cancelling must refund the whole price, so every resource is back to its value
            // before the upgrade.
            Assert.Equal(ExecutionResult.Ok, Run("CancelProcessCommand", new BuildingCommandArgs("Warehouse")).GetResult());
            Assert.Equal("Idle", Building("Warehouse").State.Id);
            Assert.Equal(1, Building("Warehouse").Level);
            Assert.Equal(before, Resources());
        }

        [Fact]
        public void MoveGoesWhereTheBuildingFitsAndStaysWhereItDoesNot()
        {
            Assert.Equal(ExecutionResult.Ok, Run("MoveCommand", Args("buildingID", "Vault", "posX", 7, "posY", 1)).GetResult());
            Assert.Equal(7, Building("Vault").Position.X);
            // Both targets are expected not to fit: (5, 5) is taken and (13, 13) is beyond the
            // island, so the Vault stays at (7, 1).
            Assert.NotEqual(ExecutionResult.Ok, Run("MoveCommand", Args("buildingID", "Vault", "posX", 5, "posY", 5)).GetResult());
            Assert.NotEqual(ExecutionResult.Ok, Run("MoveCommand", Args("buildingID", "Vault", "posX", 13, "posY", 13)).GetResult());
            Assert.Equal(7, Building("Vault").Position.X);
            Assert.Equal(1, Building("Vault").Position.Y);
        }

        [Fact]
        public void PlacementPointsFitTheIslandTheyAreAskedFor()
        {
            var sawmill = Locator.Defs.Buildings["Sawmill"];
            // With no buildings given, each point returned for island "1006" must pass CanPlace
            // for that same island.
            var points = BuildingsHelper.GetPointsForBuildingPlacement(new Dictionary<string, BuildingModel>(), sawmill, "1006");
            Assert.NotEmpty(points);
            Assert.All(points, p => Assert.True(BuildingsHelper.CanPlace(new Dictionary<string, BuildingModel>(), sawmill, p.X, p.Y, null, "1006")));
        }

        [Fact]
        public void ObstaclesAreClearedForTheirCostAndRegrowUpToTheMaximum()
        {
            var before = Resources();
            var tree = Locator.Defs.Buildings["Tree"];
            Assert.Equal(ExecutionResult.Ok, Run("RemoveObstacleCommand", new BuildingCommandArgs("Tree1")).GetResult());
            Assert.False(Locator.Player.Island.Buildings.ContainsKey("Tree1"));
            // Each cleared resource is its old amount minus the clear cost plus any loot of the
            // same kind; for example 1000 - 100 + 30 = 930.
            foreach (var kvp in tree.ClearCost)
                Assert.Equal(before[kvp.Key] - kvp.Value + (tree.LootCount.ContainsKey(kvp.Key) ? tree.LootCount[kvp.Key] : 0), Res(kvp.Key));
            Assert.NotEqual(ExecutionResult.Ok, Run("RemoveObstacleCommand", new BuildingCommandArgs("Vault")).GetResult());

            Wait(Locator.Defs.GlobalMap.Options.ObstacleRegrowDelay * 1000f);
            // The last spawn time is set to 100 regrow delays in the past, counted in
            // milliseconds.
            Locator.Player.LastTimeSpawnedObstacle = Locator.Timer.ServerTime - 1000L * Locator.Defs.GlobalMap.Options.ObstacleRegrowDelay * 100;
            Assert.Equal(ExecutionResult.Ok, Run("SpawnObstacleCommand", null).GetResult());
            int obstacles = Locator.Player.Island.Buildings.Values.FindAll(x => Obstacles.Contains(x.DefId)).Count;
            // After Tree1 was removed, the spawn must bring the obstacles back up to exactly the
            // maximum and record the spawn time.
            Assert.Equal(Locator.Defs.GlobalMap.Options.MaxObstacles, obstacles);
            Assert.Equal(Locator.Timer.ServerTime, Locator.Player.LastTimeSpawnedObstacle);
        }

        [Fact]
        public void TickCollectsProductionUpToTheFreeStorage()
        {
            var market = Building("Market");
            var level = Locator.Defs.Buildings["Market"].Levels[1];
            // The start time is set one hour back (3600 × 1000 ms). The expected gain is the
            // hourly output capped by the building's own maximum: 500 per hour with a cap of 300
            // gives 300.
            market.State.StartTime = Locator.Timer.ServerTime - 3600 * 1000;
            int soft = Res("Soft");
            Assert.Equal(ExecutionResult.Ok, Run("TickCommand", Args("buildingID", "Market")).GetResult());
            Assert.Equal(soft + System.Math.Min(level.ResourcesPerHour["Soft"], level.ResourcesMax["Soft"]), Res("Soft"));

            // With room for only one more unit, the tick must stop at the storage maximum, and the
            // start time must still lie in the past afterwards.
            Locator.Player.Resources["Soft"] = ResourcesHelper.GetMaxResource(Locator.Player, "Soft") - 1;
            market.State.StartTime = Locator.Timer.ServerTime - 3600 * 1000;
            Run("TickCommand", Args("buildingID", "Market"));
            Assert.Equal(ResourcesHelper.GetMaxResource(Locator.Player, "Soft"), Res("Soft"));
            Assert.True(market.State.StartTime < Locator.Timer.ServerTime);
        }

        [Fact]
        public void DropshipsFillWithTheChosenUnitForSoft()
        {
            int soft = Res("Soft");
            // The price is read before hiring, so that the Soft spent can be checked.
            var price = UnitsHelper.GetReinforcePrice(Locator.Player, Building("Platz1"), Locator.Defs.Units["Rifleman"]);
            Assert.Equal(ExecutionResult.Ok, Run("HireReinforceCommand", Args("unitDefId", "Rifleman", "buildingID", "Platz1")).GetResult());
            Assert.Equal("Rifleman", Building("Platz1").UnitsType);
            // A hire fills Platz1 up to the housing space of level 1 of the Platz def.
            Assert.Equal(Locator.Defs.Buildings["Platz"].Levels[1].HousingSpace, Building("Platz1").UnitsNum);
            Assert.Equal(soft - price["Soft"], Res("Soft"));
            // The Vault is expected to refuse a hire of units.
            Assert.NotEqual(ExecutionResult.Ok, Run("HireReinforceCommand", Args("unitDefId", "Rifleman", "buildingID", "Vault")).GetResult());
        }

        [Fact]
        public void SellTakesTheBuildingOffButNotTheHeadquarter()
        {
            Assert.Equal(ExecutionResult.Ok, Run("SellCommand", new BuildingCommandArgs("Vault")).GetResult());
            Assert.False(Locator.Player.Island.Buildings.ContainsKey("Vault"));
            // Selling the Headquarter must be refused.
            Assert.NotEqual(ExecutionResult.Ok, Run("SellCommand", new BuildingCommandArgs("Headquarter")).GetResult());
        }
    }
}
