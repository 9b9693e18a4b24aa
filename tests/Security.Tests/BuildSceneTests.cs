using System.Collections.Generic;
using ClientLogic;
using Scenes.BaseGameScene;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    public class BuildSceneTests
    {
        static void Touch(Vector3 world)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(world);
            Input.Press(screen);
            Engine.RunFrame(0.05f);
            Input.Release(screen);
            Engine.RunFrame(0.05f);
        }

        [Fact]
        public void TheIslandsBuildingsStandOnTheirCellsAndATapSelectsOneWithItsTooltip()
        {
            Game.Reset();
            var scene = Locator.ScenesSwitcher.GetScene<BuildSceneManager>();
            Assert.NotNull(scene);
            foreach (var model in Game.BootedPlayer.Island.Buildings.Values)
            {
                var building = scene.MapItems.Buildings[model.Id];
                Assert.Equal("Behaviours." + Locator.Defs.Buildings[model.DefId].Behaviour, building.GetType().FullName);
                Assert.Equal(model.Level, building.Level);
                TerrainCell cell = scene.Field.GetCell(model.Position.X, model.Position.Y);
                Assert.Same(building, scene.Field.GetObjectOnTile(cell));
                Assert.Equal(BaseTerrainField.GetObjectPosition(cell, building.MapSize), building.Position);
            }

            var hq = scene.MapItems.Buildings["Headquarter"];
            Touch(hq.Position);
            Assert.Same(hq, scene.Camera.SelectedMapItem);
            var items = new List<string>();
            Transform tooltip = hq.transform.GetChild(0);
            for (int i = 0; i < tooltip.childCount; i++)
                items.Add(tooltip.GetChild(i).name);
            Assert.Equal(new[] { "Info", "Upgrade" }, items);

            Touch(new Vector3(7.5f, 0f, 2.5f));
            Assert.Null(scene.Camera.SelectedMapItem);
            Assert.Equal(0, tooltip.childCount);
        }
    }
}
