/*
 * Checks DefinitionsHolder on small in-memory tables. It covers how the CSV reader turns header
 * and continuation rows into per-level data, filling a table from JSON, a byte-exact binary round
 * trip, and locking that makes nested collections read-only. It also checks loading global map
 * settings and splitting CSV rows. Parsed builds the shared Buildings, HQLevels and two trade
 * tables that most of the tests start from.
 */
using System;
using System.IO;
using Common;
using Shared.Definitions;
using Xunit;

namespace Security.Tests
{
    public class DefinitionsTests
    {
        /// <summary>
        /// The first header row names the columns, and a blank cell continues the column to its
        /// left; the second row gives subkeys. So BuildCost holds Soft and Wood, and Weapons holds
        /// items 0 and 1. A row with an empty DefId adds the next level of the entry above: Tower
        /// gets levels 1 to 3 with BuildTimeS 30, 60 and 90, while Vault gets one level.
        /// </summary>
        const string BUILDINGS =
            "DefId,Behaviour,MapW,BuildCost,,Weapons,,BuildTimeS\n" +
            ",,,Soft,Wood,0,1,\n" +
            "Tower,ArmedBuildingBehaviour,2,100,,Cannon,Flame,30\n" +
            ",,,200,50,,,60\n" +
            ",,,400,100,,,90\n" +
            "Vault,VaultBuildingBehaviour,3,10,,,,5\n";

        static DefinitionsHolder Parsed()
        {
            var defs = new DefinitionsHolder();
            defs.Parse("Buildings", BUILDINGS);
            // HQLevels is JSON keyed by level number. Level 2 lists Tower at level 2 and Vault at
            // level 1.
            defs.Parse("HQLevels", "{\"1\": {\"Buildings\": {\"Tower\": 1}}, \"2\": {\"Buildings\": {\"Tower\": 2, \"Vault\": 1}}}");
            defs.Parse("TradeIslands", "Id\nid\n");
            defs.Parse("TradeContracts", "Id\nid\n");
            return defs;
        }

        [Fact]
        public void ParseCsvContinuesTheEntryAboveAsItsNextLevels()
        {
            var defs = Parsed();

            // Table keys keep the order of the rows in the file.
            Assert.Equal(new[] { "Tower", "Vault" }, defs.Buildings.Keys);
            var tower = defs.Buildings["Tower"];
            Assert.Equal("ArmedBuildingBehaviour", tower.Behaviour);
            Assert.Equal(2, tower.MapW);
            Assert.Equal(new[] { "Cannon", "Flame" }, tower.Weapons);
            Assert.Equal(3, tower.Levels.Count);
            Assert.Equal(100, tower.Levels[1].BuildCost["Soft"]);
            // An empty cell leaves the key out instead of storing zero. That is why level 1 has a
            // Soft cost but no Wood.
            Assert.False(tower.Levels[1].BuildCost.ContainsKey("Wood"));
            Assert.Equal(50, tower.Levels[2].BuildCost["Wood"]);
            Assert.Equal(90, tower.Levels[3].BuildTimeS);
            Assert.Single(defs.Buildings["Vault"].Levels);
        }

        [Fact]
        public void ParseJsonFillsItsTable()
        {
            var defs = Parsed();

            Assert.Equal(2, defs.HQLevels.Count);
            Assert.Equal(1, defs.HQLevels[2].Buildings["Vault"]);
        }

        [Fact]
        public void SerializeThenDeserializeGivesTheSameTables()
        {
            var defs = Parsed();
            var stream = new MemoryStream();
            defs.Serialize(new BinaryWriter(stream));

            var copy = new DefinitionsHolder();
            copy.Deserialize(new BinaryReader(new MemoryStream(stream.ToArray())));

            // The copy answers GetById without being locked.
            var tower = copy.GetById<BuildingDef>("Tower");
            Assert.Equal("ArmedBuildingBehaviour", tower.Behaviour);
            Assert.Equal(new[] { "Cannon", "Flame" }, tower.Weapons);
            Assert.Equal(400, tower.Levels[3].BuildCost["Soft"]);
            Assert.Equal(100, tower.Levels[3].BuildCost["Wood"]);
            Assert.Equal(60, tower.Levels[2].BuildTimeS);
            Assert.Equal(2, copy.HQLevels[2].Buildings["Tower"]);
            var again = new MemoryStream();
            copy.Serialize(new BinaryWriter(again));
            // Serializing the copy must give exactly the first bytes, which proves no field is
            // lost or reordered by the round trip.
            Assert.Equal(stream.ToArray(), again.ToArray());
        }

        [Fact]
        public void LockMakesALaterChangeThrow()
        {
            var defs = Parsed();
            defs.Lock();

            // Locking freezes the table itself and the collections inside its entries: a level's
            // cost dictionary and the weapons list. Each change throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => defs.Buildings.Add("Lab", new BuildingDef()));
            Assert.Throws<InvalidOperationException>(() => defs.Buildings["Tower"].Levels[1].BuildCost["Soft"] = 1);
            Assert.Throws<InvalidOperationException>(() => defs.Buildings["Tower"].Weapons.Add("Rocket"));
            // GetUntypedBy returns the same instance that the typed table holds.
            Assert.Same(defs.Buildings["Vault"], defs.GetUntypedBy("Vault"));

            // A holder given only the shipped Buildings.csv, without the trade tables, still locks
            // and resolves Headquarter.
            var withoutTrade = new DefinitionsHolder();
            withoutTrade.Parse("Buildings", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Defs", "Buildings.csv")));
            withoutTrade.Lock();
            Assert.NotNull(withoutTrade.GetUntypedBy("Headquarter"));
        }

        [Fact]
        public void GlobalMapSettingsLoadTheirTerritoriesAndLocations()
        {
            // Each territory lists location ids, which are keys of the Locations map in the same
            // JSON.
            var map = Settings.GlobalMap.Load("{\"Territories\": {\"t1\": {\"Radar\": 2, \"Price\": 50, \"Locations\": [\"l1\"]}}, \"Locations\": {\"l1\": {\"ModelId\": \"1003\", \"UserBase\": true}}}");
            Assert.Equal(2, map.Territories["t1"].Radar);
            Assert.Equal(50, map.Territories["t1"].Price);
            Assert.Equal("l1", map.Territories["t1"].Locations[0]);
            Assert.Equal("1003", map.Locations["l1"].ModelId);
            Assert.True(map.Locations["l1"].UserBase);
        }

        [Fact]
        public void CsvRowUnquotesFieldsAndKeepsTheTrailingEmptyField()
        {
            // A quoted field keeps its comma, a doubled quote becomes one quote, and the space
            // after a closing quote is dropped. A trailing comma yields a final empty field.
            Assert.Equal(new[] { "a", "b,c", "say \"hi\"", "" }, new CSVRow("a,\"b,c\" ,\"say \"\"hi\"\"\",").Elements);
            Assert.Equal(new[] { "x", "" }, new CSVRow("x,").Elements);
            // An unclosed quote keeps the rest of the line as the field's text.
            Assert.Equal(new[] { "open" }, new CSVRow("\"open").Elements);

            // Empty and whitespace-only lines are skipped, \r\n ends a line, and fields are
            // trimmed, so the header is row 0 and " v1 " becomes "v1" in row 1.
            var rows = CSVHelper.ReadCSV("h1,h2\r\n\r\n  \n v1 ,v2\n");
            Assert.Equal(2, rows.Count);
            Assert.Equal("v1", rows[1].Elements[0]);
        }
    }
}
