/*
 * Maps string keys to lists of strings, read and written as one dictionary through the binary
 * helpers.
 */
using System.IO;
using Shared.Definitions.BinarySerialization;

namespace Shared.Definitions
{
	public class DialogsItemsDef : IBinarySerializable
	{
		public LockableDictionary<string, LockableList<string>>	BuildShopItems;
		
		public DialogsItemsDef()
		{
			BuildShopItems = new LockableDictionary<string, LockableList<string>>();
		}
		
		public void Lock()
		{
			// The outer dictionary is locked first, then each list, so both the keys and every
			// list's contents are frozen.
			BuildShopItems.Lock();
			foreach(var list in BuildShopItems.Values)
				list.Lock();
		}

        public void Deserialize(BinaryReader br)
        {
            BuildShopItems = BinarySerializationHelpers.ReadStringListStringDictionary(br);
        }

        public void Serialize(BinaryWriter bw)
        {
            BinarySerializationHelpers.WriteStringListStringDictionary(bw, BuildShopItems);
        }
    }
}
