/*
 * Checks that the home island's scene places every building of the player model: its behaviour
 * type, its level, and its tile and position on the field. Touching the Headquarter selects it and
 * shows its tooltip items, and touching an empty point clears the selection and the tooltip.
 */
using System.Collections.Generic;
using ClientLogic;
using Scenes.BaseGameScene;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    public class BuildSceneTests
    {
        [Fact]
        public void TheIslandsBuildingsStandOnTheirCellsAndATapSelectsOneWithItsTooltip()
        {
            var scene = Game.Home();
            Assert.NotNull(scene);
            foreach (var model in Locator.Player.Island.Buildings.Values)
            {
                var building = scene.MapItems.Buildings[model.Id];
                // A building's behaviour class must be the one named in its def, under the
                // Behaviours namespace.
                Assert.Equal("Behaviours." + Locator.Defs.Buildings[model.DefId].Behaviour, building.GetType().FullName);
                Assert.Equal(model.Level, building.Level);
                TerrainCell cell = scene.Field.GetCell(model.Position.X, model.Position.Y);
                Assert.Same(building, scene.Field.GetObjectOnTile(cell));
                // The world position must match what BaseTerrainField computes from the cell and
                // the building's map size.
                Assert.Equal(BaseTerrainField.GetObjectPosition(cell, building.MapSize), building.Position);
            }

            var hq = scene.MapItems.Buildings["Headquarter"];
            Game.Touch(hq.Position);
            Assert.Same(hq, scene.Camera.SelectedMapItem);
            var items = new List<string>();
            Transform tooltip = hq.transform.GetChild(0);
            for (int i = 0; i < tooltip.childCount; i++)
                items.Add(tooltip.GetChild(i).name);
            Assert.Equal(new[] { "Info", "Upgrade" }, items);

            // The test expects no building at this point, so the touch deselects and the tooltip
            // loses its items.
            Game.Touch(new Vector3(7.5f, 0f, 2.5f));
            Assert.Null(scene.Camera.SelectedMapItem);
            Assert.Equal(0, tooltip.childCount);
        }
    }
}
