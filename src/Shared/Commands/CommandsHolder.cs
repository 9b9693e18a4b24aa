/*
 * Builds a fixed registry that maps command name strings to command instances, so a caller can
 * look up a command by the name it arrives with and run it. The table is filled once in the
 * constructor and not changed afterwards. ContainsKey is the check to make before using the
 * indexer.
 */
using System.Collections.Generic;

namespace Shared.Commands
{
    public class CommandsHolder
    {
        /// <summary>
        /// The key is the request name, not the class name: "UpgradeProjectileCommand" resolves to
        /// an UpgradeWeaponCommand and "SkipStateCommand" to a SkipProcessCommand. The same
        /// instance serves every lookup of its name.
        /// </summary>
        private readonly Dictionary<string, BaseCommand> commands = new Dictionary<string, BaseCommand>();

        public CommandsHolder()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so registering two
            // commands under one name makes construction fail instead of replacing the first.
            commands.Add("CHEAT_ADD_PLAYER_RESOURCES", new Cheats.AddPlayerResourcesCommand());
            commands.Add("CHEAT_RESET_PLAYER_STATE", new Cheats.ResetPlayerStateCommand());
            commands.Add("CONSOLE_CHEATS_COMMANDS", new Cheats.ConsoleCheatsCommand());

            // Where a command class exposes COMMAND_NAME, the key is taken from that constant, so
            // the registration and the class share one string.
            commands.Add(GlobalMap.ChangeIslandOpponentCommand.COMMAND_NAME, new GlobalMap.ChangeIslandOpponentCommand());
            commands.Add("OpenGlobalMapZoneCommand", new GlobalMap.OpenGlobalMapZoneCommand());
            commands.Add("UpdateGlobalMapCommand", new GlobalMap.UpdateGlobalMapCommand());
            commands.Add(GlobalMap.ConsumeChestCommand.COMMAND_NAME, new GlobalMap.ConsumeChestCommand());
            commands.Add("StartTradeRaceCommand", new GlobalMap.StartTradeRaceCommand());
            commands.Add("FinishTradeRaceCommand", new GlobalMap.FinishTradeRaceCommand());
            commands.Add(GlobalMap.ClaimHistoryItemRewardCommand.COMMAND_NAME, new GlobalMap.ClaimHistoryItemRewardCommand());

            commands.Add("StartBattleCommand", new Battles.StartBattleCommand());
            commands.Add("EndBattleCommand", new Battles.EndBattleCommand());
            commands.Add("GetOpponentInfoCommand", new Battles.GetOpponentInfoCommand());

            commands.Add("UseServiceResultCommand", new UseServiceResultCommand());
            commands.Add("BuildCommand", new BuildCommand());
            commands.Add("SpawnObstacleCommand", new SpawnObstacleCommand());
            commands.Add("RemoveObstacleCommand", new RemoveObstacleCommand());
            commands.Add("MoveCommand", new MoveCommand());
            commands.Add("SellCommand", new SellCommand());
            commands.Add("UpgradeBuildingCommand", new UpgradeBuildingCommand());
            commands.Add("GlobalUpgradeBuildingCommand", new GlobalUpgradeBuildingCommand());
            commands.Add("UpgradeUnitCommand", new UpgradeUnitCommand());
            commands.Add("UpgradeProjectileCommand", new UpgradeWeaponCommand());
            commands.Add("SkipStateCommand", new SkipProcessCommand());
            commands.Add("CancelProcessCommand", new CancelProcessCommand());
            commands.Add("TickCommand", new TickCommand());
            commands.Add("HireReinforceCommand", new HireReinforceCommand());
            commands.Add("CollectResourcesFromBasesCommand", new CollectResourcesFromBasesCommand());
            commands.Add("TutorialCompleteStepCommand", new TutorialCompleteStepCommand());
            commands.Add("ChangePlayerNameCommand", new ChangePlayerNameCommand());
            commands.Add("InAppPurchasesCommand", new InAppPurchasesCommand());
            commands.Add("ResourceBaseMoveBuildingCommand", new ResourceBases.ResourceBaseMoveBuildingCommand());
            commands.Add("ResourceBaseRemoveObstacleCommand", new ResourceBases.ResourceBaseRemoveObstacleCommand());
        }

        public BaseCommand this[string i]
        {
            // An unknown name throws KeyNotFoundException and a null name throws
            // ArgumentNullException.
            get { return commands[i]; }
        }

        public bool ContainsKey(string name)
        {
            // The null test is needed because Dictionary.ContainsKey itself throws on null; here
            // null just reports false.
            return name != null && commands.ContainsKey(name);
        }
    }
}
