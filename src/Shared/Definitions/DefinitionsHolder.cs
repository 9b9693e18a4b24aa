/*
 * Holds every loaded game definition table and offers three ways to fill it. Parse routes a named
 * text source to ParseJSON or ParseCSV, Deserialize reads the whole set from a binary stream, and
 * the constructor leaves each collection empty but non-null. Lock then freezes the collections and
 * rebuilds idToDef, one lookup from id to unit, building or weapon definition that GetUntypedBy
 * and GetById read. Serialize and Deserialize walk the fields in the same order, so each reads
 * back what the other wrote at that position.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using Common;
using Common.Levels;
using Shared.Definitions.BinarySerialization;

namespace Shared.Definitions
{
	#region CLASS_DEFINITIONS_HOLDER
	public class DefinitionsHolder : IBinarySerializable
	{
		#region HOLDER_DEFINITIONS
		public CommonSettingsDef		Common;				// common battle settings
		public LockableDictionary<string, DialogDef> 		Dialogs;					// dialogs
		public DialogsItemsDef			DialogsItems;		// dialogs items
		/// <summary>
		/// GlobalMap is assembled from four sources: ParseJSON replaces only its Options, while the
		/// GlobalMapZones, GlobalMapIslands and GlobalMapIslandsViews CSV tables add into its
		/// dictionaries, so those sources can be parsed in any order.
		/// </summary>
		public GlobalMapDef				GlobalMap;			// global map of islands
		public TutorialDef				Tutorial;			// tutorial definition
		public LockableDictionary<int, HQLevelDef> 			HQLevels;					// HQ levels definitions
		public ResourceBasesOptionsDef	ResBases;			// resource bases definition
		
		public LockableDictionary<string, AchievementDef>	Achievements;				// achievements
		public LockableDictionary<string, BuildingDef>		Buildings;					// buildings
		public LockableDictionary<string, DefaultBuildingDef>	DefaultBuildings;			// default buildings
		public LockableDictionary<string, WeaponDef>		Weapons;					// weapons
		public LockableDictionary<string, ProjectileDef>	Projectiles;				// projectiles

		public LockableDictionary<string, LockableDictionary<string, InAppPurchaseDef>>	InAppPurchases;		// in-app purchases
		public LockableDictionary<int, IslandGoldIncomeDef>	IslandsGoldIncome			// income from number of islands
			;
		public LockableDictionary<int, PlayerLevelDef> 		PlayerLevels;				// players levels
		public LockableDictionary<string, TradeIslandDef>	TradeIslands;				// resource bases for trading
		public LockableDictionary<string, TradeContractDef>	TradeContracts;				// trade contracts
		public LockableDictionary<string, UnitDef> 			Units;						// units

		public LockableDictionary<int, NPCRewards> NPCRewards;			// NPC base rewards
		#endregion
		
		#region DEFINITIONS_BY_ID
		/// <summary>
		/// Shared id lookup across Units, Buildings and Weapons, filled through
		/// PopulateGlobalIdMapping; it stays empty until Lock or Deserialize runs.
		/// </summary>
		LockableDictionary<string, SimpleCSVDef> idToDef = new LockableDictionary<string, SimpleCSVDef>();
		#endregion
		
		#region HOLDER_METHODS_MANAGEMENT
		/// <summary>
		/// Every field starts as an empty, non-null object so that ParseCSV can add into the
		/// dictionaries and Lock or Serialize can run on a holder that was only partly loaded.
		/// </summary>
		public DefinitionsHolder()
		{
			Common = new CommonSettingsDef();
			Dialogs = new LockableDictionary<string, DialogDef>();
			DialogsItems = new DialogsItemsDef();
			GlobalMap = new GlobalMapDef();
			Tutorial = new TutorialDef();
			HQLevels = new LockableDictionary<int, HQLevelDef>();
			ResBases = new ResourceBasesOptionsDef();

			Achievements = new LockableDictionary<string, AchievementDef>();
			Buildings = new LockableDictionary<string, BuildingDef>();
			DefaultBuildings = new LockableDictionary<string, DefaultBuildingDef>();
			Weapons = new LockableDictionary<string, WeaponDef>();
			Projectiles = new LockableDictionary<string, ProjectileDef>();
			InAppPurchases = new LockableDictionary<string, LockableDictionary<string, InAppPurchaseDef>>();
			IslandsGoldIncome = new LockableDictionary<int, IslandGoldIncomeDef>();
			PlayerLevels = new LockableDictionary<int, PlayerLevelDef>();
			TradeIslands = new LockableDictionary<string, TradeIslandDef>();
			TradeContracts = new LockableDictionary<string, TradeContractDef>();
			Units = new LockableDictionary<string, UnitDef>();

			NPCRewards = new LockableDictionary<int, NPCRewards>();
		}
		
		/// <summary>
		/// Call to prohibit any modifications of the lists.
		/// </summary>
		public void Lock()
		{
			// Lock works on the objects held right now, so it has to come after all Parse calls,
			// because ParseJSON replaces Common, Dialogs, Tutorial and others with new instances
			// that this call never saw.
			Common.Lock();
			Dialogs.Lock();
			DialogsItems.Lock();
			GlobalMap.Lock();
			Tutorial.Lock();
			HQLevels.Lock();
			ResBases.Lock();

			Achievements.Lock();
			foreach (var achievement in Achievements)
				achievement.Value.Lock();
			Buildings.Lock();
			foreach (var building in Buildings)
				building.Value.Lock();
			DefaultBuildings.Lock();
			Weapons.Lock();
			foreach (var weapon in Weapons)
				weapon.Value.Lock();
			Projectiles.Lock();
			InAppPurchases.Lock();
			foreach (var inapp in InAppPurchases)
				inapp.Value.Lock();
			IslandsGoldIncome.Lock();
			PlayerLevels.Lock();
			TradeIslands.Lock();
			TradeContracts.Lock();
			Units.Lock();
			foreach (var unit in Units)
				unit.Value.Lock();

			foreach (var nr in NPCRewards)
				nr.Value.Lock();

			// The id mapping is rebuilt from the final Units, Buildings and Weapons and only then
			// locked, so Clear and Add run while idToDef still accepts changes; a duplicate id
			// across those tables throws here, after the other tables are already locked.
			PopulateGlobalIdMapping();
			idToDef.Lock();	
		}
		#endregion
		
		#region HOLDER_METHODS_DATA
		
		/// <summary>
		/// Parse definition of given type from given string.
		/// </summary>
		/// <param name="name">Definition type name.</param>
		/// <param name="data">Data to parse.</param>
		public void Parse(string name, string data)
		{
			// Names are source names, not always field names: "GlobalMapOptions" feeds
			// GlobalMap.Options, "ResourceBasesOptions" feeds ResBases, and the three GlobalMap
			// CSV names fill GlobalMap's dictionaries. An unknown name falls to default and is
			// ignored without error.
			switch (name)
			{
				case "Common":
				case "Dialogs":
				case "DialogsItems":
				case "GlobalMapOptions":
				case "Tutorial":
				case "HQLevels":
				case "ResourceBasesOptions":
					ParseJSON(name, data);
					break;
				case "Achievements":
				case "Buildings":
				case "DefaultBuildings":
				case "GlobalMapZones":
				case "GlobalMapIslands":
				case "GlobalMapIslandsViews":
				case "InAppPurchases":
				case "IslandsGoldIncome":
				case "PlayerLevels":
				case "Projectiles":
				case "Weapons":
				case "TradeIslands":
				case "TradeContracts":
				case "Units":
				case "NPCRewards":
					ParseCSV(name, data);
					break;
				default:
					break;
			}
		}
				
		/// <summary>
		/// Parse JSON text and create corresponding definition.
		/// </summary>
		/// <param name="name">Definition name.</param>
		/// <param name="data">JSON text data to parse definition from.</param>
		public void ParseJSON(string name, string data)
		{
			// Each case deserializes a fresh object and replaces the field, dropping any earlier
			// content; "GlobalMapOptions" is the exception, setting only GlobalMap.Options so the
			// zones, islands and views parsed from CSV stay in place. An unmatched name is
			// ignored.
			switch (name)
			{
				case "Common":
					Common = JSONHelper.Deserialize<CommonSettingsDef>(data);
					break;
				case "Dialogs":
					Dialogs = JSONHelper.Deserialize<LockableDictionary<string, DialogDef>>(data);
					break;
				case "DialogsItems":
					DialogsItems = JSONHelper.Deserialize<DialogsItemsDef>(data);
					break;
				case "GlobalMapOptions":
					GlobalMap.Options = JSONHelper.Deserialize<GlobalMapOptionsDef>(data);
					break;
				case "Tutorial":
					Tutorial = JSONHelper.Deserialize<TutorialDef>(data);
					break;
				case "HQLevels":
					HQLevels = JSONHelper.Deserialize<LockableDictionary<int, HQLevelDef>>(data);
					break;
				case "ResourceBasesOptions":
					ResBases = JSONHelper.Deserialize<ResourceBasesOptionsDef>(data);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Parse CSV and create corresponding definition.
		/// </summary>
		/// <param name="name">Definition name.</param>
		/// <param name="data">CSV text data to parse definition from.</param>
		public void ParseCSV(string name, string data)
		{
			// Row 0 is the column header and row 1 a second name row, both passed to each def's
			// Parse, and data starts at row 2; a source with fewer than two rows makes the List
			// indexer throw ArgumentOutOfRangeException before any case runs.
			List<CSVRow> rows = CSVHelper.ReadCSV(data);
			CSVRow header = rows[0];
			CSVRow firstNames = rows[1];
			// lastID and level carry state from row to row for grouped tables, where one
			// definition spans several consecutive rows.
			string lastID = String.Empty;
			int level = 1;
			switch (name)
			{
				case "Achievements":
					// A row with a non-empty first cell opens a new achievement and restarts the
					// level count; every row, that one included, is also parsed as a level of the
					// current achievement. For example, first cells "a", "", "", "b" give a levels
					// 1 to 3 and b level 1.
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						if (row.Elements[0] != String.Empty)
						{
							AchievementDef achievement = new AchievementDef();
							achievement.Parse(header, firstNames, row);
							// Achievements are keyed by the raw first cell, whereas Buildings,
							// Weapons and Units are keyed by the parsed DefId.
							lastID = row.Elements[0];
							level = 1;
							Achievements.Add(lastID, achievement);
						}
						AchievementLevelDef levelDef = new AchievementLevelDef();
						levelDef.Parse(header, firstNames, row);
						Achievements[lastID].AddLevel(level++, levelDef);
					}
					break;
				case "Buildings":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						// Same grouping as Achievements: each row is one level, and a filled first
						// cell starts the next building.
						if (row.Elements[0] != String.Empty)
						{
							BuildingDef def = new BuildingDef();
							def.Parse(header, firstNames, row);
							lastID = def.DefId;
							level = 1;
							Buildings.Add(lastID, def);
						}
						BuildingLevelDef levelDef = new BuildingLevelDef();
						levelDef.Parse(header, firstNames, row);
						Buildings[lastID].AddLevel(level++, levelDef);
					}
					break;
				case "DefaultBuildings":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						// One row per definition, with no grouping; the key is the parsed Id
						// rather than a cell read here.
						DefaultBuildingDef def = new DefaultBuildingDef();
						def.Parse(header, firstNames, row);
						DefaultBuildings.Add(def.Id, def);
					}
					break;
				case "GlobalMapZones":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						GlobalMapZoneDef zoneDef = new GlobalMapZoneDef();
						zoneDef.Parse(header, firstNames, row);
						// Zones, islands and views are keyed by the raw first cell, independent of
						// whatever id the def parses for itself.
						GlobalMap.Zones.Add(row.Elements[0], zoneDef);
					}
					break;
				case "GlobalMapIslands":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						GlobalMapIslandDef islandDef = new GlobalMapIslandDef();
						islandDef.Parse(header, firstNames, row);
						GlobalMap.Islands.Add(row.Elements[0], islandDef);
					}
					break;
				case "GlobalMapIslandsViews":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						GlobalMapIslandViewDef viewDef = new GlobalMapIslandViewDef();
						viewDef.Parse(header, firstNames, row);
						GlobalMap.IslandsViews.Add(row.Elements[0], viewDef);
					}
					break;
				case "InAppPurchases":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						// A filled first cell opens a new product group; each row, that one
						// included, adds one purchase to the current group keyed by its ProductId.
						// Levels are not used for this table.
						if (row.Elements[0] != String.Empty)
						{
							LockableDictionary<string, InAppPurchaseDef> def = new LockableDictionary<string, InAppPurchaseDef>();
							lastID = row.Elements[0];
							InAppPurchases.Add(lastID, def);
						}
						InAppPurchaseDef purchase = new InAppPurchaseDef();
						purchase.Parse(header, firstNames, row);
						InAppPurchases[lastID].Add(purchase.ProductId, purchase);
					}
					break;
				case "IslandsGoldIncome":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						IslandGoldIncomeDef def = new IslandGoldIncomeDef();
						def.Parse(header, firstNames, row);
						// Keyed by the parsed IslandsNum, as PlayerLevels uses Level and
						// NPCRewards uses NPCLevel, all taken from the row's content rather than
						// its position.
						IslandsGoldIncome.Add(def.IslandsNum, def);
					}
					break;
				case "PlayerLevels":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						PlayerLevelDef levelDef = new PlayerLevelDef();
						levelDef.Parse(header, firstNames, row);
						PlayerLevels.Add(levelDef.Level, levelDef);
					}
					break;
				case "Projectiles":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						ProjectileDef def = new ProjectileDef();
						def.Parse(header, firstNames, row);
						Projectiles.Add(def.DefId, def);
					}
					break;
				case "Weapons":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						if (row.Elements[0] != String.Empty)
						{
							WeaponDef def = new WeaponDef();
							def.Parse(header, firstNames, row);
							lastID = def.DefId;
							level = 1;
							Weapons.Add(lastID, def);
						}
						WeaponLevelDef levelDef = new WeaponLevelDef();
						levelDef.Parse(header, firstNames, row);
						Weapons[lastID].AddLevel(level++, levelDef);
					}
					break;
				case "TradeIslands":
					// TradeIslands and TradeContracts are recreated and filled by indexer
					// assignment rather than Add, so parsing the table again replaces earlier
					// content; the other CSV tables add into their existing dictionaries.
					TradeIslands = new LockableDictionary<string, TradeIslandDef>();
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						TradeIslandDef islandDef = new TradeIslandDef();
						islandDef.Parse(header, firstNames, row);
						TradeIslands[row.Elements[0]] = islandDef;
					}
					break;
				case "TradeContracts":
					TradeContracts = new LockableDictionary<string, TradeContractDef>();
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						TradeContractDef contractDef = new TradeContractDef();
						contractDef.Parse(header, firstNames, row);
						TradeContracts[row.Elements[0]] = contractDef;
					}
					break;
				case "Units":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						if (row.Elements[0] != String.Empty)
						{
							UnitDef def = new UnitDef();
							def.Parse(header, firstNames, row);
							lastID = def.DefId;
							level = 1;
							Units.Add(lastID, def);
						}
						UnitLevelDef levelDef = new UnitLevelDef();
						levelDef.Parse(header, firstNames, row);
						Units[lastID].AddLevel(level++, levelDef);
					}
					break;
				case "NPCRewards":
					for (int i = 2; i < rows.Count; i++)
					{
						CSVRow row = rows[i];
						NPCRewards levelDef = new NPCRewards();
						levelDef.Parse(header, firstNames, row);
						NPCRewards.Add(levelDef.NPCLevel, levelDef);
					}
					break;
				default:
					break;
			}
		}
		#endregion
		
		#region DEFINITIONS_BY_ID_METHODS
		/// <summary>
		/// Populate the map id->definitions
		/// </summary>
		private void PopulateGlobalIdMapping()
		{
			// Cleared first so that repeated calls, from Deserialize and then Lock, rebuild the
			// map instead of failing on ids already present.
			idToDef.Clear();
			
			SafeLinq.ForEach(Units, x => AddToGlobalMapping(x.Key, x.Value));
			SafeLinq.ForEach(Buildings, x => AddToGlobalMapping(x.Key, x.Value));
			SafeLinq.ForEach(Weapons, x => AddToGlobalMapping(x.Key, x.Value));
		}
		
		private void AddToGlobalMapping(string id, SimpleCSVDef def)
		{
			// Units, Buildings and Weapons share one id space; the same id in two of them, e.g. a
			// unit and a weapon both called "x", throws here with both definition types in the
			// message.
			if (idToDef.ContainsKey(id))
			{
				throw new Exception("Item with id " + id + " is already present in the dictionary. It is " +
					idToDef[id].GetType().ToString() + ". You are trying to replace it with " + def.GetType().ToString()
				);
			}
			
			idToDef.Add(id, def);
		}
		
		/// <summary>
		/// Gets the def by id.
		/// </summary>
		/// <returns>Untyped def</returns>
		/// <param name="id">Identifier.</param>
		public SimpleCSVDef GetUntypedBy(string id)
		{
			// Only ids of units, buildings and weapons are present, and only after Lock or
			// Deserialize has populated the map.
			return idToDef[id];
		}
		
		/// <summary>
		/// Gets the def by id.
		/// Will assert if typed def was not found.
		/// </summary>
		/// <returns>The def.</returns>
		/// <param name="id">Identifier.</param>
		/// <typeparam name="T">Def type.</typeparam>
		public T GetById<T>(string id) where T: SimpleCSVDef
		{
			// A plain cast: asking for BuildingDef with a unit's id throws InvalidCastException.
			return (T) GetUntypedBy(id);
		}
		#endregion
		
		public void Deserialize(BinaryReader br)
		{
			// Reads in exactly the order Serialize writes; each object is created fresh before
			// reading into it, replacing whatever the holder held.
			Common = new CommonSettingsDef();
			Common.Deserialize(br);
			
			Dialogs = BinarySerializationHelpers.ReadStringClassDictionary<DialogDef>(br);
			
			DialogsItems = new DialogsItemsDef();
			DialogsItems.Deserialize(br);
			
			GlobalMap = new GlobalMapDef();
			GlobalMap.Deserialize(br);
			
			Tutorial = new TutorialDef();
			Tutorial.Deserialize(br);
			
			HQLevels = BinarySerializationHelpers.ReadIntClassDictionary<HQLevelDef>(br);
			
			ResBases = new ResourceBasesOptionsDef();
			ResBases.Deserialize(br);
			
			Achievements = BinarySerializationHelpers.ReadStringClassDictionary<AchievementDef>(br);
			Buildings = BinarySerializationHelpers.ReadStringClassDictionary<BuildingDef>(br);
			DefaultBuildings = BinarySerializationHelpers.ReadStringClassDictionary<DefaultBuildingDef>(br);
			Weapons = BinarySerializationHelpers.ReadStringClassDictionary<WeaponDef>(br);
			Projectiles = BinarySerializationHelpers.ReadStringClassDictionary<ProjectileDef>(br);
			
			InAppPurchases = BinarySerializationHelpers.ReadString_Dictionary_String_Class_Dictionary<InAppPurchaseDef>(br);
			IslandsGoldIncome = BinarySerializationHelpers.ReadIntClassDictionary<IslandGoldIncomeDef>(br);
			PlayerLevels = BinarySerializationHelpers.ReadIntClassDictionary<PlayerLevelDef>(br);
			
			TradeIslands = BinarySerializationHelpers.ReadStringClassDictionary<TradeIslandDef>(br);
			TradeContracts = BinarySerializationHelpers.ReadStringClassDictionary<TradeContractDef>(br);
			
			Units = BinarySerializationHelpers.ReadStringClassDictionary<UnitDef>(br);
			
			NPCRewards = BinarySerializationHelpers.ReadIntClassDictionary<NPCRewards>(br);
			
			// Rebuilds idToDef so GetById works right after loading, but nothing is locked here;
			// Lock still has to be called to freeze the tables.
			PopulateGlobalIdMapping();
		}
		public void Serialize(BinaryWriter bw)
		{
			// Write order must match Deserialize field for field; adding, removing or reordering a
			// field here without the same change there misaligns every later read. idToDef is not
			// written because it is rebuilt from Units, Buildings and Weapons.
			Common.Serialize(bw);
			
			BinarySerializationHelpers.WriteStringClassDictionary<DialogDef>(bw, Dialogs);
			
			DialogsItems.Serialize(bw);
			
			GlobalMap.Serialize(bw);
			
			Tutorial.Serialize(bw);
			
			BinarySerializationHelpers.WriteIntClassDictionary<HQLevelDef>(bw, HQLevels);
			
			ResBases.Serialize(bw);
			
			BinarySerializationHelpers.WriteStringClassDictionary<AchievementDef>(bw, Achievements);
			BinarySerializationHelpers.WriteStringClassDictionary<BuildingDef>(bw, Buildings);
			BinarySerializationHelpers.WriteStringClassDictionary<DefaultBuildingDef>(bw, DefaultBuildings);
			BinarySerializationHelpers.WriteStringClassDictionary<WeaponDef>(bw, Weapons);
			BinarySerializationHelpers.WriteStringClassDictionary<ProjectileDef>(bw, Projectiles);
			
			BinarySerializationHelpers.WriteString_Dictionary_String_Class_Dictionary<InAppPurchaseDef>(bw, InAppPurchases);
			BinarySerializationHelpers.WriteIntClassDictionary<IslandGoldIncomeDef>(bw, IslandsGoldIncome);
			BinarySerializationHelpers.WriteIntClassDictionary<PlayerLevelDef>(bw, PlayerLevels);
			
			BinarySerializationHelpers.WriteStringClassDictionary<TradeIslandDef>(bw, TradeIslands);
			BinarySerializationHelpers.WriteStringClassDictionary<TradeContractDef>(bw, TradeContracts);
			
			BinarySerializationHelpers.WriteStringClassDictionary<UnitDef>(bw, Units);
			
			BinarySerializationHelpers.WriteIntClassDictionary<NPCRewards>(bw, NPCRewards);
		}
	}
	#endregion
}
