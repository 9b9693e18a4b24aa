/*
 * Drives the home island's map with touches, drags and two-finger pinches. It checks where
 * buildings end up on the field's cells and how obstacles are cleared and regrow. It also covers
 * collecting from buildings and cargo ships, and how the camera pans, zooms and shakes. Scenarios
 * start from Game.Home and advance time with Game.Wait and RunUntil or with fixed frames of 0.05
 * seconds. Results are read both from the player's models and from the scene's field and camera.
 */
using System.Linq;
using Behaviours;
using ClientLogic;
using GameGUI.Dialogs;
using Shared.Constants;
using Shared.DataModels;
using Shared.StateHelpers;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Moving buildings, clearing and regrowing obstacles, collecting resources and the camera,
    /// from the home island's taps, drags and pinches.
    /// </summary>
    public class HomeIslandFieldTests
    {
        /// <summary>
        /// A ground point with no building, where touches and drags start without hitting anything.
        /// </summary>
        static readonly Vector3 EmptyGround = new Vector3(7.5f, 0f, 2.5f);

        /// <summary>
        /// Runs count frames of 0.05 seconds each, so 5 frames are a quarter of a second of game
        /// time.
        /// </summary>
        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Engine.RunFrame(0.05f);
        }

        /// <summary>
        /// Returns the building behaviour the field has on tile (x, y), or null when the tile is
        /// free.
        /// </summary>
        static MapBuildingBehaviour OnCell(BuildSceneManager scene, int x, int y)
        {
            return scene.Field.GetObjectOnTile(scene.Field.GetCell(x, y));
        }

        [Fact]
        public void ADragMovesTheSelectedBuildingAndADropOnAnotherLeavesItWhereItWas()
        {
            var scene = Game.Home();
            var hq = scene.MapItems.Buildings["Headquarter"];
            // Stored so the test can show that dragging a selected building does not pan the
            // camera.
            Vector3 camera = Camera.main.transform.position;
            // The first touch selects the Headquarter. Only then does the drag move it instead of
            // the camera.
            Game.Touch(hq.Position);
            Game.Drag(hq.Position, hq.Position + new Vector3(3f, 0f, 0f));

            // A 3-unit drag along x moves it from (5, 5) to (8, 5).
            Assert.Equal(8, hq.Model.Position.X);
            Assert.Equal(5, hq.Model.Position.Y);
            // At (8, 5) it also covers tile (11, 8), while (5, 5), its old origin, is now free.
            Assert.Same(hq, OnCell(scene, 11, 8));
            Assert.Null(OnCell(scene, 5, 5));
            Assert.Equal(camera, Camera.main.transform.position);
            Assert.True(Locator.Batches.HasChanges);

            // Dropping on the Vault's cells is refused. The Headquarter stays at (8, 5) in both
            // the model and the behaviour, and the Vault keeps (10, 2).
            Game.Drag(hq.Position, scene.MapItems.Buildings["Vault"].Position);
            Assert.Equal(8, hq.Model.Position.X);
            Assert.Equal(8, hq.X);
            Assert.Equal(5, hq.Y);
            Assert.Same(hq, OnCell(scene, 8, 5));
            Assert.Same(scene.MapItems.Buildings["Vault"], OnCell(scene, 10, 2));
        }

        [Fact]
        public void RemoveClearsAnObstacleForItsCostAndADueRegrowthAddsOneOnAFreeCell()
        {
            var scene = Game.Home();
            var tree = scene.MapItems.Buildings["Tree1"];
            var before = Game.Resources();
            Game.Touch(tree.Position);
            Game.TapTooltip(tree, "Remove");
            var dialog = Game.Dialog<DialogRemoveObstacle>();
            // Clearing this tree costs 50 Soft, shown as Coins, and yields 20 Wood.
            Assert.Equal("Clearing cost: Coins 50", Game.Text(dialog, "priceLabel"));
            Game.Tap(dialog, "yesButton");

            Assert.False(Locator.Player.Island.Buildings.ContainsKey("Tree1"));
            Assert.True(tree == null);
            Assert.Null(OnCell(scene, 5, 12));
            Assert.Equal(before["Soft"] - 50, Game.Res("Soft"));
            Assert.Equal(before["Wood"] + 20, Game.Res("Wood"));
            // The HUD's resource label must show the new amounts.
            Assert.Contains("Coins " + Game.Res("Soft") + "  Wood " + Game.Res("Wood"), Game.Text(Locator.GUI.HUD.Current, "playerResources"));

            // Ids of the obstacles present now, so the one that regrows can be told apart.
            var obstacles = Locator.Player.Island.Buildings.Values.Where(b => Obstacles.Contains(b.DefId)).Select(b => b.Id).ToList();
            // ObstacleRegrowDelay is passed to Wait unchanged, so it is in Wait's seconds.
            Game.Wait(Locator.Defs.GlobalMap.Options.ObstacleRegrowDelay);
            Assert.True(Game.RunUntil(() => Locator.Player.Island.Buildings.Values.Count(b => Obstacles.Contains(b.DefId)) > obstacles.Count));
            // Exactly one new obstacle must appear, and the field must hold its behaviour on the
            // model's cell.
            BuildingModel grown = Locator.Player.Island.Buildings.Values.Single(b => Obstacles.Contains(b.DefId) && !obstacles.Contains(b.Id));
            Assert.Same(scene.MapItems.Buildings[grown.Id], OnCell(scene, grown.Position.X, grown.Position.Y));
        }

        [Fact]
        public void CollectAddsTheProductionUpToTheFreeStorageAndAFullStorageShowsTheNote()
        {
            var scene = Game.Home();
            var market = (PickBuildingBehaviour)scene.MapItems.Buildings["Market"];
            int max = ResourcesHelper.GetMaxResource(Locator.Player, "Soft");
            // Leaves room for just 30 Soft.
            Locator.Player.Resources["Soft"] = max - 30;
            // After 600 seconds the Market holds 33 Soft: 30 fit the storage and 3 stay on the
            // building to pick later.
            Game.Wait(600);
            Game.Touch(market.Position);
            Game.TapTooltip(market, "Collect");
            Assert.Equal(max, Game.Res("Soft"));
            Assert.Equal(3, BuildingsHelper.GetResourcesToPick(market.Model, Locator.Timer.ServerTime)[0].ResourceValue);

            // A tap on the selected building ends the selection; the next one is its click.
            Game.Touch(market.Position);
            Game.Touch(market.Position);
            // With the storage full, the click collects nothing and the HUD shows the no-space
            // note.
            Assert.Equal(max, Game.Res("Soft"));
            Assert.Equal(Locator.I18n.GetLabel("LABELS_NOTE_no_space"), Game.Text(Locator.GUI.HUD.Current, "noteLabel"));
        }

        [Fact]
        public void ACargoShipFliesInForAHeldBaseAndItsTapCollectsWhatTheBaseMadeUpToTheStorage()
        {
            Game.Home();
            var island = Locator.Player.GlobalMap.IslandsData["1006"];
            // Marks island 1006 as held by the player, with its timed status started an hour ago
            // (3600 × 1000 ms), so it has output to ship.
            island.OwnerType = "player";
            island.TimedStatus.StartTime = Locator.Timer.ServerTime - 3600 * 1000;
            // Reloads the build scene so its cargo ships are created from the changed map, then
            // waits until the preloader is gone.
            Locator.ScenesSwitcher.SwitchScene(ScenesSwitcher.SCENES.BuildScene);
            Assert.True(Game.RunUntil(() => Locator.GUI.Preloader == null));
            var scene = Locator.ScenesSwitcher.GetScene<BuildSceneManager>();

            // One ship per resource, in the order Soft then Wood.
            Assert.Equal(new[] { "Soft", "Wood" }, scene.CargoShips.Select(s => s.ResourceType));
            CargoShipBehaviour ship = scene.CargoShips[0];
            // A ship can be tapped once it sits at its landing point.
            Assert.True(Game.RunUntil(() => ship.Position == ship.LandPoint.position));
            // Storage for 20 of the 50: the ship stays with the rest.
            int max = ResourcesHelper.GetMaxResource(Locator.Player, "Soft");
            Locator.Player.Resources["Soft"] = max - 20;
            Game.Touch(ship.Position);
            Assert.Equal(max, Game.Res("Soft"));
            // Of the 50, 30 remain on the base.
            Assert.Equal(30, CargoShipsHelper.GetBasesAccumulatedSoft(Locator.Player, Locator.Timer.ServerTime));
            Frames(5);
            // With cargo still left, the ship stays landed.
            Assert.Equal(ship.LandPoint.position, ship.Position);

            Locator.Player.Resources["Soft"] = 0;
            // Two taps collect the remaining 30. The ship is then destroyed, and a frame later
            // only one ship is left in CargoShips.
            Game.Touch(ship.Position);
            Game.Touch(ship.Position);
            Assert.Equal(30, Game.Res("Soft"));
            Assert.True(Game.RunUntil(() => ship == null));
            Frames(1);
            Assert.Single(scene.CargoShips);
        }

        [Fact]
        public void ADragOnTheGroundPansTheCameraAndALongOneStopsAtTheIslandsEdge()
        {
            Game.Home();
            Transform camera = Camera.main.transform;
            Vector3 start = camera.position;
            // It coasts on a little after the finger lifts, then stops.
            Game.Drag(EmptyGround, EmptyGround + new Vector3(0.8f, 0f, 0f));
            Frames(5);
            float x = camera.position.x;
            Assert.InRange(x, start.x - 1.2f, start.x - 0.8f);
            Assert.Equal(start.z, camera.position.z, 3);
            Frames(5);
            // Five more frames must leave x unchanged, so the coasting has ended.
            Assert.Equal(x, camera.position.x);

            // A 100-unit drag is stopped at x = 0, and a second one in the same direction cannot
            // pass it.
            Game.Drag(EmptyGround, EmptyGround + new Vector3(100f, 0f, 0f));
            Frames(5);
            Assert.Equal(0f, camera.position.x, 3);
            Game.Drag(EmptyGround, EmptyGround + new Vector3(100f, 0f, 0f));
            Frames(5);
            Assert.Equal(0f, camera.position.x, 3);
        }

        [Fact]
        public void ACurrentCameraStateReplacedUnderItsNameHandsOverToTheNewOne()
        {
            Game.Home();
            var state = new Scenes.BuildScene.BuildCameraControllerState();
            // Adding a state under an existing name, with true as the last argument, must make the
            // new state current.
            Locator.Camera.AddState("IslandCamera", state, true);
            Assert.Same(state, Locator.Camera.State);
        }

        /// <summary>
        /// Puts two touches on either side of a centre point over three frames. The first frame has
        /// them 100 px out on each side, then two frames at 100 × factor. The touches are held on
        /// frames 0 and 1 and lifted on frame 2. For example, factor 1.25 spreads them from 100 to
        /// 125 px.
        /// </summary>
        static void Pinch(float factor)
        {
            var center = new Vector3(640f, 400f, 0f);
            for (int i = 0; i <= 2; i++)
            {
                var offset = new Vector3(100f * (i == 0 ? 1f : factor), 0f, 0f);
                Input.SetTouch(0, center - offset, i < 2);
                Input.SetTouch(1, center + offset, i < 2);
                Engine.RunFrame(0.05f);
            }
        }

        [Fact]
        public void APinchZoomsWithinItsLimitsAndScalesTheTooltipsAndAnExplosionShakesTheCamera()
        {
            var scene = Game.Home();
            Transform camera = Camera.main.transform;
            float height = camera.position.y;
            var hq = scene.MapItems.Buildings["Headquarter"];
            Pinch(1.25f);
            // Zoom follows the spread: the height becomes height / 1.25. The tooltip scales to the
            // matching 0.8.
            Assert.Equal(height / 1.25f, camera.position.y, 3);
            Assert.Equal(0.8f, hq.transform.GetChild(0).localScale.x, 3);
            // Pinches add up. From height / 1.25, a further ×4 would give height / 5, which is
            // clamped to height × 0.5, with a tooltip scale of 0.5.
            Pinch(4f);
            Assert.Equal(height * 0.5f, camera.position.y, 3);
            Assert.Equal(0.5f, hq.transform.GetChild(0).localScale.x, 3);
            // Spreading by 0.1 would give height × 5, which is clamped to height × 1.5. The
            // tooltip scale stops at 1, so it follows the height ratio only up to 1.
            Pinch(0.1f);
            Assert.Equal(height * 1.5f, camera.position.y, 3);
            Assert.Equal(1f, hq.transform.GetChild(0).localScale.x, 3);

            Vector3 rest = camera.position;
            // An explosion moves the camera on the next frame. Within six more frames it must be
            // back at exactly its resting position.
            hq.ExplodeExternal();
            Engine.RunFrame(0.05f);
            Assert.NotEqual(rest, camera.position);
            Frames(6);
            Assert.Equal(rest, camera.position);
        }
    }
}
