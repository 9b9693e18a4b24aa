/*
 * Drives the home island through taps on the HUD, the map and tooltips, the way a player would. It
 * checks that building, upgrading, instant finishing, speeding up and cancelling change the
 * building models, the player's resources and the pending batches as expected. Each scenario
 * starts from Game.Home. It then reads state through Locator.Player.Island and the
 * BuildSceneManager's map items. Timed processes are completed by waiting the defs' build time and
 * then running frames until the state reaches Idle.
 */
using System.Collections.Generic;
using System.Linq;
using Behaviours;
using ClientLogic;
using GameGUI.Dialogs;
using GameGUI.Dialogs.Info;
using GameGUI.Dialogs.Shop;
using GameGUI.Dialogs.Upgrade;
using Shared.DataModels;
using Shared.StateHelpers;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Building, upgrading, speeding up and cancelling from the home island's taps and dialogs.
    /// </summary>
    public class HomeIslandDialogsTests
    {
        /// <summary>
        /// Taps the HUD's shopButton, then the item named defId in itemsGrid, and expects the shop
        /// to close. The preview left behind is the camera's selected map item, cast to
        /// BuildingDummyBehaviour.
        /// </summary>
        static BuildingDummyBehaviour ShopPreview(BuildSceneManager scene, string defId)
        {
            Game.Tap(Locator.GUI.HUD.Current, "shopButton");
            Game.Tap(Game.Dialog<DialogShop>(), "itemsGrid/" + defId);
            Assert.Null(Game.Dialog<DialogShop>());
            return (BuildingDummyBehaviour)scene.Camera.SelectedMapItem;
        }

        /// <summary>
        /// Looks a building model up by id on the player's island.
        /// </summary>
        static BuildingModel Model(string id)
        {
            return Locator.Player.Island.Buildings[id];
        }

        [Fact]
        public void AShopItemDraggedAndConfirmedBuildsABuildingThatTurnsIdleAtLevelOne()
        {
            var scene = Game.Home();
            var before = Game.Resources();
            var dummy = ShopPreview(scene, "Sawmill");
            // Moves the preview two units along x before confirming, so the build is checked at
            // the dropped cell rather than the default one.
            Game.Drag(dummy.Position, dummy.Position + new Vector3(2f, 0f, 0f));
            // X and Y are read after the drag so the model's position can be compared to where the
            // preview actually ended up.
            int x = dummy.X, y = dummy.Y;
            Game.TapTooltip(dummy, "Yes");

            BuildingModel sawmill = Locator.Player.Island.Buildings.Values.Single(b => b.DefId == "Sawmill");
            Assert.Equal("Build", sawmill.State.Id);
            Assert.Equal(x, sawmill.Position.X);
            Assert.Equal(y, sawmill.Position.Y);
            // The Sawmill is expected to cost exactly 100 Soft.
            Assert.Equal(before["Soft"] - 100, Game.Res("Soft"));
            Assert.Same(sawmill, scene.MapItems.Buildings[sawmill.Id].Model);
            // The build must also be queued for the server in a batch.
            Assert.True(Locator.Batches.HasChanges);

            // The build time is divided by 1000, so it is treated as milliseconds and Wait as
            // seconds. Levels[1] is the first level, the one a new building reaches.
            Game.Wait(BuildingsHelper.GetBuildTime(Locator.Defs.Buildings["Sawmill"].Levels[1]) / 1000f);
            // RunUntil allows the switch to Idle to land on a later frame than the wait.
            Assert.True(Game.RunUntil(() => sawmill.State.Id == "Idle"));
            Assert.Equal(1, sawmill.Level);
        }

        [Fact]
        public void ABuildWhileAnotherIsUnderConstructionIsPricedWithItsSkipAndNotDoneWithoutIt()
        {
            var scene = Game.Home();
            Game.TapTooltip(ShopPreview(scene, "Sawmill"), "Yes");
            // With Hard at zero, a CannonTower ordered while the Sawmill is still being built is
            // expected not to happen at all.
            Locator.Player.Resources["Hard"] = 0;
            int soft = Game.Res("Soft");
            Game.TapTooltip(ShopPreview(scene, "CannonTower"), "Yes");

            // No CannonTower exists, the Sawmill is still in Build, and no Soft was taken.
            Assert.DoesNotContain(Locator.Player.Island.Buildings.Values, b => b.DefId == "CannonTower");
            Assert.Equal("Build", Locator.Player.Island.Buildings.Values.Single(b => b.DefId == "Sawmill").State.Id);
            Assert.Equal(soft, Game.Res("Soft"));
        }

        [Fact]
        public void APreviewDroppedOnAnotherBuildingOffersNoAndBuildsNothing()
        {
            var scene = Game.Home();
            var dummy = ShopPreview(scene, "Sawmill");
            // Drops the preview on the Headquarter's position, a cell that is already taken.
            Game.Drag(dummy.Position, scene.MapItems.Buildings["Headquarter"].Position);
            Transform tooltip = dummy.transform.GetChild(0);
            // On a blocked cell the tooltip's first button must be No.
            Assert.Equal("No", tooltip.GetChild(0).name);
            Game.TapTooltip(dummy, "No");
            Assert.DoesNotContain(Locator.Player.Island.Buildings.Values, b => b.DefId == "Sawmill");

            // A tap on empty ground ends the preview.
            Game.Touch(new Vector3(7.5f, 0f, 2.5f));
            // Unity's overloaded == makes a destroyed component compare equal to null, which is
            // why this uses == instead of Assert.Null.
            Assert.True(dummy == null);
        }

        [Fact]
        public void InfoShowsItsRowsAndTheUpgradeDialogsUpgradeAndInstantRaiseTheLevel()
        {
            var scene = Game.Home();
            var hq = scene.MapItems.Buildings["Headquarter"];
            Game.Touch(hq.Position);
            Game.TapTooltip(hq, "Info");
            var info = Game.Dialog<DialogInfo>();
            // The info dialog shows the current Health only. The upgrade dialog below adds the
            // +500 gain the next level brings.
            Assert.Equal("Health: 1000", Game.Text(info, "rowsGrid/Health"));
            Game.Tap(info, "closeButton");

            Game.Touch(hq.Position);
            Game.TapTooltip(hq, "Upgrade");
            var upgrade = Game.Dialog<DialogUpgrade>();
            Assert.Equal("Health: 1000 +500", Game.Text(upgrade, "rowsGrid/Health"));
            // The price label names Soft as Coins. Paying it must leave Soft at exactly 0.
            Assert.Equal("Coins 1000  Wood 500", Game.Text(upgrade, "priceLabel"));
            Game.Tap(upgrade, "upgradeButton");
            Assert.Equal("UpgradeBuilding", Model("Headquarter").State.Id);
            Assert.Equal(0, Game.Res("Soft"));
            // Levels[2] is the level being upgraded to, so its build time is the time waited.
            Game.Wait(BuildingsHelper.GetBuildTime(Locator.Defs.Buildings["Headquarter"].Levels[2]) / 1000f);
            Assert.True(Game.RunUntil(() => Model("Headquarter").State.Id == "Idle"));
            Assert.Equal(2, Model("Headquarter").Level);

            var lab = scene.MapItems.Buildings["Laboratory"];
            int hard = Game.Res("Hard");
            Game.Touch(lab.Position);
            Game.TapTooltip(lab, "Upgrade");
            // The instant path asks for Hard through DialogSpendRealCurrency. Saying yes reaches
            // level 2 and Idle at once, with no waiting.
            Game.Tap(Game.Dialog<DialogUpgrade>(), "instantButton");
            Game.Tap(Game.Dialog<DialogSpendRealCurrency>(), "yesButton");
            Assert.Equal(2, Model("Laboratory").Level);
            Assert.Equal("Idle", Model("Laboratory").State.Id);
            Assert.True(Game.Res("Hard") < hard);
        }

        [Fact]
        public void SpeedupAndCancelEndTheProcessAndADeclinedHardPriceChangesNothing()
        {
            var scene = Game.Home();
            var lab = scene.MapItems.Buildings["Laboratory"];
            Game.Touch(lab.Position);
            Game.TapTooltip(lab, "Upgrade");
            Game.Tap(Game.Dialog<DialogUpgrade>(), "upgradeButton");
            // Snapshot taken after the upgrade was paid, so any later change would come only from
            // the speedup dialogs.
            var spent = Game.Resources();

            Game.Touch(lab.Position);
            Game.TapTooltip(lab, "Speedup");
            // Declining the Hard price must leave the upgrade running and every resource as it
            // was.
            Game.Tap(Game.Dialog<DialogSpendRealCurrency>(), "noButton");
            Assert.Equal("UpgradeBuilding", Model("Laboratory").State.Id);
            Assert.Equal(spent, Game.Resources());

            Game.Touch(lab.Position);
            Game.TapTooltip(lab, "Speedup");
            // Accepting ends the upgrade at once at level 2, paid in Hard.
            Game.Tap(Game.Dialog<DialogSpendRealCurrency>(), "yesButton");
            Assert.Equal("Idle", Model("Laboratory").State.Id);
            Assert.Equal(2, Model("Laboratory").Level);
            Assert.True(Game.Res("Hard") < spent["Hard"]);

            var market = scene.MapItems.Buildings["Market"];
            var before = Game.Resources();
            Game.Touch(market.Position);
            Game.TapTooltip(market, "Upgrade");
            Game.Tap(Game.Dialog<DialogUpgrade>(), "upgradeButton");
            Assert.Equal("UpgradeBuilding", Model("Market").State.Id);
            Game.Touch(market.Position);
            // Cancel returns the Market to Idle at level 1, and resources match the snapshot taken
            // before the upgrade, so the full price comes back.
            Game.TapTooltip(market, "Cancel");
            Assert.Equal("Idle", Model("Market").State.Id);
            Assert.Equal(1, Model("Market").Level);
            Assert.Equal(before, Game.Resources());
        }

        [Fact]
        public void ATrapsDamageRowShowsItsDamagePerHitAndATowersRowItsGain()
        {
            // Reset rather than Home, since only defs are needed and not a scene.
            Game.Reset();
            var rows = new List<LabelData>();
            // Rows reach rows.Add in call order. MineTrap's Damage row is expected as 150 +50, and
            // CannonTower's DamagePerSecond row as 20 +6.
            BuildingUpgradeWindowUtils.CreateBuildingUpgradeLabels(new BuildingModel { DefId = "MineTrap", Level = 1 }, new[] { ClientConst.UpgradeProperty.Damage }, rows.Add);
            BuildingUpgradeWindowUtils.CreateBuildingUpgradeLabels(new BuildingModel { DefId = "CannonTower", Level = 1 }, new[] { ClientConst.UpgradeProperty.DamagePerSecond }, rows.Add);
            Assert.Equal(new[] { "150 +50", "20 +6" }, rows.Select(r => r.CurrentValue + " +" + r.DeltaValue));
        }

        [Fact]
        public void APriceThePlayerCannotPayRunsNothingAndShowsTheNote()
        {
            var scene = Game.Home();
            // With no Soft, the Headquarter upgrade cannot be paid.
            Locator.Player.Resources["Soft"] = 0;
            var hq = scene.MapItems.Buildings["Headquarter"];
            Game.Touch(hq.Position);
            Game.TapTooltip(hq, "Upgrade");
            Game.Tap(Game.Dialog<DialogUpgrade>(), "upgradeButton");
            Assert.Equal("Idle", Model("Headquarter").State.Id);
            // Nothing may start and nothing may be queued. The only effect is the
            // not-enough-resources note on the HUD.
            Assert.False(Locator.Batches.HasChanges);
            Assert.Equal(Locator.I18n.GetLabel("LABELS_NOTE_not_enough_resources"), Game.Text(Locator.GUI.HUD.Current, "noteLabel"));
        }
    }
}
