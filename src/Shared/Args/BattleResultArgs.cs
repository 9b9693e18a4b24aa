/*
 * Describes the outcome of one battle for EndBattleCommand, which casts its arguments to this type
 * and reads the target, the victory flag and the lost units.
 */
using System.Collections.Generic;
using Shared.DataModels;
using System;

namespace Shared.Args
{
    public class BattleResultArgs : BaseCommandArgs
    {
        public string TargetId;
        public string TargetType;
        public string OpponentId;
        public string OpponentType;
        public string OpponentName;
        public bool IsVictory;
        public Int64 Time;
        public string ReplayId;
        public Dictionary<string,int> RaidedResources;
        public Dictionary<string, int> LostUnits;
        public AssaultUnitModel[] UnitsStatus;
        public Dictionary<string,float> MapItemsDamage;

        /// <summary>
        /// The strings default to empty and the two maps start empty; LostUnits and UnitsStatus are
        /// not set here and stay null until filled.
        /// </summary>
        public BattleResultArgs()
        {
            TargetId = string.Empty;
            TargetType = string.Empty;
            OpponentId = string.Empty;
            OpponentType = string.Empty;
            OpponentName = string.Empty;
            IsVictory = false;
            Time = 0;
            ReplayId = string.Empty;
            RaidedResources = new Dictionary<string, int>();
            MapItemsDamage = new Dictionary<string, float>();
        }
    }
}
