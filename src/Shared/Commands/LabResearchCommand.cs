/*
 * Lays out laboratory research for the subclasses below, which supply the process id, the target
 * read from the args and the level, price and duration lookups, while the base checks the upgrade
 * center, charges and starts or finishes the process. Execute runs CanExecute first, so both entry
 * points share one check. The instant price comes from the normal price and duration through
 * UpgradeBuildingCommand, so both change together. The three subclasses cover units, weapons and
 * building defs.
 */
using System.Collections.Generic;
using Common;
using Shared.Args;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Commands {
    /// <summary>
    /// Research in the laboratory: the idle laboratory runs the process for its price and time, or,
    /// with "instant", the research is done at once for the hard price.
    /// </summary>
    public abstract class LabResearchCommand : BaseCommand {

        /// <summary>
        /// Becomes the Id of the ProcessStateModel built in Execute.
        /// </summary>
        protected abstract string ProcessId { get; }
        protected abstract string GetTarget(BaseCommandArgs args);
        protected abstract bool HasNextLevel(PlayerStateModel state, string target);
        protected abstract Dictionary<string, int> GetPrice(PlayerStateModel state, string target);
        protected abstract long GetDuration(PlayerStateModel state, string target);

        public override CommandExecutionResult CanExecute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            BuildingModel lab = state.GetUpgradeCenter();
            // There is nothing to research when no upgrade center exists or the target has no
            // level above its current one.
            if (lab == null || !HasNextLevel(state, GetTarget(args))) {
                return CommandExecutionResult.Error("Nothing to research");
            }
            // An instant research skips the busy check, so it is allowed while the laboratory is
            // running another process.
            if (!UpgradeBuildingCommand.IsInstant(args) && lab.State.Id != "Idle") {
                return CommandExecutionResult.Error("The laboratory is busy");
            }
            return CommandExecutionResult.Done();
        }

        public override int GetInstantFinishPrice(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            string target = GetTarget(args);
            return UpgradeBuildingCommand.GetInstantPrice(GetPrice(state, target), GetDuration(state, target));
        }

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            CommandExecutionResult result = CanExecute(state, args, serverTime);
            // Any non-Ok result from the checks is returned as is, before anything is spent.
            if (result.GetResult() != Constants.ExecutionResult.Ok) {
                return result;
            }
            string target = GetTarget(args);
            BuildingModel lab = state.GetUpgradeCenter();

            bool instant = UpgradeBuildingCommand.IsInstant(args);
            // An instant research pays only the hard amount that ToHardPrice makes of the instant
            // price; a normal one pays the target's resource price.
            var price = instant ? ResourcesHelper.ToHardPrice(GetInstantFinishPrice(state, args, serverTime)) : GetPrice(state, target);
            if (!ResourcesHelper.SpendResourcesAccepted(state, price, true)) {
                return CommandExecutionResult.Error("Unable to spend accepted resources");
            }

            // The process is built in both cases; EndTime is the duration after serverTime, e.g. a
            // 90 s research gives serverTime + 90000.
            var process = new ProcessStateModel { Id = ProcessId, Target = target, StartTime = serverTime, EndTime = serverTime + GetDuration(state, target) };
            if (instant) {
                // Here the lab's State is not assigned; the process goes to ProcessInstantFinish
                // instead.
                BuildingsHelper.ProcessInstantFinish(state, lab, serverTime, process);
            } else {
                lab.State = process;
                Locator.SharedEvents.FireBuildingChangedEvent(Constants.SLEvents.StateChanged, lab.Id);
            }
            return CommandExecutionResult.Done();
        }
    }

    public class UpgradeUnitCommand : LabResearchCommand {

        public const string COMMAND_NAME = "UpgradeUnitCommand";

        protected override string ProcessId { get { return "UpgradeUnit"; } }

        protected override string GetTarget(BaseCommandArgs args) { return args.GetString("unitDefId"); }

        protected override bool HasNextLevel(PlayerStateModel state, string target) {
            // The next level is the current upgradeable level plus one; e.g. a unit at level 2
            // needs key 3 in its Levels.
            return Locator.Defs.Units[target].Levels.ContainsKey(UnitsHelper.GetUpgradeableUnitLevel(state, target) + 1);
        }

        protected override Dictionary<string, int> GetPrice(PlayerStateModel state, string target) {
            return UnitsHelper.GetUnitUpgradePrice(state, target);
        }

        protected override long GetDuration(PlayerStateModel state, string target) {
            // ResearchTimeS is in seconds; multiplying by 1000L gives milliseconds as a long, e.g.
            // 3600 s becomes 3600000 ms.
            return Locator.Defs.Units[target].Levels[UnitsHelper.GetUpgradeableUnitLevel(state, target) + 1].ResearchTimeS * 1000L;
        }
    }

    public class UpgradeWeaponCommand : LabResearchCommand {

        public const string COMMAND_NAME = "UpgradeProjectileCommand";

        protected override string ProcessId { get { return "UpgradeWeapon"; } }

        protected override string GetTarget(BaseCommandArgs args) { return args.GetString("weaponDefId"); }

        protected override bool HasNextLevel(PlayerStateModel state, string target) {
            return Locator.Defs.Weapons[target].Levels.ContainsKey(ProjectilesHelper.GetUpgradeableProjectileLevel(state, target) + 1);
        }

        protected override Dictionary<string, int> GetPrice(PlayerStateModel state, string target) {
            return ProjectilesHelper.GetWeaponUpgradePrice(state, target);
        }

        protected override long GetDuration(PlayerStateModel state, string target) {
            return Locator.Defs.Weapons[target].Levels[ProjectilesHelper.GetUpgradeableProjectileLevel(state, target) + 1].ResearchTimeS * 1000L;
        }
    }

    /// <summary>
    /// Research of a building def (traps) for every building of that def; BuildingId holds the def id.
    /// </summary>
    public class GlobalUpgradeBuildingCommand : LabResearchCommand {

        public const string COMMAND_NAME = "GlobalUpgradeBuildingCommand";

        protected override string ProcessId { get { return "GlobalUpgradeBuilding"; } }

        protected override string GetTarget(BaseCommandArgs args) { return (args as BuildingCommandArgs).BuildingId; }

        protected override bool HasNextLevel(PlayerStateModel state, string target) {
            // Both a defined next global level and CanGlobalUpgrade for the def are required.
            return Locator.Defs.Buildings[target].Levels.ContainsKey(BuildingsHelper.GetBuildingGlobalLevel(state, target) + 1)
                && BuildingsHelper.CanGlobalUpgrade(state, target);
        }

        protected override Dictionary<string, int> GetPrice(PlayerStateModel state, string target) {
            return BuildingsHelper.GetGlobalUpgradeBuildingPrice(state, target);
        }

        protected override long GetDuration(PlayerStateModel state, string target) {
            // The duration is GetBuildTime of the next global level rather than a research time
            // field.
            return BuildingsHelper.GetBuildTime(Locator.Defs.Buildings[target].Levels[BuildingsHelper.GetBuildingGlobalLevel(state, target) + 1]);
        }
    }
}
