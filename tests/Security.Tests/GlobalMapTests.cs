/*
 * Drives the global map through taps on the real dialogs and HUD, checking what they show against
 * the player state and the server's answers. Each test starts from Game.Home, which gives a new
 * player on the home island. From there the test opens the map, taps islands, zones or history
 * items, and waits with Game.RunUntil for server replies or scene switches. OpenMap and Scout are
 * shared by later tests, including other test classes through the internal Scout. Everything reads
 * and writes the shared Locator, so the order of steps within a test matters.
 */
using System.Linq;
using Behaviours;
using ClientLogic;
using GameGUI.Dialogs;
using GameGUI.Dialogs.GlobalMap;
using GameGUI.Dialogs.GlobalMap.History;
using GameGUI.Dialogs.Shop;
using GameGUI.HUD;
using Shared.Args;
using Shared.Commands.GlobalMap;
using Shared.Constants;
using Shared.DataModels;
using Shared.StateHelpers;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The global map, its islands and history, scouting an island, and trade races, from taps.
    /// </summary>
    public class GlobalMapTests
    {
        /// <summary>
        /// The map, once the server's answer to its opening has replaced the islands and every
        /// batch is through (a batch forced out while another is on its way waits for the period).
        /// </summary>
        static HUDGlobalMap OpenMap()
        {
            // The island data is compared by reference, so the wait ends only once the server's
            // answer has put a new object in its place.
            var before = Locator.Player.GlobalMap.IslandsData["1003"];
            Game.Tap(Locator.GUI.HUD.Current, "mapButton");
            Assert.True(Game.RunUntil(() => Locator.Player.GlobalMap.IslandsData["1003"] != before && !Locator.Batches.HasChanges));
            return (HUDGlobalMap)Locator.GUI.HUD.Current;
        }

        /// <summary>
        /// Taps the island in the map grid, then the given dialog button: scoutButton for an
        /// enemy's island or visitButton for the player's own. It returns once the scout scene is
        /// current and the preloader is gone.
        /// </summary>
        internal static ScoutSceneManager Scout(string islandId, string button)
        {
            Game.Tap(OpenMap(), "islandsGrid/" + islandId);
            Game.Tap(Locator.GUI.Dialogs.Current, button);
            Assert.True(Game.RunUntil(() => Locator.ScenesSwitcher.CurrentScene is ScoutSceneManager && Locator.GUI.Preloader == null));
            return Locator.ScenesSwitcher.GetScene<ScoutSceneManager>();
        }

        static bool Shown(Component owner, string path)
        {
            // activeInHierarchy is used so that a button under a hidden parent also counts as not
            // shown.
            return Game.Child(owner, path).gameObject.activeInHierarchy;
        }

        [Fact]
        public void TheMapNamesItsIslandsAndOwnersAndShowsWhatTheServerAnswers()
        {
            Game.Home();
            var map = OpenMap();
            // Labels read as name, owner and level, each separated by two spaces.
            Assert.Equal("Pirate Cove  Owner: Pirates  Level 1", Game.Text(map, "islandsGrid/1002/label"));
            Assert.Equal("Trade base  Owner: Pirates  Level 1", Game.Text(map, "islandsGrid/1005/label"));
            Assert.Equal("Zone 2: needs Observatory level 1", Game.Text(map, "zonesGrid/2/label"));

            string owner = Locator.Player.GlobalMap.IslandsData["1003"].OwnerName;
            Game.Tap(map, "islandsGrid/1003");
            Game.Tap(Game.Dialog<DialogEnemyIsland>(), "changeOpponentButton");
            // The new rival's name arrives from the server, so the test waits for the owner name
            // to change rather than checking right after the tap.
            Assert.True(Game.RunUntil(() => Locator.Player.GlobalMap.IslandsData["1003"].OwnerName != owner));
            string rival = Locator.Player.GlobalMap.IslandsData["1003"].OwnerName;
            Assert.Equal(rival + "  Owner: " + rival + "  Level 1", Game.Text(map, "islandsGrid/1003/label"));

            // A zone the observatory does not reach cannot be opened; an opened one brings its
            // islands from the server.
            Game.Tap(map, "zonesGrid/2");
            // A new player has no Observatory, so zone 2's open button is hidden.
            Assert.False(Shown(Game.Dialog<DialogExploreZone>(), "openButton"));
            Game.Tap(Game.Dialog<DialogExploreZone>(), "closeButton");
            // Removing island 1009 locally means its return can only come from the server's answer
            // to opening zone 1.
            Locator.Player.GlobalMap.IslandsData.Remove("1009");
            Game.Tap(map, "zonesGrid/1");
            Game.Tap(Game.Dialog<DialogExploreZone>(), "openButton");
            Assert.True(Game.RunUntil(() => Locator.Player.GlobalMap.IslandsData.ContainsKey("1009")));
            Assert.Equal("Resource base  Owner: Pirates  Level 1", Game.Text(map, "islandsGrid/1009/label"));
        }

        [Fact]
        public void AChestPaysItsHardRewardOnce()
        {
            Game.Home();
            var map = OpenMap();
            int hard = Game.Res("Hard");
            int chest = Locator.Defs.GlobalMap.Islands["1004"].ChestCapacity;
            Assert.EndsWith("Chest: Gems " + chest, Game.Text(map, "islandsGrid/1004/label"));
            Game.Tap(map, "islandsGrid/1004");
            // A chest island offers its chest and no scouting.
            Assert.False(Shown(Game.Dialog<DialogEnemyIsland>(), "scoutButton"));
            Game.Tap(Game.Dialog<DialogEnemyIsland>(), "openChestButton");
            Assert.Equal(hard + chest, Game.Res("Hard"));
            Assert.DoesNotContain("Chest", Game.Text(map, "islandsGrid/1004/label"));

            Game.Tap(map, "islandsGrid/1004");
            Assert.False(Shown(Game.Dialog<DialogEnemyIsland>(), "openChestButton"));
            // Running the command directly a second time must fail and pay nothing, so repeated
            // payouts are blocked in the command itself and not only by the hidden button.
            var again = new ConsumeChestCommand().Execute(Locator.Player, Game.Args("ChestId", "1004"), Locator.Timer.ServerTime);
            Assert.NotEqual(ExecutionResult.Ok, again.GetResult());
            Assert.Equal(hard + chest, Game.Res("Hard"));
        }

        [Fact]
        public void AHistoryRewardIsClaimedOnceAndAnItemOpensTheDialogOfItsKind()
        {
            Game.Home();
            var assault = new AssaultModel { AttackerName = "Raider" };
            assault.Units["Rifleman"] = new AssaultUnitModel { DefId = "Rifleman", Landed = 5, Destroyed = 3 };
            // The event dates one hour before server time, which the label shows as 1h 00m ago.
            Locator.Player.GlobalMap.History["7"] = new GlobalMapHistoryModel { EventType = "defeated", IslandId = "1001", Time = Locator.Timer.ServerTime - 3600000, Assault = assault };
            Game.Tap(OpenMap(), "historyButton");
            var history = Game.Dialog<DialogHistory>();
            Assert.Equal("Your base beat off Raider  1h 00m ago  Reward: Gems 3", Game.Text(history, "itemsGrid/7/label"));

            int hard = Game.Res("Hard");
            Game.Tap(history, "itemsGrid/7/claimButton");
            Assert.Equal(hard + 3, Game.Res("Hard"));
            Assert.False(Shown(history, "itemsGrid/7/claimButton"));
            // A second claim made directly through the command must fail and leave Hard unchanged.
            var again = new ClaimHistoryItemRewardCommand().Execute(Locator.Player, Game.Args("id", "7"), Locator.Timer.ServerTime);
            Assert.NotEqual(ExecutionResult.Ok, again.GetResult());
            Assert.Equal(hard + 3, Game.Res("Hard"));

            // Tapping the item itself, rather than its claim button, opens the dialog for a
            // defended base.
            Game.Tap(history, "itemsGrid/7");
            Assert.Equal("Rifleman: 5 landed, 3 destroyed", Game.Text(Game.Dialog<DialogHistoryBaseDefended>(), "rowsGrid/Rifleman"));
        }

        [Fact]
        public void ScoutShowsTheTargetsBuildingsAndOwnerHomeReturnsAndTheNextLookNotesWhatIsNew()
        {
            Game.Home();
            var scene = Scout("1002", "scoutButton");
            var target = Locator.Player.BattleTarget;
            Assert.Equal("1002", target.GlobalMapIslandDefId);
            Assert.Equal(ScoutSceneManager.Mode.Look, scene.LookMode);
            // Both id sets are sorted, so only the contents are compared, not the dictionary
            // order.
            Assert.Equal(target.TargetInfo.Island.Buildings.Keys.OrderBy(id => id), scene.MapItems.Buildings.Keys.OrderBy(id => id));
            var hud = Locator.GUI.HUD.Current;
            Assert.IsType<HUDScoutScene>(hud);
            Assert.Equal("Pirate Cove", Game.Text(hud, "ownerName"));
            // The HUD must show the target's resources as the shared upgrade-info helper formats
            // them.
            Assert.Equal(GameGUI.Dialogs.Upgrade.InfoWindowUtils.ResourcesText(target.TargetInfo.Resources), Game.Text(hud, "ownerResources"));
            Assert.True(Shown(hud, "attackButton"));

            // A scouted building tells what it is and offers nothing to do.
            var hq = scene.MapItems.Buildings["Headquarter"];
            Game.Touch(hq.Position);
            Transform tooltip = hq.transform.GetChild(0);
            Assert.Equal(1, tooltip.childCount);
            Assert.Equal("Health 1000", tooltip.GetChild(0).GetComponent<UILabel>().text);

            Game.Tap(hud, "homeButton");
            Assert.True(Game.RunUntil(() => Locator.ScenesSwitcher.CurrentScene is BuildSceneManager && Locator.GUI.Preloader == null));

            // Dropping Vault from the last look's buildings makes the next look find it as new,
            // which is reported in the note label.
            target.TargetInfo.Island.Buildings.Remove("Vault");
            Scout("1002", "scoutButton");
            Assert.Equal("New defence: Vault", Game.Text(Locator.GUI.HUD.Current, "noteLabel"));
        }

        [Fact]
        public void TheirOwnResourceBaseOpensInControllModeWhereADragMovesABuildingAndRemoveClearsAnObstacle()
        {
            Game.Home();
            // A won battle gives the player the island, here and on the server.
            Assert.Equal(ExecutionResult.Ok, Game.Run("EndBattleCommand", new BattleResultArgs { TargetId = "1009", OpponentType = "npc", IsVictory = true }).GetResult());
            var scene = Scout("1009", "visitButton");
            Assert.Equal(ScoutSceneManager.Mode.Controll, scene.LookMode);
            Assert.False(Shown(Locator.GUI.HUD.Current, "attackButton"));

            var lab = scene.MapItems.Buildings["Laboratory"];
            BuildingModel model = Locator.Player.BattleTarget.TargetInfo.Island.Buildings["Laboratory"];
            Game.Touch(lab.Position);
            // The laboratory starts at cell (1,2). A drag of +5 on x and -1 on z moves it to
            // (6,1), and both the model and the field's tile follow.
            Game.Drag(lab.Position, lab.Position + new Vector3(5f, 0f, -1f));
            Assert.Equal(6, model.Position.X);
            Assert.Equal(1, model.Position.Y);
            Assert.Same(lab, scene.Field.GetObjectOnTile(scene.Field.GetCell(6, 1)));

            // A drop on another building moves nothing, and the building goes back once let go.
            Game.Drag(lab.Position, scene.MapItems.Buildings["Headquarter"].Position);
            Assert.Equal(1, model.Position.Y);
            // Tapping the ground clears the selection; the laboratory stays on row 1.
            Game.Touch(new Vector3(0.5f, 0f, 9.5f));
            Assert.Equal(1, lab.Y);
            Assert.Same(lab, scene.Field.GetObjectOnTile(scene.Field.GetCell(6, 1)));

            // An obstacle's Remove runs on that island.
            var tree = scene.MapItems.Buildings["Tree1"];
            Game.Touch(tree.Position);
            Game.TapTooltip(tree, "Remove");
            Game.Tap(Game.Dialog<DialogRemoveObstacle>(), "yesButton");
            Assert.False(Locator.Player.BattleTarget.TargetInfo.Island.Buildings.ContainsKey("Tree1"));
            // The building's object is destroyed once the obstacle is removed, and Unity's
            // equality reports a destroyed object as null.
            Assert.True(tree == null);
        }

        [Fact]
        public void InControllModeAGroundDragAfterATapPansAndADropIsJudgedWhereItIsLetGo()
        {
            Game.Home();
            Assert.Equal(ExecutionResult.Ok, Game.Run("EndBattleCommand", new BattleResultArgs { TargetId = "1009", OpponentType = "npc", IsVictory = true }).GetResult());
            var scene = Scout("1009", "visitButton");
            var lab = scene.MapItems.Buildings["Laboratory"];
            BuildingModel model = Locator.Player.BattleTarget.TargetInfo.Island.Buildings["Laboratory"];
            var ground = new Vector3(0.5f, 0f, 9.5f);

            // A tap selects the laboratory; a drag that starts on the ground then pans the camera.
            Game.Touch(lab.Position);
            Vector3 camera = Camera.main.transform.position;
            // With the laboratory already selected, a drag that starts on the ground pans the
            // camera and leaves the building at (1,2).
            Game.Drag(ground, ground + new Vector3(1f, 0f, 0f));
            Assert.NotEqual(camera, Camera.main.transform.position);
            Assert.Equal(1, lab.X);
            Assert.Equal(2, lab.Y);

            // Dragged over a free cell but let go on the headquarters, it is not moved there.
            var hq = scene.MapItems.Buildings["Headquarter"];
            // Pressing, moving and releasing step by step lets the move pass over free cell (6,1)
            // before the release lands on the headquarters. The drop is judged at the release
            // point, so the model stays at (1,2) and the headquarters keeps its cell.
            Input.Press(Camera.main.WorldToScreenPoint(lab.Position));
            Engine.RunFrame(0.05f);
            Input.Move(Camera.main.WorldToScreenPoint(lab.Position + new Vector3(5f, 0f, -1f)));
            Engine.RunFrame(0.05f);
            Input.Release(Camera.main.WorldToScreenPoint(hq.Position));
            Engine.RunFrame(0.05f);
            Assert.Equal(1, model.Position.X);
            Assert.Equal(2, model.Position.Y);
            Assert.Same(hq, scene.Field.GetObjectOnTile(scene.Field.GetCell(hq.X, hq.Y)));
        }

        [Fact]
        public void ANewPlayersTradeshipFromTheShopRacesForAContractAndIsPaidWhenItsTimeIsUp()
        {
            var scene = Game.Home();
            Game.Tap(Locator.GUI.HUD.Current, "shopButton");
            Game.Tap(Game.Dialog<DialogShop>(), "itemsGrid/Tradeship");
            // The shop places a dummy building, and its Yes tooltip item confirms the purchase.
            Game.TapTooltip((BuildingDummyBehaviour)scene.Camera.SelectedMapItem, "Yes");
            TradeshipBehaviour ship = scene.MapItems.Tradeships.Values.Single();
            // The build time is in milliseconds, so it is divided by 1000 to get Wait's seconds.
            Game.Wait(BuildingsHelper.GetBuildTime(Locator.Defs.Buildings["Tradeship"].Levels[1]) / 1000f);
            Assert.True(Game.RunUntil(() => ship.Model.State.Id == "Idle"));

            var map = OpenMap();
            Game.Tap(map, "islandsGrid/1005");
            var races = Game.Dialog<DialogTradeRaces>();
            Assert.Equal("Idle trade ships: Trade ship 1", Game.Text(races, "shipsLabel"));
            // Contract 1 pays 200 Soft, which the dialog names Coins. Contract 2 cannot be
            // started.
            Assert.Equal("Pay: Coins 200", Game.Text(races, "contractsGrid/1/rewardLabel"));
            Assert.False(Shown(races, "contractsGrid/2/startButton"));
            Game.Tap(races, "contractsGrid/1/startButton");
            Assert.Equal("Race", ship.Model.State.Id);
            // While racing, the ship is moved off the island to (1000,1000,1000). Its return after
            // the contract's TimeS marks the race as over.
            Assert.True(Game.RunUntil(() => ship.transform.position == Vector3.one * 1000));
            Game.Tap(map, "backButton");

            int soft = Game.Res("Soft");
            Game.Wait(Locator.Defs.TradeContracts["1"].TimeS);
            Assert.True(Game.RunUntil(() => ship.transform.position != Vector3.one * 1000));
            Game.Touch(ship.transform.position);
            var result = Game.Dialog<DialogTradeRaceResult>();
            Assert.Equal("The race is over", Game.Text(result, "timeLabel"));
            Game.Tap(result, "collectButton");
            // Collecting adds the 200 Soft and sets the ship back to Idle.
            Assert.Equal(soft + 200, Game.Res("Soft"));
            Assert.Equal("Idle", ship.Model.State.Id);
        }
    }
}
