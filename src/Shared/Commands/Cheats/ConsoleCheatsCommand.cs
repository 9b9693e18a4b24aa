/*
 * Runs developer console cheats chosen by the Action argument. give adds one resource or
 * experience, upgrade sets a building or unit level, generate fills random battle history, and
 * add_fake_global_map_history replaces the map history with fixed entries. Execute always returns
 * Done, whatever the action and whatever its helper returned; an unknown action changes nothing.
 */
using System.Collections.Generic;
using System;
using Common;
using Shared.Args;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Commands.Cheats
{
    public class ConsoleCheatsCommand : BaseCommand
    {
        public const string COMMAND_NAME = "CONSOLE_CHEATS_COMMANDS";

        public ConsoleCheatsCommand()
        {
            IsCheatCommand = true;
        }

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
			string action = args.GetString("Action");
			// Each helper reads its own arguments, such as Type and Amount, from the same args
			// object.
			switch( action ) {
	            case "give":
	                ExecuteGiveCheat(state, args, serverTime);
	                break;

	            case "upgrade":
	                ExecuteUpgradeCheat(state, args, serverTime);
	                break;

                case "generate":
	                ExecuteGenerateCheat(state, args, serverTime);
	                break;

                case "add_fake_global_map_history":
	                ExecuteAddFakeGlobalMapHistory(state, args, serverTime);
	                break;
            }



            return CommandExecutionResult.Done();
        }

        protected CommandExecutionResult ExecuteGiveCheat(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            string type = args.GetString("Type");
            int amount = args.GetInt("Amount");

            // Zero or negative amounts are ignored, so this cheat can only add.
            if (amount <= 0) return CommandExecutionResult.Done();

			Dictionary<string, int> deltas = new Dictionary<string, int>();
            // Lowercase type names map to capitalised resource keys, e.g. wood with 500 adds 500
            // to Wood; xp goes to experience instead, and an unknown type does nothing.
            switch (type)
            {
                case "soft":
					deltas.Add("Soft", amount);
                	ResourcesHelper.Add( state.Resources, deltas );
                    break;

                case "hard":
					deltas.Add("Hard", amount);
                	ResourcesHelper.Add( state.Resources, deltas );
                    break;

                case "wood":
					deltas.Add("Wood", amount);
                 	ResourcesHelper.Add( state.Resources, deltas );
                    break;

                case "stone":
					deltas.Add("Stone", amount);
                 	ResourcesHelper.Add( state.Resources, deltas );
                    break;

                case "steel":
					deltas.Add("Steel", amount);
		           	ResourcesHelper.Add( state.Resources, deltas );
                    break;

                case "xp":
		            PlayerHelper.AddExperience(state, amount);
					break;
            }

            return CommandExecutionResult.Done();
        }

        protected CommandExecutionResult ExecuteUpgradeCheat(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            string type = args.GetString("Type");
            string target = args.GetString("Target");
            int level = args.GetInt("Level");

            // A level of zero or below changes nothing.
            if (level <= 0) return CommandExecutionResult.Done();
            
	    	if (type == "building") {
		        // The level is written directly, with no checks or cost. An unknown building id is
		        // skipped silently, and the change event carries the building's own Id.
		        if(state.Island.Buildings.ContainsKey( target )) {
					state.Island.Buildings[target].Level = level;
					Locator.SharedEvents.FireBuildingChangedEvent( Constants.SLEvents.BuildingLevelChanged, state.Island.Buildings[target].Id  ); 
				}
	    	}
            else if (type == "unit") {
                // Unit levels are stored by target name in UnitsUpgradeLevel without checking that
                // the unit exists.
                state.UnitsUpgradeLevel[target] = level;
            }

            return CommandExecutionResult.Done();
        }

        protected CommandExecutionResult ExecuteGenerateCheat(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            string type = args.GetString("Type");
            int amount = args.GetInt("Amount");

            // Only the history type is handled, and any other Type does nothing. Amount sets how
            // many entries are made; zero or less makes none.
            if (type == "history")
            {
                var allIslands = new List<string>(state.GlobalMap.IslandsData.Keys);
                var randomEvents = new List<string>() { 
                    "attacked", 
                    "defeated",
                    "scout",
                    "trade"
                };
                // 60*60*24 is the number of seconds in a day, and multiplying by 1000 gives
                // milliseconds, so each entry lies up to one day before serverTime; e.g. a draw of
                // 3600 places it 3,600,000 earlier, one hour.
                for (var i=0; i<amount; i++) {
                    // Each entry picks a random island, event type and age from the state's random
                    // source, with an empty AssaultModel.
                    BattlesHelper.AddHistory(
                        state, 
                        allIslands[state.GetNextRandom(0, allIslands.Count)], 
                        serverTime - state.GetNextRandom(1, 60*60*24) * 1000, 
                        randomEvents[state.GetNextRandom(0, randomEvents.Count)],
                        new AssaultModel()
                    );
                }
            }

            return CommandExecutionResult.Done();
        }

        protected CommandExecutionResult ExecuteAddFakeGlobalMapHistory(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            // Builds nine fixed entries, keyed a to i, and assigns the whole dictionary to
            // GlobalMap.History, discarding any history already there.
            Dictionary<string, GlobalMapHistoryModel> history = new Dictionary<string, GlobalMapHistoryModel>();

            // The ages come from DateTime.UtcNow rather than serverTime, so they follow the local
            // clock: 2, 56 and 92 hours back.
            var minus2h = DateTime.UtcNow.Subtract(new TimeSpan(2, 0, 0));
            var minus56h = DateTime.UtcNow.Subtract(new TimeSpan(56, 0, 0));
            var minus92h = DateTime.UtcNow.Subtract(new TimeSpan(92, 0, 0));

            // One raid object is shared by every entry, so editing the Assault of one entry
            // changes what all of them show.
            var raid = new AssaultModel()
            {
                AttackerName = "TestAttacker",
                AttackerVP = 1,
                AttackerLevel = 4,
                VPDecreaseCount = -4,
            };
            raid.IsRewardClaimed = false;
            raid.Units = new Dictionary<string, AssaultUnitModel>();
            // Rifleman lands 16 and loses all 16; Tank lands 10 and loses 4.
            raid.Units["Rifleman"] = new AssaultUnitModel() { 
                DefId = "Rifleman", 
                Landed = 16, 
                Destroyed = 16 
            };
            raid.Units["Tank"] = new AssaultUnitModel() { 
                DefId = "Tank", 
                Landed = 10, 
                Destroyed = 4 
            };
            raid.RaidedResources = new Dictionary<string, int>();
            raid.RaidedResources["Soft"] = 46;
            raid.RaidedResources["Wood"] = 58;
            raid.RaidedResources["Steel"] = 69;

            // Entries a to c are two attacked events and one defeated event at 2 hours; d and e
            // are defeated events at 56 hours; f to i are two scout and two islandLost events at
            // 92 hours.
            history["a"] = new GlobalMapHistoryModel() {
                Looked = false,
                EventType = "attacked",
                Time = PlayerHelper.ToUnixTime(minus2h),
                IslandId = "1003",
                Assault = raid
            };

            history["b"] = new GlobalMapHistoryModel() {
                Looked = false,
                EventType = "attacked",
                Time = PlayerHelper.ToUnixTime(minus2h),
                IslandId = "1003",
                Assault = raid
            };

            history["c"] = new GlobalMapHistoryModel() {
                Looked = false,
                EventType = "defeated",
                Time = PlayerHelper.ToUnixTime(minus2h),
                IslandId = "1006",
                Assault = raid
            };

            history["d"] = new GlobalMapHistoryModel() {
                Looked = false,
                EventType = "defeated",
                Time = PlayerHelper.ToUnixTime(minus56h),
                IslandId = "1006",
                Assault = raid
            };

            history["e"] = new GlobalMapHistoryModel() {
                Looked = false,
                EventType = "defeated",
                Time = PlayerHelper.ToUnixTime(minus56h),
                IslandId = "1006",
                Assault = raid
            };

            history["f"] = new GlobalMapHistoryModel() {
                Looked = false,
                EventType = "scout",
                Time = PlayerHelper.ToUnixTime(minus92h),
                IslandId = "1006",
                Assault = raid
            };

             history["g"] = new GlobalMapHistoryModel() {
                Looked = false,
                EventType = "scout",
                Time = PlayerHelper.ToUnixTime(minus92h),
                IslandId = "1006",
                Assault = raid
            };

             history["h"] = new GlobalMapHistoryModel() {
                Looked = false,
                EventType = "islandLost",
                Time = PlayerHelper.ToUnixTime(minus92h),
                IslandId = "1006",
                Assault = raid
            };

            history["i"] = new GlobalMapHistoryModel() {
                Looked = false,
                EventType = "islandLost",
                Time = PlayerHelper.ToUnixTime(minus92h),
                IslandId = "1006",
                Assault = raid
            };

            state.GlobalMap.History = history;

            return CommandExecutionResult.Done();
        }
    }
}
