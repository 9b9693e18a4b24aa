using System.IO;
using Shared.Definitions.BinarySerialization;

namespace Shared.Definitions
{
	/// <summary>
	/// The JSON tables. Each is written and read field by field, as the CSV rows are.
	/// </summary>
	public class JsonDef : IBinarySerializable
	{
		public virtual void Lock()
		{
		}

		public void Deserialize(BinaryReader br)
		{
			BinarySerializationHelpers.ReadFields(br, this);
		}

		public void Serialize(BinaryWriter bw)
		{
			BinarySerializationHelpers.WriteFields(bw, this);
		}
	}

	public class CommonSettingsDef : JsonDef
	{
		public int BattlePrepareTimeS;
		public int BattleTimeS;
	}

	public class TutorialDef : JsonDef
	{
	}

	public class ResourceBasesOptionsDef : JsonDef
	{
	}

	public class GlobalMapOptionsDef : JsonDef
	{
		public int ObstacleRegrowDelay;		// seconds
		public int MaxObstacles;
	}

	/// <summary>
	/// Building def id to the number allowed at this headquarter level.
	/// </summary>
	public class HQLevelDef : JsonDef
	{
		public LockableDictionary<string, int> Buildings = new LockableDictionary<string, int>();

		public override void Lock()
		{
			Buildings.Lock();
		}
	}
}
