/*
 * A dialog as a set of replicas keyed by string; Lock freezes only that dictionary, and binary
 * reading and writing go through the matching dictionary helpers.
 */
using System.IO;
using Shared.Definitions.BinarySerialization;

namespace Shared.Definitions
{
    public class DialogDef : IBinarySerializable
    {
        public LockableDictionary<string, DialogReplicDef> Replics;

        public DialogDef()
        {
            Replics = new LockableDictionary<string, DialogReplicDef>();
        }
		
		public void Lock()
		{
			Replics.Lock();
		}

        public void Deserialize(BinaryReader br)
        {
            Replics = BinarySerializationHelpers.ReadStringClassDictionary<DialogReplicDef>(br);
        }

        public void Serialize(BinaryWriter bw)
        {
            BinarySerializationHelpers.WriteStringClassDictionary<DialogReplicDef>(bw, Replics);
        }
    }
}
