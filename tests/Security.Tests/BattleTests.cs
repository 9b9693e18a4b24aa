/*
 * Plays whole battles through the real scene flow and checks the units, the buildings, the
 * battleship and the home island afterwards. Attack sets up each battle: starting from Home, it
 * hires riflemen into Platz1, scouts the island, removes the target's buildings that the predicate
 * rejects and waits until the battle runs. Fight then advances the engine in fixed frames of 0.05
 * seconds until a condition holds. Land, Hud and GoHome wrap the HUD taps and the return to the
 * build scene. All state lives in the static Locator and the engine, so each test rebuilds it
 * through Attack.
 */
using System;
using System.Linq;
using System.Reflection;
using Behaviours;
using ClientLogic;
using GameGUI.Dialogs.BattleWinLoose;
using GameGUI.HUD;
using GameGUI.Widgets;
using Shared.Args;
using Shared.DataModels;
using UnityEngine;
using Views;
using Xunit;
using static Security.Tests.Game;

namespace Security.Tests
{
    /// <summary>
    /// Battles from the scout scene's Attack: landing, fighting, the battleship's weapons, and the
    /// result the home island gets.
    /// </summary>
    public class BattleTests
    {
        /// <summary>
        /// A new player with a Platz of riflemen scouts the island, keeps only some of its
        /// buildings, and taps the scout HUD's Attack.
        /// </summary>
        static BattleSceneManager Attack(string islandId, Func<BuildingModel, bool> keep)
        {
            Home();
            // The hire must succeed; without riflemen in Platz1 there would be nothing to land.
            Assert.Equal(Shared.Constants.ExecutionResult.Ok, Run("HireReinforceCommand", Args("buildingID", "Platz1", "unitDefId", "Rifleman")).GetResult());
            var scout = GlobalMapTests.Scout(islandId, "scoutButton");
            // The buildings are copied to a list so that entries can be removed while the loop
            // runs; they are removed from the scouted owner's model before Attack, so the battle
            // is built without them.
            foreach (var building in scout.TargetData.Owner.Island.Buildings.Values.ToList())
                if (!keep(building))
                    scout.TargetData.Owner.Island.Buildings.Remove(building.Id);
            Tap(Locator.GUI.HUD.Current, "attackButton");
            // Waits for the battle scene to be current and for the preloader to be gone before the
            // scene is fetched.
            Assert.True(RunUntil(() => Locator.ScenesSwitcher.CurrentScene is BattleSceneManager && Locator.GUI.Preloader == null));
            var scene = Locator.ScenesSwitcher.GetScene<BattleSceneManager>();
            Assert.True(Fight(() => scene.InBattle));
            return scene;
        }

        /// <summary>
        /// Runs battle frames until the condition holds; false after three minutes of battle.
        /// </summary>
        static bool Fight(Func<bool> condition)
        {
            // 3600 frames of 0.05 s make 180 s. The condition is checked once more on return, so
            // the result reflects the last frame even when the cap is reached.
            for (int frame = 0; frame < 3600 && !condition(); frame++)
                Engine.RunFrame(0.05f);
            return condition();
        }

        static HUDBattleScene Hud
        {
            // The cast fails if the current HUD is not the battle HUD.
            get { return (HUDBattleScene)Locator.GUI.HUD.Current; }
        }

        /// <summary>
        /// The Platz1 dropship's icon, then that shore cell of the landing grid.
        /// </summary>
        static void Land(BattleSceneManager scene, int shoreY)
        {
            // Tapping the icon selects the dropship; touching a cell then lands it there, for
            // example "IslandGrid/Shore_0_5" when shoreY is 5.
            Tap(Hud, "battleDropshipsGrid/Platz1");
            Touch(Child(scene, "IslandGrid/Shore_0_" + shoreY).position);
        }

        static void GoHome()
        {
            Tap(Dialog<DialogBattleWinLoose>(), "homeButton");
            // Returns only once the build scene is current and its preloader has closed.
            Assert.True(RunUntil(() => Locator.ScenesSwitcher.CurrentScene is BuildSceneManager && Locator.GUI.Preloader == null));
        }

        [Fact]
        public void LandedUnitsDestroyAnUndefendedTargetAndTheVictoryPaysAtHome()
        {
            // Only the Headquarter is kept, so nothing defends it.
            var scene = Attack("1002", b => b.DefId == "Headquarter");
            int hard = Res("Hard");
            // The reward is read before the fight, so it can be compared with the gems gained at
            // home.
            int reward = Locator.Player.GlobalMap.IslandsData["1002"].Rewards.Resources["Hard"];
            Land(scene, 5);
            // The battleship starts with 10 energy, and the landing costs 5 of it.
            Assert.Equal(10 - 5, scene.Units.Battleship.Energy);
            Assert.Equal("Energy 5", Text(Hud, "battleshipProjectilesGrid/099_BattleshipEnergyIcon/label"));
            var units = scene.Units.Dropships["Platz1"].Units;
            var hq = scene.MapItems.Buildings["Headquarter"];
            // Waits until every unit has landed and the Headquarter has taken damage.
            Assert.True(Fight(() => units.All(u => u.IsLanded) && hq.CurrentHP < hq.MaxHP));
            // A rifleman's view has no spawn pivots: it has no barrels to count.
            Assert.Equal(0, units[0].BarrelAmount);

            Assert.True(Fight(() => Dialog<DialogBattleWinLoose>() != null));
            Assert.True(hq.IsDestroyed);
            Assert.Equal("Victory", Text(Dialog<DialogBattleWinLoose>(), "resultLabel"));
            Assert.Equal("Rewards: Gems " + reward, Text(Dialog<DialogBattleWinLoose>(), "rewardsLabel"));
            GoHome();
            // The victory credits exactly the island's Hard reward, the island becomes the
            // player's, and Platz1 gets all 5 riflemen back.
            Assert.Equal(hard + reward, Res("Hard"));
            Assert.Equal("player", Locator.Player.GlobalMap.IslandsData["1002"].OwnerType);
            Assert.Equal(5, Locator.Player.Island.Buildings["Platz1"].UnitsNum);
        }

        [Fact]
        public void ARivalsTowerHurtsAUnitInRangeAndNotOneOutOfIt()
        {
            // All buildings are kept, including the island's two traps.
            var scene = Attack("1003", b => true);
            Assert.Equal(2, scene.MapItems.Buildings.Values.Count(b => b is TrapsBuildingBehaviour));
            var tower = scene.MapItems.Buildings["CannonTower1"];
            var units = scene.Units.Dropships["Platz1"].Units;
            // The test expects the tower's range to lie between these offsets: 3 units away is
            // inside it and 9 units is outside it.
            Vector3 near = tower.Position + new Vector3(3f, 0f, 0f);
            Vector3 far = tower.Position + new Vector3(9f, 0f, 0f);
            units[0].StartLanding(near, near);
            units[1].StartLanding(far, far);
            // One frame lets both landings begin before the units are deactivated.
            Engine.RunFrame(0.05f);
            units[0].Deactivate();
            units[1].Deactivate();

            Assert.True(Fight(() => units[0].CurrentHP < units[0].MaxHP));
            // The result is not checked: this only gives the tower time to fire at unit 1 too, if
            // it could reach it.
            Fight(() => units[0].IsDestroyed);
            Assert.Equal(units[1].MaxHP, units[1].CurrentHP);

            // Taken off the scene, the tower and a trap no longer listen for the battle's start.
            var trap = scene.MapItems.Buildings.Values.First(b => b is TrapsBuildingBehaviour);
            tower.Uninit();
            trap.Uninit();
            // OnBattleStarted is a private instance field of BaseGameSceneManager, read by
            // reflection so that its subscribers can be listed through GetInvocationList.
            var started = (EventHandler)typeof(BaseGameSceneManager).GetField("OnBattleStarted", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene);
            Assert.DoesNotContain(tower, started.GetInvocationList().Select(d => d.Target));
            Assert.DoesNotContain(trap, started.GetInvocationList().Select(d => d.Target));
        }

        [Fact]
        public void AUnitWithNoTargetLeftGoesIdle()
        {
            var scene = Attack("1002", b => b.DefId == "Headquarter");
            Land(scene, 5);
            var units = scene.Units.Dropships["Platz1"].Units;
            var hq = scene.MapItems.Buildings["Headquarter"];
            // Waits until every unit targets the Headquarter, then destroys it from outside the
            // fight.
            Assert.True(Fight(() => units.All(u => u.AttackTarget == hq)));
            hq.ExplodeExternal();

            Assert.True(Fight(() => Dialog<DialogBattleWinLoose>() != null));
            // Positions are recorded after the result dialog opens, then 20 more frames (one
            // second) must leave every unit in place, idle and without a path.
            var positions = units.Select(u => u.Position).ToList();
            for (int frame = 0; frame < 20; frame++)
                Engine.RunFrame(0.05f);
            Assert.Equal(positions, units.Select(u => u.Position).ToList());
            Assert.All(units, u => Assert.Equal(ViewState.AnimationType.Idle, u.View.Body));
            Assert.All(units, u => Assert.Null(u.NavAgent.Path));
        }

        [Fact]
        public void TheBattleshipFiresForItsEnergyAndNotWithoutIt()
        {
            var scene = Attack("1002", b => b.DefId == "Headquarter");
            var ship = scene.Units.Battleship;
            var hq = scene.MapItems.Buildings["Headquarter"];
            // The widget is fetched so that its state can be checked after the energy changes.
            var icon = Child(Hud, "battleshipProjectilesGrid/010_BattleshipEnergyIcon").GetComponent<WidgetBattleshipProjectileIcon>();
            Tap(Hud, "battleshipProjectilesGrid/010_BattleshipEnergyIcon");
            Touch(hq.Position);
            // The artillery shot at the Headquarter takes 3 of the 10 energy.
            Assert.Equal(10 - 3, ship.Energy);
            Assert.Equal(WidgetBattleshipProjectileIcon.States.Selected, icon.State);
            Assert.Equal("Artillery 4", Text(Hud, "battleshipProjectilesGrid/010_BattleshipEnergyIcon/label"));
            Assert.True(Fight(() => hq.CurrentHP < hq.MaxHP));
            // The Headquarter is expected to lose 100 of its 1000 HP to the shot; the value is
            // truncated to an int before the comparison.
            Assert.Equal(1000 - 100, (int)(float)hq.CurrentHP);

            Land(scene, 5);
            // Landing takes 5 of the remaining 7, leaving 2, which is too little for artillery at
            // 3, so the icon is disabled.
            Assert.Equal(7 - 5, ship.Energy);
            Assert.Equal(WidgetBattleshipProjectileIcon.States.Disabled, icon.State);
            Tap(Hud, "battleshipProjectilesGrid/010_BattleshipEnergyIcon");
            // Tapping the disabled icon must not select the battleship, and the direct calls must
            // refuse too, leaving the energy at 2.
            Assert.False(Hud.BattleshipSelected);
            Assert.False(ship.SelectProjectile("Artillery"));
            Assert.False(ship.Launch(hq.Position));
            Assert.Equal(2, ship.Energy);
        }

        [Fact]
        public void ARetreatEndsInALossThatKeepsTheUnitsNotKilled()
        {
            var scene = Attack("1003", b => true);
            Land(scene, 5);
            var units = scene.Units.Dropships["Platz1"].Units;
            // The retreat comes only after a loss, so that the Defeat count below is above zero.
            Assert.True(Fight(() => units.Any(u => u.IsDestroyed)));
            Tap(Hud, "pivotRetreat/button_retreat");

            Assert.True(Fight(() => Dialog<DialogBattleWinLoose>() != null));
            int lost = units.Count(u => u.IsDestroyed);
            Assert.True(lost < units.Count);
            // At the end, each unit has either died or retreated, and at least one is still alive.
            Assert.All(units, u => Assert.True(u.IsDestroyed || u.IsRetreated));
            Assert.Equal("Defeat", Text(Dialog<DialogBattleWinLoose>(), "resultLabel"));
            Assert.Equal("Units lost: Rifleman " + lost, Text(Dialog<DialogBattleWinLoose>(), "lostUnitsLabel"));
            GoHome();
            // Platz1 keeps its 5 riflemen minus those killed, and the island stays with its pvp
            // owner.
            Assert.Equal(5 - lost, Locator.Player.Island.Buildings["Platz1"].UnitsNum);
            Assert.Equal("pvp", Locator.Player.GlobalMap.IslandsData["1003"].OwnerType);
        }
    }
}
