using System.IO;
using Shared.Definitions;
using Shared.Definitions.BinarySerialization;

namespace Common.Levels
{
	/// <summary>
	/// A definition with levels: level 1 is the entry's own row, each continuation row the next one.
	/// </summary>
	public class LevelsCSVDef<TLevel> : SimpleCSVDef where TLevel : SimpleCSVDef, new()
	{
		public LockableDictionary<int, TLevel> Levels = new LockableDictionary<int, TLevel>();

		public void AddLevel(int level, TLevel def)
		{
			Levels.Add(level, def);
		}

		public override void Lock()
		{
			Levels.Lock();
			foreach (var level in Levels.Values)
				level.Lock();
		}

		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			Levels = BinarySerializationHelpers.ReadIntClassDictionary<TLevel>(br);
		}

		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			BinarySerializationHelpers.WriteIntClassDictionary<TLevel>(bw, Levels);
		}
	}
}
