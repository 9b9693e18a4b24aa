/*
 * A cheat that adds amounts of the five resources and experience to the player state, all taken
 * from args.
 */
using System.Collections.Generic;
using Common;
using Shared.Args;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Commands.Cheats
{
    public class AddPlayerResourcesCommand : BaseCommand
    {
        public const string COMMAND_NAME = "CHEAT_ADD_PLAYER_RESOURCES";

        public AddPlayerResourcesCommand()
        {
            IsCheatCommand = true;
        }

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            // All six names must be present in args or GetInt throws before anything changes; each
            // value parses from a number or a numeric string.
            int soft = args.GetInt("Soft");
            int hard = args.GetInt("Hard");
            int wood = args.GetInt("Wood");
            int stone = args.GetInt("Stone");
            int steel = args.GetInt("Steel");
            int xp = args.GetInt("Experience");

            // Every resource is added in one ResourcesHelper.Add call, including those with an
            // amount of zero.
            Dictionary<string, int> resources = new Dictionary<string, int>();
            resources.Add("Wood", wood);
            resources.Add("Stone", stone);
            resources.Add("Steel", steel);
            resources.Add("Soft", soft);
            resources.Add("Hard", hard);

            ResourcesHelper.Add(state.Resources, resources);
            PlayerHelper.AddExperience(state, xp);

            return CommandExecutionResult.Done();
        }
    }
}
