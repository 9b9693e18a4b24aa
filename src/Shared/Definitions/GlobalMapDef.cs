/*
 * Groups the map options with three dictionaries of zones, islands and island views.
 * DefinitionsHolder fills Options from JSON and the dictionaries from CSV tables, or reads
 * everything back through Deserialize; Lock freezes each dictionary and each entry in it.
 */
using System.IO;
using Common.Levels;
using Shared.Definitions.BinarySerialization;

namespace Shared.Definitions
{
	public class GlobalMapDef : IBinarySerializable
	{
		public GlobalMapOptionsDef						Options;
		public LockableDictionary<string, GlobalMapZoneDef>	Zones;
		public LockableDictionary<string, GlobalMapIslandDef>	Islands;
		public LockableDictionary<string, GlobalMapIslandViewDef>	IslandsViews;
		
		public GlobalMapDef()
		{
			Options = new GlobalMapOptionsDef();
			Zones = new LockableDictionary<string, GlobalMapZoneDef>();
			Islands = new LockableDictionary<string, GlobalMapIslandDef>();
			IslandsViews = new LockableDictionary<string, GlobalMapIslandViewDef>();
		}
		
		public void Lock()
		{
			// Lock works on the current instances, so a later Deserialize or a new Options
			// assignment brings in objects that were never locked.
			Options.Lock();
			Zones.Lock();
			foreach(var zone in Zones)
				zone.Value.Lock();
			Islands.Lock();
			foreach(var island in Islands)
				island.Value.Lock();
			IslandsViews.Lock();
			foreach(var island in IslandsViews)
				island.Value.Lock();
		}

        public void Deserialize(BinaryReader br)
        {
            // Options is read first and the three dictionaries after it, in the order Serialize
            // writes them; Options is a new instance, so the previously held options are dropped.
            Options = new GlobalMapOptionsDef();
            Options.Deserialize(br);

            Zones = BinarySerializationHelpers.ReadStringClassDictionary<GlobalMapZoneDef>(br);
            Islands = BinarySerializationHelpers.ReadStringClassDictionary<GlobalMapIslandDef>(br);
            IslandsViews = BinarySerializationHelpers.ReadStringClassDictionary<GlobalMapIslandViewDef>(br);
        }

        public void Serialize(BinaryWriter bw)
        {
            Options.Serialize(bw);

            BinarySerializationHelpers.WriteStringClassDictionary<GlobalMapZoneDef>(bw, Zones);
            BinarySerializationHelpers.WriteStringClassDictionary<GlobalMapIslandDef>(bw, Islands);
            BinarySerializationHelpers.WriteStringClassDictionary<GlobalMapIslandViewDef>(bw, IslandsViews);
        }
    }
}
