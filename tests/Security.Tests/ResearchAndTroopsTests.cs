/*
 * These tests drive the laboratory and dropship dialogs with taps, the way a player would. They
 * then check the texts shown, the lab or dropship process state and the resource totals. Each test
 * starts from the home scene that Game.Home returns. The static helpers read buildings live from
 * Locator.Player's island, open the laboratory through its tooltip, or build an idle level 1
 * dropship model. Tests that add dropships write them straight into the island's building
 * dictionary, and the open dialog reflects them after its next tap.
 */
using System.Collections.Generic;
using ClientLogic;
using GameGUI.Dialogs;
using GameGUI.Dialogs.Reinforce;
using Shared.Args;
using Shared.Constants;
using Shared.DataModels;
using Shared.StateHelpers;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Research in the laboratory and manning the dropships, from the taps and dialogs.
    /// </summary>
    public class ResearchAndTroopsTests
    {
        /// <summary>
        /// The building is read from the player's island on every call, so each assertion sees the
        /// state left by the latest tap rather than an earlier copy.
        /// </summary>
        static BuildingModel Model(string id)
        {
            return Locator.Player.Island.Buildings[id];
        }

        /// <summary>
        /// The laboratory is opened as a player would open it: touch the building, pick the
        /// Research entry of its tooltip, and then return the dialog that is now on top.
        /// </summary>
        static DialogLaboratory OpenLaboratory(BuildSceneManager scene)
        {
            var lab = scene.MapItems.Buildings["Laboratory"];
            Game.Touch(lab.Position);
            Game.TapTooltip(lab, "Research");
            return Game.Dialog<DialogLaboratory>();
        }

        [Fact]
        public void ResearchRunsInTheLaboratoryAndTheLevelRisesWhenItEndsOrAtOnceForHard()
        {
            var scene = Game.Home();
            // Resources are captured before any tap, so the research price can be checked as a
            // difference from these totals.
            var before = Game.Resources();
            var dialog = OpenLaboratory(scene);
            Assert.Equal("Rifleman 1", Game.Text(dialog, "itemsGrid/Rifleman/titleLabel"));
            Assert.Equal("Health: 100 +20", Game.Text(dialog, "itemsGrid/Rifleman/rowsGrid/Health"));
            Assert.Equal("Coins 500  Steel 100", Game.Text(dialog, "itemsGrid/Rifleman/priceLabel"));
            Assert.Equal("Heal: 30 +10", Game.Text(dialog, "itemsGrid/Medkit/rowsGrid/Heal"));

            // Starting research takes the price shown on the label at once: 500 Soft, shown as
            // Coins, and 100 Steel, shown as Steel. It also puts the lab into the UpgradeUnit
            // process with a progress bar over the building.
            Game.Tap(dialog, "itemsGrid/Rifleman/researchButton");
            Assert.Equal("UpgradeUnit", Model("Laboratory").State.Id);
            Game.Child(scene.MapItems.Buildings["Laboratory"], "ProgressBar");
            Assert.Equal(before["Soft"] - 500, Game.Res("Soft"));
            Assert.Equal(before["Steel"] - 100, Game.Res("Steel"));
            // While one item is being researched, the other items say the lab is busy.
            Assert.Equal("The laboratory is busy", Game.Text(dialog, "itemsGrid/Tank/statusLabel"));

            // The clock is moved on 60 seconds, and RunUntil keeps running until the lab reports
            // Idle. Only then does the title move from level 1 to level 2 and the busy label
            // clear.
            Game.Wait(60f);
            Assert.True(Game.RunUntil(() => Model("Laboratory").State.Id == "Idle"));
            Assert.Equal("Rifleman 2", Game.Text(dialog, "itemsGrid/Rifleman/titleLabel"));
            Assert.Equal("", Game.Text(dialog, "itemsGrid/Tank/statusLabel"));

            // The instant button asks for confirmation in the real-currency dialog. Once
            // confirmed, it raises Artillery from 1 to 2 at once for 4 Hard and never puts the lab
            // into a process.
            int hard = Game.Res("Hard");
            Game.Tap(dialog, "itemsGrid/Artillery/instantButton");
            Game.Tap(Game.Dialog<DialogSpendRealCurrency>(), "yesButton");
            Assert.Equal("Artillery 2", Game.Text(dialog, "itemsGrid/Artillery/titleLabel"));
            Assert.Equal("Idle", Model("Laboratory").State.Id);
            Assert.Equal(hard - 4, Game.Res("Hard"));
        }

        [Fact]
        public void TrapsAreResearchedByKindAndAnItemThatCannotBeResearchedSaysWhyAndDoesNothing()
        {
            var scene = Game.Home();
            // Building a MineTrap first makes the trap kind appear in the laboratory grid.
            Assert.Equal(ExecutionResult.Ok, Game.Run("BuildCommand", Game.Args("buildingDefId", "MineTrap", "posX", 7, "posY", 1)).GetResult());
            // The Rifleman level is set straight to 3, which the dialog treats as the top level,
            // so neither button may start anything: the same dialog stays on top and the lab stays
            // Idle.
            Locator.Player.UnitsUpgradeLevel["Rifleman"] = 3;
            var dialog = OpenLaboratory(scene);
            Assert.Equal("Top level", Game.Text(dialog, "itemsGrid/Rifleman/statusLabel"));
            Game.Tap(dialog, "itemsGrid/Rifleman/researchButton");
            Game.Tap(dialog, "itemsGrid/Rifleman/instantButton");
            Assert.Same(dialog, Game.Dialog<DialogLaboratory>());
            Assert.Equal("Idle", Model("Laboratory").State.Id);

            int soft = Game.Res("Soft");
            // Traps are researched for their whole kind through the GlobalUpgradeBuilding process,
            // here for 400 Soft.
            Game.Tap(dialog, "itemsGrid/MineTrap/researchButton");
            Assert.Equal("GlobalUpgradeBuilding", Model("Laboratory").State.Id);
            Assert.Equal(soft - 400, Game.Res("Soft"));
            // An instant tap on another item while the lab is busy is ignored: the dialog stays
            // and the lab's target is still MineTrap.
            Game.Tap(dialog, "itemsGrid/Tank/instantButton");
            Assert.Same(dialog, Game.Dialog<DialogLaboratory>());
            Assert.Equal("MineTrap", Model("Laboratory").State.Target);

            Game.Wait(60f);
            Assert.True(Game.RunUntil(() => Model("Laboratory").State.Id == "Idle"));
            Assert.Equal(2, BuildingsHelper.GetBuildingGlobalLevel(Locator.Player, "MineTrap"));
            // After one trap research the next level needs a laboratory at level 2, so the status
            // label explains this and the instant button does nothing.
            Assert.Equal("Needs laboratory level 2", Game.Text(dialog, "itemsGrid/MineTrap/statusLabel"));
            Game.Tap(dialog, "itemsGrid/MineTrap/instantButton");
            Assert.Same(dialog, Game.Dialog<DialogLaboratory>());
        }

        [Fact]
        public void AChosenUnitFillsADropshipForItsSoftPriceAndReinforceAllTopsUpTheManned()
        {
            Game.Home();
            int soft = Game.Res("Soft");
            // The HUD's troops button opens the reinforce-all list, with one row per dropship and
            // capacity 5 at level 1.
            Game.Tap(Locator.GUI.HUD.Current, "troopsButton");
            var all = Game.Dialog<DialogReinforceAll>();
            Assert.Equal("Empty 0 / 5", Game.Text(all, "itemsGrid/Platz1/unitsLabel"));
            Game.Tap(all, "itemsGrid/Platz1/chooseButton");
            var choose = Game.Dialog<DialogChooseTroops>();
            Assert.Equal("Rifleman  Coins 100", Game.Text(choose, "unitsGrid/Rifleman/label"));
            // Choosing a unit for an empty dropship fills it to capacity for a single Soft price
            // of 100 and returns to the reinforce-all dialog.
            Game.Tap(choose, "unitsGrid/Rifleman");
            Assert.Same(all, Game.Dialog<DialogReinforceAll>());
            Assert.Equal("Rifleman 5 / 5", Game.Text(all, "itemsGrid/Platz1/unitsLabel"));
            Assert.Equal(soft - 100, Game.Res("Soft"));

            // Three riflemen lost, a second dropship holding one tank and an empty third one.
            UnitsHelper.ApplyUnitsLossInDropships(Locator.Player, new Dictionary<string, int> { { "Rifleman", 3 } });
            // The added dropships replace whatever the island held under these ids.
            Locator.Player.Island.Buildings["Platz2"] = Dropship("Platz2", "Tank", 1);
            Locator.Player.Island.Buildings["Platz3"] = Dropship("Platz3", string.Empty, 0);
            // Reinforce-all refills only dropships that already carry a unit type, and the empty
            // Platz3 stays empty.
            Game.Tap(all, "reinforceAllButton");
            Assert.Equal("Rifleman 5 / 5", Game.Text(all, "itemsGrid/Platz1/unitsLabel"));
            Assert.Equal("Tank 5 / 5", Game.Text(all, "itemsGrid/Platz2/unitsLabel"));
            Assert.Equal("Empty 0 / 5", Game.Text(all, "itemsGrid/Platz3/unitsLabel"));
            // Worked total: 100 for the first choice, then 3 lost riflemen at 20 each is 60, and 4
            // missing tanks at 80 each is 320, so Soft ends 480 below the start.
            Assert.Equal(soft - 100 - 3 * 20 - 4 * 80, Game.Res("Soft"));
        }

        [Fact]
        public void ABusyDropshipTakesNoChoiceAndSpeedUpAllFinishesTheMannedForHard()
        {
            Game.Home();
            // A full dropship is placed and then upgraded, so it is busy in a process when the
            // dialog opens.
            Locator.Player.Island.Buildings["Platz2"] = Dropship("Platz2", "Tank", 5);
            Assert.Equal(ExecutionResult.Ok, Game.Run("UpgradeBuildingCommand", new BuildingCommandArgs("Platz2")).GetResult());
            Game.Tap(Locator.GUI.HUD.Current, "troopsButton");
            var all = Game.Dialog<DialogReinforceAll>();
            // Choosing troops for a busy dropship opens nothing, and the reinforce-all dialog
            // stays on top.
            Game.Tap(all, "itemsGrid/Platz2/chooseButton");
            Assert.Same(all, Game.Dialog<DialogReinforceAll>());

            int hard = Game.Res("Hard");
            // Speed-up-all, once confirmed, finishes the running upgrade for 1 Hard. Platz2
            // reaches level 2, is Idle, and its capacity rises to 6 while it keeps its 5 tanks.
            Game.Tap(all, "speedUpAllButton");
            Game.Tap(Game.Dialog<DialogSpendRealCurrency>(), "yesButton");
            Assert.Equal(2, Model("Platz2").Level);
            Assert.Equal("Idle", Model("Platz2").State.Id);
            Assert.Equal(hard - 1, Game.Res("Hard"));
            Assert.Equal("Tank 5 / 6", Game.Text(all, "itemsGrid/Platz2/unitsLabel"));
        }

        /// <summary>
        /// The model starts at level 1 with a default position and an Idle state, so tests can
        /// reinforce or upgrade it at once.
        /// </summary>
        static BuildingModel Dropship(string id, string unit, int units)
        {
            return new BuildingModel
            {
                Id = id, DefId = "Platz", Level = 1, UnitsType = unit, UnitsNum = units,
                Position = new IntPointModel(), State = new ProcessStateModel { Id = "Idle" }
            };
        }
    }
}
