using System.Collections.Generic;

namespace Shared.DataModels
{
	/// <summary>
	/// A player's island state as the server sends it: the local player's, or an opponent's.
	/// </summary>
	public class BaseStateModel
	{
		public string Name;
		public int Level;
		public int Experience;
		public int VictoryPoints;
		public Dictionary<string, int> Resources;
		public IslandModel Island;
		public Dictionary<string, int> GlobalBuildingsLevel;	// research level of building defs
		public Dictionary<string, int> UnitsUpgradeLevel;
		public Dictionary<string, int> WeaponUpgradeLevel;

		public BaseStateModel()
		{
			Name = string.Empty;
			Level = 1;
			Resources = new Dictionary<string, int>();
			Island = new IslandModel();
			GlobalBuildingsLevel = new Dictionary<string, int>();
			UnitsUpgradeLevel = new Dictionary<string, int>();
			WeaponUpgradeLevel = new Dictionary<string, int>();
		}
	}
}
