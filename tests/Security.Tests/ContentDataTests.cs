/*
 * Checks the shipped definition tables and dictionary against the code that uses them. It loads
 * every file under the output Defs folder as a table named after the file, locks the result and
 * round-trips it through the binary format. It scans the source tree for label keys and checks
 * ids, behaviour types and cross-table limits. It also checks that the default buildings fit on
 * free, non-overlapping cells of the home island. Tests that change Application.systemLanguage put
 * it back, because the other tests read labels in English.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Shared.Definitions;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    public class ContentDataTests
    {
        static string DefsDir { get { return Path.Combine(AppContext.BaseDirectory, "Defs"); } }

        /// <summary>
        /// Climbs parent folders from the test output until one holds src/Security.csproj, so the
        /// label scan reads the source files rather than anything copied into the output.
        /// </summary>
        static string SrcDir()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "Security.csproj")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "src");
        }

        static DefinitionsHolder Parsed()
        {
            var defs = new DefinitionsHolder();
            // Each file name without its extension becomes the table name, so Buildings.csv fills
            // the Buildings table.
            foreach (string file in Directory.GetFiles(DefsDir))
                defs.Parse(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
            return defs;
        }

        [Fact]
        public void I18nTakesTheDeviceLanguageColumn()
        {
            // The I18n constructor reads this value, so it has to be set before the object is
            // built.
            Application.systemLanguage = SystemLanguage.Russian;
            try
            {
                var i18n = new Settings.I18n();
                Assert.Equal("Russian", i18n.Language);
                Assert.Equal("ч", i18n.DefaultLabels["LABELS_TIME_ABBR_hours"]);
                // GetBuildingName prefixes the id, so "Headquarter" is looked up as
                // BUILDING_NAME_Headquarter in the default labels until a dictionary is parsed.
                Assert.Equal(i18n.DefaultLabels["BUILDING_NAME_Headquarter"], i18n.GetBuildingName("Headquarter"));
                Assert.Equal(i18n.DefaultLabels["RESOURCE_Soft"], i18n.Get("RESOURCE_Soft"));

                // Once the dictionary CSV is parsed, lookups come from its Russian column instead
                // of the built-in defaults.
                i18n.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Settings", "Dictionary.csv")));
                Assert.Equal("Штаб", i18n.GetBuildingName("Headquarter"));
                Assert.Equal("{0}: строительство завершено.\nВозвращайтесь!", i18n.GetLabel("LABELS_NOTIFICATIONS_build_complete_message"));
            }
            finally
            {
                Application.systemLanguage = SystemLanguage.English;
            }
        }

        [Fact]
        public void EveryTableParsesLocksAndRoundTrips()
        {
            // Adding or removing a table file under Defs changes this count.
            Assert.Equal(22, Directory.GetFiles(DefsDir).Length);
            var defs = Parsed();
            defs.Lock();
            Assert.True(defs.GlobalMap.Options.MaxObstacles > 0);
            Assert.Equal(3, defs.DialogsItems.BuildShopItems.Count);

            // Serializes, reads the bytes into a new holder and serializes that again. Any field
            // that is written but not read back, or read in another order, shows up as a byte
            // difference.
            var stream = new MemoryStream();
            defs.Serialize(new BinaryWriter(stream));
            var copy = new DefinitionsHolder();
            copy.Deserialize(new BinaryReader(new MemoryStream(stream.ToArray())));
            var again = new MemoryStream();
            copy.Serialize(new BinaryWriter(again));
            Assert.Equal(stream.ToArray(), again.ToArray());
        }

        [Fact]
        public void EveryIdAndLabelTheCodeNamesIsPresent()
        {
            string src = SrcDir();
            var keys = new HashSet<string>();
            // Only the first comma-separated field of each dictionary line is kept, because the
            // key column is all this check needs.
            foreach (string line in File.ReadAllLines(Path.Combine(src, "Resources", "Settings", "Dictionary.csv")))
                keys.Add(line.Split(',')[0]);
            // A quoted literal that ends in an underscore is skipped. Every other quoted LABELS_
            // literal in the source must be a whole key of the dictionary.
            foreach (string file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
                foreach (Match m in Regex.Matches(File.ReadAllText(file), "\"(LABELS_[A-Za-z0-9_]*)\""))
                    if (!m.Groups[1].Value.EndsWith("_"))
                        Assert.True(keys.Contains(m.Groups[1].Value), m.Groups[1].Value);

            var defs = Parsed();
            defs.Lock();
            foreach (string id in new[] { "Headquarter", "Laboratory", "Vault", "Platz", "Tradeship", "Battleship", "Observatory", "Tree", "Rock", "Bush" })
                defs.GetById<BuildingDef>(id);
            foreach (string id in new[] { "Rifleman", "Tank" })
                defs.GetById<UnitDef>(id);
            // Each named weapon must have at least three levels, and the id is reported when it
            // fails.
            foreach (string id in new[] { "Artillery", "Flare", "Medkit", "Airstrike", "Mine", "TankMine", "Freeze" })
                Assert.True(defs.GetById<WeaponDef>(id).Levels.Count >= 3, id);
            // The model of each listed island must have a view of its own in IslandsViews.
            foreach (string id in new[] { "1001", "1003", "1006" })
                Assert.True(defs.GlobalMap.IslandsViews.ContainsKey(defs.GlobalMap.Islands[id].Model), id);
            Assert.Equal(1, defs.DefaultBuildings["Headquarter"].Level);

            // Behaviour names are resolved by reflection in the assembly that holds
            // DefinitionsHolder: Behaviours.<name> for buildings and Behaviours.Weapons.<name> for
            // weapons.
            Assembly game = typeof(DefinitionsHolder).Assembly;
            // The != in the HQ check works as an exclusive or. Tree is an obstacle, so no HQ level
            // may list it; Vault is not, so every HQ level must list it.
            foreach (var building in defs.Buildings.Values)
            {
                Assert.True(keys.Contains("BUILDING_NAME_" + building.DefId), building.DefId);
                Assert.True(game.GetType("Behaviours." + building.Behaviour) != null, building.Behaviour);
                // Every HQ level lists every building but the obstacles.
                foreach (var level in defs.HQLevels.Values)
                    Assert.True(level.Buildings.ContainsKey(building.DefId) != Shared.Constants.Obstacles.Contains(building.DefId), building.DefId);
            }
            // For each Platz level that the Battleship also has, Energy times HousingSpace must
            // fit the Battleship's StartingEnergy at that level. For example, 4 energy times 20
            // housing needs at least 80. Platz levels the Battleship lacks are skipped.
            foreach (var unit in defs.Units.Values)
            {
                Assert.True(keys.Contains("UNIT_NAME_" + unit.DefId), unit.DefId);
                // A full dropship of the unit can land on the battleship's energy at each level.
                foreach (var level in defs.Buildings["Platz"].Levels)
                    if (defs.Buildings["Battleship"].Levels.ContainsKey(level.Key))
                        Assert.True(unit.Energy * level.Value.HousingSpace <= defs.Buildings["Battleship"].Levels[level.Key].StartingEnergy, unit.DefId + " " + level.Key);
            }
            // Every build-shop tab key needs a TAB_NAME_ label.
            foreach (var tab in defs.DialogsItems.BuildShopItems)
                Assert.True(keys.Contains("TAB_NAME_" + tab.Key), tab.Key);
            foreach (var weapon in defs.Weapons.Values)
            {
                Assert.True(keys.Contains("PROJECTILE_NAME_" + weapon.DefId), weapon.DefId);
                Assert.True(game.GetType("Behaviours.Weapons." + weapon.Behaviour) != null, weapon.Behaviour);
            }
        }

        [Fact]
        public void DefaultBuildingsStandOnFreeCellsOfTheHomeIsland()
        {
            var defs = Parsed();
            // Placement is checked against the view of island 1001's model.
            var view = defs.GlobalMap.IslandsViews[defs.GlobalMap.Islands["1001"].Model];
            var placed = new List<DefaultBuildingDef>();
            foreach (var item in defs.DefaultBuildings.Values)
            {
                var def = defs.Buildings[item.DefId];
                // A building fits when its far edge reaches at most the view's edge. With Width 40
                // and MapW 3, X 37 fits (37+3=40) and X 38 does not.
                Assert.True(item.X >= 0 && item.Y >= 0 && item.X + def.MapW <= view.Width && item.Y + def.MapH <= view.Height, item.Id);
                // Every cell the building covers must be buildable. BuildGridCells is indexed by x
                // first, then y.
                for (int x = item.X; x < item.X + def.MapW; x++)
                    for (int y = item.Y; y < item.Y + def.MapH; y++)
                        Assert.True(view.BuildGridCells[x][y], item.Id);
                foreach (var other in placed)
                {
                    var otherDef = defs.Buildings[other.DefId];
                    // Two rectangles overlap only when each one starts before the other ends on
                    // both axes. Other at X 0 with MapW 2 against item at X 2 gives 2 > 2, which
                    // is false, so buildings that only touch edges are allowed.
                    Assert.False(other.X + otherDef.MapW > item.X && other.X < item.X + def.MapW
                        && other.Y + otherDef.MapH > item.Y && other.Y < item.Y + def.MapH, item.Id + " " + other.Id);
                }
                // Each building is compared only with those placed before it, so every pair is
                // checked once.
                placed.Add(item);
            }
        }
    }
}
