/*
 * Answers an islands request by echoing its Time, IgnoreHistory, ZoneId and FromUpdate fields and
 * returning the loaded islands in a string-keyed map, which starts empty.
 */
using Shared.DataModels;
using System.Collections.Generic;

namespace Shared.Args 
{
    public class IslandsResponseArgs : BaseCommandArgs 
    {
        public long Time;
	    public bool IgnoreHistory;
        public string ZoneId;
        public bool FromUpdate;
        public Dictionary<string, GlobalMapIslandDataModel> LoadedIslands;

        public IslandsResponseArgs()
        {
            Time = 0;
            IgnoreHistory = false;
            ZoneId = string.Empty;
            FromUpdate = false;            
            LoadedIslands = new Dictionary<string, GlobalMapIslandDataModel>();
        }
    }
}
