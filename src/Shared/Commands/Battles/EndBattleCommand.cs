/*
 * Applies the result of a finished battle to the player state. Execute classifies the target
 * island as a resource raid, NPC or PvP, and a battle with no target counts as PvP. PvP results go
 * to UseBattleResultService; a victory grants the island rewards and takes the island over; lost
 * units are removed and stats are logged. OnReleaseBattle then runs ResourceBaseUpdateService for
 * resource raids and clears BattleTarget.
 */
using System;
using System.Collections.Generic;
using Common;
using Shared.Args;
using Shared.Definitions;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Commands.Battles
{
    public class EndBattleCommand : BaseCommand
    {
        public const string COMMAND_NAME = "EndBattleCommand";

        public EndBattleCommand() {}

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            BattleResultArgs battleResult = (BattleResultArgs)args;

            bool isResourceRaid = false;
            bool isNpc = false;
            bool isPvp = false;
            GlobalMapIslandDef islandDef = null;
            GlobalMapIslandDataModel islandDataModel = null;
            BattleRewardsModel rewards = null;

            if (!string.IsNullOrEmpty(battleResult.TargetId))
            {
                // A named target must already be in the player's island data; otherwise nothing
                // changes and Error is returned.
                if (!state.GlobalMap.IslandsData.ContainsKey(battleResult.TargetId))
                {
                    return CommandExecutionResult.Error();
                }
                islandDef = Locator.Defs.GlobalMap.Islands[battleResult.TargetId];
                islandDataModel = state.GlobalMap.IslandsData[battleResult.TargetId];

                isResourceRaid = islandDef.IslandType.Equals("resources");
                isNpc = islandDataModel.OwnerType.Equals("npc");
                isPvp = islandDataModel.OwnerType.Equals("pvp");
                rewards = islandDataModel.Rewards;
            }
            else
            {
                isPvp = true;
            }

            BaseCommandArgs resBaseArgs = new BaseCommandArgs();
            if (isResourceRaid)
            {
                // Resource raids start with Capture and Upgrade off, and a victory switches both
                // on below before ResourceBaseUpdateService reads these args. int.Parse throws
                // FormatException if PlacementId is not numeric.
                resBaseArgs.Set("BaseId", int.Parse(islandDataModel.PlacementId));
                resBaseArgs.Set("Capture", false);
                resBaseArgs.Set("Upgrade", false);
                resBaseArgs.Set("Unlock", true);
            }

            // && binds tighter than ||, so this reads as isPvp || (isResourceRaid && OpponentType
            // == "pvp"); the result's Time is stamped with serverTime before the service sees it.
            if (isPvp || isResourceRaid && battleResult.OpponentType == "pvp")
            {
                battleResult.Time = serverTime;
                Locator.SharedManager.ExecuteService(state, "UseBattleResultService", battleResult);
            }

            if (battleResult.IsVictory && rewards != null)
            {
                ApplyRewardByPlayerCache(state, rewards, battleResult.TargetId, serverTime);
            }

            if (battleResult.IsVictory && isResourceRaid)
            {
                resBaseArgs.Set("Capture", true);
                resBaseArgs.Set("Upgrade", true);
            }

            // A failure here returns Error, but the service call and the rewards above have
            // already changed the state.
            if (!UnitsHelper.ApplyUnitsLossInDropships(state, battleResult.LostUnits))
            {
                return CommandExecutionResult.Error();
            }

            if (battleResult.IsVictory && isNpc && islandDataModel.Level > state.MaxDestroyedNpcLevel)
            {
                state.MaxDestroyedNpcLevel = islandDataModel.Level;
            }

            // A victory hands the island to the player and sets Rewards to null, so the rewards
            // step above skips this island on a later battle.
            if (battleResult.IsVictory && islandDataModel != null)
            {
                islandDataModel.OpponentChangedTimes = 0;
                islandDataModel.OwnerId = string.Empty;
                islandDataModel.OwnerName = state.Name;
                islandDataModel.TimedStatus.StartTime = serverTime;
                islandDataModel.Rewards = null;
                islandDataModel.OwnerType = "player";
                GlobalMapHelper.AddOrUpdateIsland(state, islandDataModel);
            }

            if (islandDataModel == null)
            {
                // With no target, the lowest-level island supplies islandDefId and the level for
                // stat logging; e.g. levels 3, 1 and 2 sort so that the level-1 island is taken.
                List<GlobalMapIslandDataModel> islands = SafeLinq.ToList<GlobalMapIslandDataModel>(state.GlobalMap.IslandsData.Values);
                islands.Sort((x, y) => x.Level - y.Level);
                islandDataModel = islands[0];
            }

            resBaseArgs.Set("islandDefId", islandDataModel.Id);

            if (!string.IsNullOrEmpty(battleResult.TargetId))
            {
                islandDef = Locator.Defs.GlobalMap.Islands[battleResult.TargetId];
                // Only a battle on the island definition's first placement is logged as a tutorial
                // mission, whether it was won or lost.
                if (islandDataModel.PlacementId == islandDef.FirstPlacementId)
                {
                    StatsManager.LogTutorMissionComplete(islandDataModel.PlacementId, battleResult.IsVictory);
                }
            }

            StatsManager.LogBattleResults(battleResult.IsVictory, islandDataModel.Level);

            OnReleaseBattle(state, battleResult.IsVictory, isResourceRaid, resBaseArgs);
            return CommandExecutionResult.Done();
        }

        private void OnReleaseBattle(PlayerStateModel state, bool isVictory, bool isResourceBase, BaseCommandArgs resBaseArgs)
        {
            if (isResourceBase)
            {
                Locator.SharedManager.ExecuteService(state, "ResourceBaseUpdateService", resBaseArgs);
            }

            // BattleTarget is cleared for every outcome that reaches this point, raid or not.
            state.BattleTarget = null;
        }

        private void ApplyRewardByPlayerCache(PlayerStateModel state, BattleRewardsModel rewards, string islandId, long serverTime)
        {
            PlayerHelper.ChangeVP(state, rewards.VictoryPoints);
            // The keys are copied first so the loop can write new values into the same dictionary
            // it walks.
            List<string> keys = new List<string>(rewards.Resources.Keys);

            foreach (var key in keys)
            {
                if (ResourcesHelper.IsResourceAvailable(state, key))
                {
                    // Available resources are scaled by 1 + LootFactor and floored, e.g. 100 with
                    // 0.25 gives 125; unavailable ones become 0. The rewards map itself is
                    // changed.
                    rewards.Resources[key] = (int)(Math.Floor(rewards.Resources[key] * (1f + rewards.LootFactor)));
                } else
                {
                    rewards.Resources[key] = 0;
                }
            }

            ResourcesHelper.Add(state.Resources, rewards.Resources);
        }
    }
}
