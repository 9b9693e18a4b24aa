/*
 * Carries the opponent id, type and name and an island definition id, all starting empty, plus a
 * TargetInfo state model that stays null until it is set.
 */
using Shared.DataModels;

namespace Shared.Args 
{
    public class TargetInfoArgs : BaseCommandArgs 
    {
        public string OpponentId;
        public string OpponentType;
	    public string OpponentName;
        public string GlobalMapIslandDefId;
        public BaseStateModel TargetInfo;

        public TargetInfoArgs()
        {
            OpponentId = string.Empty;
            OpponentType = string.Empty;
	        OpponentName = string.Empty;
            GlobalMapIslandDefId = string.Empty;
        }
    }
}
