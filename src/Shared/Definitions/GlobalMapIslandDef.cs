/*
 * One island of the global map: ownership and loss flags, display strings, type data, a chest
 * capacity and extra rewards keyed by string. DefinitionsHolder creates one per row of the
 * GlobalMapIslands table, stores it under that row's first cell and locks it through
 * GlobalMapDef.Lock. Serialize and Deserialize handle the fields in one fixed order.
 */
using System;
using System.IO;
using Common;
using Common.Levels;
using Shared.Definitions.BinarySerialization;

namespace Shared.Definitions
{
	/// <summary>
	/// Base island definition.
	/// Defines common behaviour and parameters.
	/// </summary>
	public class GlobalMapIslandDef : SimpleCSVDef, IBinarySerializable
	{
		public string Id;
		public bool OwnedByDefault;
		public bool CanBeLost;
		public bool CanBeEvent;

		public string Lat;
		public string Model;

		public string IslandType;
		public string ResourceType;                 // defID of boosted resource for "goldFarm" island type
		public bool ResourceNpc;
		public string FirstPlacementId;
		public int ChestCapacity;
		public LockableDictionary<string,int> AdditionalRewards;

		public GlobalMapIslandDef()
		{
			Id = String.Empty;
			OwnedByDefault = false;
			CanBeLost = true;
			CanBeEvent = false;
			
			Lat = String.Empty;
			Model = String.Empty;
			
			IslandType = String.Empty;
			ResourceType = String.Empty;
			ResourceNpc = false;
			FirstPlacementId = String.Empty;
			ChestCapacity = 0;
			// Non-null defaults let a freshly built island be serialized, since BinaryWriter.Write
			// rejects a null string.
			AdditionalRewards = new LockableDictionary<string, int>();
		}

		public override void Lock()
		{
			// Only the AdditionalRewards dictionary is locked; the remaining fields are value
			// types and strings with no lock of their own.
			AdditionalRewards.Lock();
		}

        public void Deserialize(BinaryReader br)
        {
            Id = br.ReadString();
            OwnedByDefault = br.ReadBoolean();
            CanBeLost = br.ReadBoolean();
            CanBeEvent = br.ReadBoolean();
            Lat = br.ReadString();
            Model = br.ReadString();
            IslandType = br.ReadString();
            ResourceType = br.ReadString();
            ResourceNpc = br.ReadBoolean();
            FirstPlacementId = br.ReadString();
            ChestCapacity = br.ReadInt32();
            AdditionalRewards = BinarySerializationHelpers.ReadStringIntDictionary(br);
        }

        public void Serialize(BinaryWriter bw)
        {
            // Field order here must match Deserialize exactly, with ChestCapacity written as a
            // 4-byte int and AdditionalRewards last.
            bw.Write(Id);
            bw.Write(OwnedByDefault);
            bw.Write(CanBeLost);
            bw.Write(CanBeEvent);
            bw.Write(Lat);
            bw.Write(Model);
            bw.Write(IslandType);
            bw.Write(ResourceType);
            bw.Write(ResourceNpc);
            bw.Write(FirstPlacementId);
            bw.Write(ChestCapacity);
            BinarySerializationHelpers.WriteStringIntDictionary(bw, AdditionalRewards);
        }
    }
}
