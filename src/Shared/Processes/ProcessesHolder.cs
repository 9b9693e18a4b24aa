/*
 * Maps the process id in a building's state to the object that applies that process's rules. One
 * instance per id serves every building.
 */
using System.Collections.Generic;

namespace Shared.Processes
{
	public class ProcessesHolder
	{
		private readonly Dictionary<string, BaseProcess> processes = new Dictionary<string, BaseProcess>();

		public ProcessesHolder()
		{
			processes.Add("Idle", new IdleProcess());
			processes.Add("Build", new BuildProcess());
			processes.Add("UpgradeBuilding", new UpgradeBuildingProcess());
			// One ResearchProcess class serves three level tables: finishing raises the target's
			// level in whichever table its lambda picks from the state.
			processes.Add("GlobalUpgradeBuilding", new ResearchProcess(state => state.GlobalBuildingsLevel));
			processes.Add("UpgradeUnit", new ResearchProcess(state => state.UnitsUpgradeLevel));
			processes.Add("UpgradeWeapon", new ResearchProcess(state => state.WeaponUpgradeLevel));
			processes.Add("Race", new RaceProcess());
		}

		public BaseProcess this[string id]
		{
			get { return processes[id]; }
		}

		public bool ContainsKey(string id)
		{
			return id != null && processes.ContainsKey(id);
		}
	}
}
