/*
 * Types that read their state from a BinaryReader and write it to a BinaryWriter.
 */
using System.IO;

namespace Shared.Definitions.BinarySerialization
{
	public interface IBinarySerializable
	{
		void Deserialize(BinaryReader br);
		void Serialize(BinaryWriter bw);
	}
}
