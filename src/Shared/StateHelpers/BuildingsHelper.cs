/*
 * Answers questions about a player's island buildings from the player state and the global
 * definitions in Locator.Defs: counts, costs, levels, timings, production, storage room and
 * placement. Most methods only read state. GetHardMoneyForProcessSkip swaps a building's process
 * state and puts it back, and ProcessInstantFinish runs a process's Finish. Limits on building
 * counts come from the HQ level table, so CanBuild, GetBuildableAmount and
 * GetNextHqLevelForBuilding all go through GetHQLevel, BuildingTypeAmountBuilt and
 * GetHqBuildingLimit. Placement checks bounds, then build-grid cells, then overlap with existing
 * buildings.
 */
using Shared;
using Shared.DataModels;
using Shared.Definitions;
using Shared.Entities;
using System.Collections.Generic;

namespace Shared.StateHelpers
{
    public static class BuildingsHelper
    {
        /// <summary>
        /// Returns one more than the number of buildings with this DefId, so with two such
        /// buildings already on the island the result is 3.
        /// </summary>
        public static int GetNextPierCell(PlayerStateModel state, string defId)
        {
			int res = 1;
			foreach(KeyValuePair<string, BuildingModel> kvp in state.Island.Buildings)
            {
				if(kvp.Value.DefId == defId)
                {
					res++;
                }
            }
			return res;
        }

		/// <summary>
		/// Keeps buildings whose DefId is the literal "Platz" and whose current process state id
		/// equals processState.
		/// </summary>
		public static List<BuildingModel> GetDropships(PlayerStateModel state, [ProcessState] string processState)
		{
			return state.Island.Buildings.Values.FindAll(x => x.DefId == "Platz" && x.State.Id == processState);
		}

		/// <summary>
		/// Same filter as GetDropships but returns only the first match from Find.
		/// </summary>
		public static BuildingModel GetDropship(PlayerStateModel state, [ProcessState] string processState)
		{
			return state.Island.Buildings.Values.Find(x => x.DefId == "Platz" && x.State.Id == processState);
		}

		/// <summary>
		/// The skip price depends on the process the building is in, so the building's State is set
		/// to targetProcess while the process prices the skip. The previous State is then restored,
		/// leaving the building as it was. Only the "Hard" entry of the returned resources is used.
		/// </summary>
		public static int GetHardMoneyForProcessSkip(PlayerStateModel state, BuildingModel building, long serverTime, ProcessStateModel targetProcess)
		{
			ProcessStateModel prevProcess = building.State;
			building.State = targetProcess;
			Shared.Processes.BaseProcess process = Locator.SharedManager.GetProcess(targetProcess.Id);
			int hard = process.GetResourcesToSkip(state, building, serverTime)["Hard"];
			building.State = prevProcess;
			return (hard);
		}

		/// <summary>
		/// Counts the def ids listed in one build-shop tab that CanBuild still allows at the
		/// current HQ level.
		/// </summary>
		public static int GetBuildableAmount(PlayerStateModel state, string tabId)
		{
			int result = 0;
			LockableList<string> buildings = Locator.Defs.DialogsItems.BuildShopItems[tabId];
			foreach(string id in buildings)
            {

				if(CanBuild(state,id))
                {
					result++;
                }
            }
			return result;
		}

		/// <summary>
		/// Sums over every build-shop tab, so a def id listed in more than one tab is counted once
		/// per tab.
		/// </summary>
		public static int GetBuildableAmount(PlayerStateModel state)
		{
			int result = 0;

			foreach (KeyValuePair<string, LockableList<string>> kvp in Locator.Defs.DialogsItems.BuildShopItems)
			{
				LockableList<string> buildings = kvp.Value;
				foreach (string id in buildings)
				{

					if (CanBuild(state, id))
					{
						result++;
					}
				}
			}
			return result;
		}

		/**
         * Instantly finishes current process and launces specified one
         */
		public static void ProcessInstantFinish(PlayerStateModel state, BuildingModel building, long serverTime, ProcessStateModel targetProcess, bool applyToCurrentBuildingModel = false)
        {
            // By default Finish runs on a throwaway model that keeps only the DefId, with Id set
            // to int.MinValue as text. The real building's fields are then left alone, and only
            // the effects Finish has on the player state remain. Pass applyToCurrentBuildingModel
            // as true to let Finish change the given building.
            if (! applyToCurrentBuildingModel)
            {
			    building = new BuildingModel{Id = int.MinValue.ToString(), DefId = building.DefId};
            }
			building.State = targetProcess;

            Shared.Processes.BaseProcess process = Locator.SharedManager.GetProcess(targetProcess.Id);
            process.Finish(state, building, serverTime);
        }


        /// <summary>
        /// A building can be removed only if its definition has a non-empty clear cost and the HQ
        /// level is at least the HQ level that level 1 of its definition requires.
        /// </summary>
        public static bool CanBeRemoved(BuildingModel building, PlayerStateModel state)
        {
            BuildingDef buildingDef = ConfigCompactAccess.ToBuildingDef(building.DefId);
            Dictionary<string, int> cost = GetRemovalCost(building);
			LockableDictionary<int, BuildingLevelDef> levelDefs = buildingDef.Levels;
            return cost.Count > 0 && GetHQLevel(state.Island) >= levelDefs[1].HeadquarterLevel;
        }

        /// <summary>
        /// Reads the loot given for clearing this building type straight from its definition.
        /// </summary>
        public static Dictionary<string, int> GetRemovalLootCount(BuildingModel building)
        {
            BuildingDef buildingDef = ConfigCompactAccess.ToBuildingDef(building.DefId);
            return buildingDef.LootCount;
        }

        public static Dictionary<string, int> GetRemovalCost(BuildingModel building)
        {
            BuildingDef buildingDef = ConfigCompactAccess.ToBuildingDef(building.DefId);
            return buildingDef.ClearCost;
        }

        /// <summary>
        /// Returns the building whose DefId is "Laboratory"; its Level is what CanGlobalUpgrade
        /// compares against.
        /// </summary>
        public static BuildingModel GetUpgradeCenter(this PlayerStateModel state)
        {
            return state.Island.Buildings.FindInValues(x => x.DefId == "Laboratory");
        }

        public static long GetBuildTime(BuildingLevelDef levelDef)
        {
			// Turns the split duration into milliseconds: 30 s, 2 min and 1 h give (30 + 120 +
			// 3600) * 1000 = 3,750,000.
			return (levelDef.BuildTimeS + levelDef.BuildTimeM * 60 + levelDef.BuildTimeH * 3600 + levelDef.BuildTimeD * 24 * 3600) * 1000;
        }

        /// <summary>
        /// Reads MinLabLevel from the level entry at the type's current global level, which is 1
        /// when no global level is stored.
        /// </summary>
        public static int MinLabLevelToUpgrade(PlayerStateModel state, string buildingDefId)
        {
            int globalLevel = GetBuildingGlobalLevel(state, buildingDefId);
			BuildingDef building = ConfigCompactAccess.ToBuildingDef(buildingDefId);
            var levelDef = building.Levels[globalLevel];

            return levelDef.MinLabLevel;
        }

        public static bool CanGlobalUpgrade(PlayerStateModel state, string buildingDefId)
        {
            var minLevel = MinLabLevelToUpgrade(state, buildingDefId);
            return GetUpgradeCenter(state).Level >= minLevel;
        }

        /// <summary>
        /// The research cost is read from the level one above the current global level, so the
        /// definition must have an entry for that next level.
        /// </summary>
        public static Dictionary<string, int> GetGlobalUpgradeBuildingPrice(PlayerStateModel state, string buildingDefId)
        {
            int globalLevel = GetBuildingGlobalLevel(state, buildingDefId);
            BuildingDef buildingDef = ConfigCompactAccess.ToBuildingDef(buildingDefId);
            var levelDef = buildingDef.Levels[globalLevel + 1];
			return (levelDef.ResearchCost);
        }

        public static int GetBuildingGlobalLevel(PlayerStateModel state, string buildingDefId)
        {
            // Building types with no stored global level are treated as level 1.
            if (!state.GlobalBuildingsLevel.TryGetValue(buildingDefId, out var globalLevel))
                globalLevel = 1;

            return (globalLevel);
        }

        /// <summary>
        /// The upgrade price is the BuildCost of the building's next level, Level + 1.
        /// </summary>
        public static Dictionary<string, int> GetUpgradeBuildingPrice(BuildingModel building)
        {
            var buildingDef = ConfigCompactAccess.ToBuildingDef(building.DefId);
			var levelDef = buildingDef.Levels[building.Level + 1];
			return (levelDef.BuildCost);
        }

        public static BuildingModel GetBuildingUnderConstruction(PlayerStateModel state)
        {
            var buildings = state.Island.Buildings;
            // Returns the first building found in the "Build" state, or null when none is
            // building.
            foreach (var kvp in buildings)
            {
                if (kvp.Value.State.Id == "Build")
                    return kvp.Value;
            }
            return (null);
        }

        public static BuildingModel GetUpgradeInProgressBuilding(PlayerStateModel state)
        {
            var buildings = state.Island.Buildings;
            // Same search as GetBuildingUnderConstruction, but for the "UpgradeBuilding" state.
            foreach (var kvp in buildings)
            {
                if (kvp.Value.State.Id == "UpgradeBuilding")
                    return kvp.Value;
            }
            return (null);
        }

        public static Dictionary<string, int> GetBuildingCost(BuildingDef buildingDef)
        {
			// The cost of a new building is the build cost of level 1.
			return (buildingDef.Levels[1].BuildCost);
        }

        public static ResourceEntity[] GetResourcesToPick(BuildingModel building, long serverTime)
        {
            // Production is measured from the start of the building's current process. 5,400,000
            // ms elapsed gives 1.5 hours.
            long timePassed = serverTime - building.State.StartTime;
            double hoursProduced = timePassed / 1000f / 60f / 60f;
            BuildingDef buildingDef = Locator.Defs.Buildings[building.DefId];
            BuildingLevelDef levelDef = buildingDef.Levels[building.Level];
            ResourceEntity[] res = new ResourceEntity[levelDef.ResourcesPerHour.Count];
            int i = 0;
			foreach(KeyValuePair<string,int> kvp in levelDef.ResourcesPerHour)
            {
                // The amount is rate times hours, truncated to int and capped by ResourcesMax for
                // that resource: 100 per hour over 1.5 hours gives 150, or 120 if the cap is 120.
                int amount = (int)(kvp.Value * hoursProduced);
				res[i] = new ResourceEntity { ResourceName = kvp.Key, ResourceValue = System.Math.Min(amount, levelDef.ResourcesMax[kvp.Key] )};
                i++;
            }
            return res;
        }

        public static long GetTimeForResources(BuildingModel building, int amount)
        {
            BuildingDef buildingDef = Locator.Defs.Buildings[building.DefId];
            BuildingLevelDef levelDef = buildingDef.Levels[building.Level];
			// Only the first resource's hourly rate is used. 150 units at 100 per hour give 1.5
			// hours, which is 5,400,000 ms. With no rates the method returns 0.
			foreach(KeyValuePair<string,int> kvp in levelDef.ResourcesPerHour)
            {
                double hours = amount / (double)kvp.Value;
				return (long)(hours * 60.0 * 60.0 * 1000.0); //return no matter what
            }
            return 0;
        }

        /// <summary>
        /// Computes the current production and checks it against the caps of the building's current
        /// level.
        /// </summary>
        public static bool MinimumAmountProduced(BuildingModel building, long serverTime)
        {
			ResourceEntity[] production = GetResourcesToPick(building, serverTime);
            BuildingDef buildingDef = Locator.Defs.Buildings[building.DefId];
            BuildingLevelDef levelDef = buildingDef.Levels[building.Level];
            return MinimumAmountProduced(production, levelDef.ResourcesMax);
        }

        public static bool MinimumAmountProduced(ResourceEntity[] resourcesProduced, LockableDictionary<string, int> maxResources)
        {
			int totalProduction = 0;
            int totalMaximum = 0;
            for (var i = 0; i < resourcesProduced.Length; i++)
            {
                ResourceEntity producedResource = resourcesProduced[i];
                totalProduction += producedResource.ResourceValue;
                totalMaximum += maxResources[producedResource.ResourceName];
            }
            // True once the total produced reaches 10% of the summed caps. For 40 + 30 = 70
            // produced against caps of 500 + 300 = 800, the threshold is 80, so the result is
            // false.
            return totalProduction >= totalMaximum * 0.1;
        }

		// RESOURCES

		public static int GetFreeSpaceForResource(PlayerStateModel state, string resType)
		{
			// Storage room left for one resource type: the player's maximum minus the current
			// amount.
			return ResourcesHelper.GetMaxResource(state,resType) - ResourcesHelper.GetResource(state,resType);
		}

		public static int GetFreeSpaceForResource(PlayerStateModel state, BuildingModel building, long serverTime)
		{
			// Only the first produced resource is looked at, and the method returns 0 when the
			// building produces nothing.
			ResourceEntity[] producedResources = GetResourcesToPick(building, serverTime);
            foreach(ResourceEntity res in producedResources)
            {
				return ResourcesHelper.GetMaxResource(state,res.ResourceName) - ResourcesHelper.GetResource(state,res.ResourceName);
            }
			//shouldn't get there
            return 0;
		}

		/// <summary>
		/// Like the overload above, but the maximum comes from the given dictionary instead of
		/// ResourcesHelper.GetMaxResource.
		/// </summary>
		public static int GetFreeSpaceForResource(PlayerStateModel state, ResourceEntity[] producedResources, Dictionary<string,int> maxResource)
		{
			foreach(ResourceEntity res in producedResources)
			{
				return maxResource[res.ResourceName] - ResourcesHelper.GetResource(state, res.ResourceName);
			}
			//shouldn't get there
			return 0;
		}

        

        // BUILDINGS

        public static int GetHQLevel(IslandModel island)
        {
            BuildingModel hq;
            // The HQ is looked up by the dictionary key "Headquarter", not by DefId. An island
            // without that key counts as HQ level 1.
            if (island.Buildings.TryGetValue(
                "Headquarter",
                out hq))
                return hq.Level;
            
            return 1;
        }

        public static int GetObservatoryLevel(IslandModel island)
        {
            // Takes the level of the first Observatory found, or 0 when the island has none.
            List<BuildingModel> observatories = GetBuildingsByDefId(island.Buildings, "Observatory");
            if (observatories.Count > 0)
                return observatories[0].Level;

            return 0;
        }

        public static List<BuildingModel> GetBuildingsByDefId(Dictionary<string, BuildingModel> buildings, string defId)
        {
            List<BuildingModel> res = new List<BuildingModel>();
			foreach(KeyValuePair<string, BuildingModel> kvp in buildings)
            {
                if (kvp.Value.DefId == defId)
                    res.Add(kvp.Value);
            }
            return res;
        }

        public static List<BuildingModel> GetBuildingsByBehaviour(Dictionary<string, BuildingModel> buildings, string behaviour)
        {
            var res = new List<BuildingModel>();
            foreach (var kvp in buildings)
            {
                // Every building's DefId must exist in Locator.Defs.Buildings, because the
                // behaviour is read from its definition.
                if (Locator.Defs.Buildings[kvp.Value.DefId].Behaviour == behaviour)
                    res.Add(kvp.Value);
            }
            return res;
        }
        
        public static Dictionary<string, int> GetResourcesProtectData(Shared.DataModels.BaseStateModel state)
        {
            Dictionary<string, int> resourcesToProtect = new Dictionary<string, int>();
            Dictionary<string, int> resourcesToReturn = new Dictionary<string, int>();
            int vaultProtectedResourcesPercent = 0;
            // Every Vault adds its MaxStoredResource to the result. The protection percent is
            // overwritten on each Vault found, so the last one visited sets it.
            foreach (BuildingModel building in state.Island.Buildings.Values)
            {
                if (building.DefId == "Vault")
                {
                    vaultProtectedResourcesPercent = Locator.Defs.Buildings[building.DefId].Levels[building.Level].ProtectedResourcesPercent;
                    ResourcesHelper.Add(resourcesToReturn, Locator.Defs.Buildings[building.DefId].Levels[building.Level].MaxStoredResource);
                    continue;
                }
            }
            // The protected share of the current resources is added on top. With 1000 gold and a
            // 20 percent vault that is 200, plus the vault's stored maximum.
            ResourcesHelper.Add(resourcesToProtect, state.Resources);
            ResourcesHelper.Mul(resourcesToProtect, vaultProtectedResourcesPercent / 100.0f);
            ResourcesHelper.Add(resourcesToReturn, resourcesToProtect);
            return resourcesToReturn;
        }

        public static Dictionary<string, int> GetHqBuildingsLimit(BaseStateModel state, int headQuarterLevel)
        {
            // The HQ level table maps each HQ level to the maximum count allowed per building
            // DefId.
            HQLevelDef levelDef = Locator.Defs.HQLevels[headQuarterLevel];
            return levelDef.Buildings;
        }

        public static int GetHqBuildingLimit(BaseStateModel state, int headQuarterLevel, string defId)
        {
            // Indexing the limits with defId requires the HQ level's table to list that DefId.
            return GetHqBuildingsLimit(state, headQuarterLevel)[defId];
        }

        public static Dictionary<string, int> GetBuildableBuildingCountDiff(BaseStateModel state, int currentLevel, int nextLevel)
        {
            Dictionary<string, int> currentBuildables = GetHqBuildingsLimit(state, currentLevel);
            Dictionary<string, int> nextBuildables = GetHqBuildingsLimit(state, nextLevel);
            Dictionary<string, int> res = new Dictionary<string, int>();
			// Only DefIds present at the current level are compared, and only increases are kept.
			// A limit of 2 rising to 3 yields 1, and unchanged or lower limits are left out. The
			// next level must list every DefId of the current one.
			foreach(KeyValuePair<string,int> kvp in currentBuildables)
            {
				int nextAmount = nextBuildables[kvp.Key];
				if (nextAmount > kvp.Value)
					res[kvp.Key] = nextAmount - kvp.Value;
            }
            return res;
        }

        public static int BuildingTypeAmountBuilt(BaseStateModel state, string buildingDefId)
        {
			int res = 0;
            foreach (var kvp in state.Island.Buildings)
            {
                if (kvp.Value.DefId == buildingDefId)
                    res += 1;
            }
            return res;
        }

        /// <summary>
        /// Building is allowed while the number already built is strictly below the limit for the
        /// current HQ level: with a limit of 2, one built allows building and two do not.
        /// </summary>
        public static bool CanBuild(BaseStateModel state, string buildingDefId)
        {
            int hqLevel = GetHQLevel(state.Island);
            int builtAmount = BuildingTypeAmountBuilt(state, buildingDefId);
            return (GetHqBuildingLimit(state, hqLevel, buildingDefId) > builtAmount);
        }

        //This method checks amount of the buildings and return the lowest level, starting from the current one, where it can be built. -1 means no more higher than that
        public static int GetNextHqLevelForBuilding(BaseStateModel state, string buildingDefId)
		{
			// The loop runs from the current HQ level up to HQLevels.Count inclusive, so HQ levels
			// are taken to be numbered 1 to Count.
			int levels = Locator.Defs.HQLevels.Count;
            int currentLevel = GetHQLevel(state.Island);
            int builtAmount = BuildingTypeAmountBuilt(state, buildingDefId);
            for (int i = currentLevel; i <= levels; ++i)
            {
                if (GetHqBuildingLimit(state, i, buildingDefId) > builtAmount)
                    return i;
            }
            return -1;
        }

		public static int GetObstaclesAmountToSpawn(PlayerStateModel state, long serverTime)
		{
			// Obstacles regrow one per ObstacleRegrowDelay seconds since the last spawn. A 600 s
			// delay and 1,500,000 ms elapsed give 2.
			float regrowthElapsedTime = serverTime - state.LastTimeSpawnedObstacle;
			int regrowthTimeMilliseconds = Locator.Defs.GlobalMap.Options.ObstacleRegrowDelay * 1000;
			int obstaclesToSpawn = (int)(regrowthElapsedTime / regrowthTimeMilliseconds);

			// The count is capped by the room left under MaxObstacles: with a maximum of 10 and 9
			// present only 1 is returned, and the room never goes below 0.
			int currentObstacles = state.Island.Buildings.FindAll(x => Constants.Obstacles.Contains(x.Value.DefId)).Count;
			int canSpawnMax = System.Math.Max(0, Locator.Defs.GlobalMap.Options.MaxObstacles - currentObstacles);
			return (System.Math.Min(obstaclesToSpawn, canSpawnMax));
		}
			

		/// <summary>
		/// Returns every grid origin where a building of this size fits on the island's map.
		/// Passing null as currentBuilding means every existing building blocks placement.
		/// </summary>
		public static List<IntPointModel> GetPointsForBuildingPlacement(Dictionary<string, BuildingModel> buildings, BuildingDef building, string islandDefId)
		{
			List<IntPointModel> points = new List<IntPointModel>();
			string mapDefId = Locator.Defs.GlobalMap.Islands[islandDefId].Model;
			var mapDef = Locator.Defs.GlobalMap.IslandsViews[mapDefId];
			for (int i = 0; i < mapDef.Width; i++)
			{
				for (int j = 0; j < mapDef.Height; j++)
				{
					var point = new IntPointModel { X = i, Y = j };
					// The grid cell is checked here, and CanPlace checks the whole footprint.
					if (mapDef.BuildGridCells[i][j] && CanPlace(buildings, building, i, j, null, islandDefId))
					{
						points.Add(point);
					}
				}
			}
			return (points);
        }

        /// <summary>
        /// Forwards the definition's MapW and MapH as the footprint size.
        /// </summary>
        public static bool CanPlace(Dictionary<string, BuildingModel> buildings, BuildingDef building, int x, int y, BuildingModel currentBuilding = null, string islandId="1001")
        {
			return (CanPlace(buildings, x, y, building.MapW, building.MapH, currentBuilding,islandId));
        }

        public static bool CanPlace(Dictionary<string, BuildingModel> buildings, int x, int y, int width, int height, BuildingModel currentBuilding = null,string islandId="1001")
        {
			IntRectEntity selectedBuildingRect = new IntRectEntity { X = x, Y = y, Width = width, Height = height };

            var islandDef = Locator.Defs.GlobalMap.Islands[islandId];
            var islandView = Locator.Defs.GlobalMap.IslandsViews[islandDef.Model];
            // Rejects any footprint that reaches past the map, so the grid lookups below stay in
            // range.
            if (x < 0 || y < 0 || (x + width) > islandView.Width || (y + height) > islandView.Height)
            {
				return false;
            }

			// Every cell under the footprint must be a build-grid cell, not just the origin.
			for (int dx = x; dx < x + width; dx++)
            {
				for (int dy = y; dy < y + height; dy++)
                {
					if (!islandView.BuildGridCells[dx][dy])
                    {
						return false;
                    }
                }
            }

			foreach (KeyValuePair<string, BuildingModel> kvp in buildings)
			{
				BuildingModel existingBuilding = kvp.Value;
				BuildingDef existingBuildingDef = ConfigCompactAccess.ToBuildingDef(existingBuilding.DefId);

				// Existing buildings with no definition are skipped. The building being moved
				// (currentBuilding, compared by reference) is skipped too, so it does not block
				// its own new spot.
				if (existingBuildingDef == null || currentBuilding == existingBuilding)
					continue;


                int existX = existingBuilding.Position.X;
                int existY = existingBuilding.Position.Y;
                int existW = existingBuildingDef.MapW;
                int existH = existingBuildingDef.MapH;

				// Rectangles span [X, X + Width). A building at X = 2 with width 3 covers columns
				// 2 to 4, so a footprint starting at X = 5 does not overlap it on X.
				bool overlapX = existX + existW > selectedBuildingRect.X && existX < selectedBuildingRect.X + selectedBuildingRect.Width;
                bool overlapY = existY + existH > selectedBuildingRect.Y && existY < selectedBuildingRect.Y + selectedBuildingRect.Height;
                bool overlapXY = overlapX && overlapY;
				if (overlapXY)
					return false;
			}
			return true;
        }

        /// <summary>
        /// Adds up the DefenceValue of each building's current level over the whole island.
        /// </summary>
        public static int CountDefenceValue(BaseStateModel state)
        {
			int result = 0;
			foreach (KeyValuePair<string, BuildingModel> kvp in state.Island.Buildings)
            {
                result += Locator.Defs.Buildings[kvp.Value.DefId].Levels[kvp.Value.Level].DefenceValue;
            }
			return (result);
        }
    }
}
