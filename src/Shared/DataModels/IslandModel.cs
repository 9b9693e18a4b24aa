using System.Collections.Generic;

namespace Shared.DataModels
{
	/// <summary>
	/// The buildings of one island by building id; the headquarter's id is "Headquarter".
	/// </summary>
	public class IslandModel
	{
		public Dictionary<string, BuildingModel> Buildings;

		public IslandModel()
		{
			Buildings = new Dictionary<string, BuildingModel>();
		}
	}

	public class BuildingModel
	{
		public string Id;
		public string DefId;
		public int Level;
		public IntPointModel Position;
		public ProcessStateModel State;
		public string UnitsType;		// unit def id a dropship holds, "" when empty
		public int UnitsNum;
		public string IslandId;			// current trade contract of a tradeship
		public string ContractId;

		public BuildingModel()
		{
			UnitsType = string.Empty;
		}
	}

	public class IntPointModel
	{
		public int X;
		public int Y;
	}

	/// <summary>
	/// The timed process a building runs, in server milliseconds; Target names what a laboratory
	/// researches.
	/// </summary>
	public class ProcessStateModel
	{
		public string Id;
		public long StartTime;
		public long EndTime;
		public string Target;
	}
}
