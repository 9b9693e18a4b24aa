/*
 * Describes a request for global-map islands in one zone, with a separate list of
 * IslandRequestData for each of PvP, NPC and resource islands.
 */
using Shared.DataModels;
using System.Collections.Generic;

namespace Shared.Args 
{
    /// <summary>
    /// One requested island; IslandId and ForcePlacementId default to empty strings and IsNpc
    /// defaults to false.
    /// </summary>
    public class IslandRequestData
    {
        public string IslandId;
        public bool IsNpc;
        public string ForcePlacementId;

        public IslandRequestData()
        {
            IslandId = string.Empty;
            IsNpc = false;
            ForcePlacementId = string.Empty;
        }
    }

    public class IslandsRequestArgs : BaseCommandArgs
    {
        public long Time;
	    public bool IgnoreHistory;
        public string ZoneId;
        public bool FromUpdate;
        public List<IslandRequestData> PvpIslands;
        public List<IslandRequestData> NpcIslands;
        public List<IslandRequestData> ResourceIslands;

        /// <summary>
        /// All three lists start empty rather than null, so callers can add entries without
        /// creating the lists first.
        /// </summary>
        public IslandsRequestArgs()
        {
            Time = 0;
            IgnoreHistory = false;
            ZoneId = string.Empty;
            FromUpdate = false;
            PvpIslands = new List<IslandRequestData>();
            NpcIslands = new List<IslandRequestData>();
            ResourceIslands = new List<IslandRequestData>();
        }
    }
}
