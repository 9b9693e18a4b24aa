/*
 * Names one building by id for building commands such as CancelProcessCommand, together with an
 * Instant flag.
 */
namespace Shared.Args
{
    public class BuildingCommandArgs : BaseCommandArgs
    {
        public string BuildingId;
        public bool Instant;

        public BuildingCommandArgs() {}

        public BuildingCommandArgs(string buildingId, bool instant = false)
        {
            BuildingId = buildingId;
            Instant = instant;
        }
    }
}
