/*
 * Appends the given step id to the completed tutorial steps unless it is already there, so
 * repeating a step leaves the list unchanged; it always reports Done.
 */
using Common;
using Shared.Args;
using Shared.DataModels;

namespace Shared.Commands {
    /// <summary>
    /// Records a finished tutorial step; "Complete" ends the tutorial.
    /// </summary>
    public class TutorialCompleteStepCommand : BaseCommand {

        public const string COMMAND_NAME = "TutorialCompleteStepCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            string stepId = args.GetString("stepId");
            if (!state.TutorialSteps.Contains(stepId)) {
                state.TutorialSteps.Add(stepId);
            }
            return CommandExecutionResult.Done();
        }
    }
}
