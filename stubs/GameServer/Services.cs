// Stand-in for the game server's services: what it answers for the batch commands that run one.
// Opponents come from the other players it keeps, else from rivals it makes from the tables.
using System.Collections.Generic;
using Common;
using JsonUtilsNameSpace;
using Newtonsoft.Json.Linq;
using Shared.Args;
using Shared.DataModels;
using Shared.Definitions;

namespace GameServer
{
    public class Services
    {
        public const int VICTORY_POINTS = 10;

        readonly DefinitionsHolder defs;
        readonly Dictionary<string, PlayerStateModel> players;
        int rivals;

        public Services(DefinitionsHolder defs, Dictionary<string, PlayerStateModel> players)
        {
            this.defs = defs;
            this.players = players;
        }

        public List<ServiceExecuteResultData> Run(PlayerStateModel state, List<ChangeData> changes, long now)
        {
            var results = new List<ServiceExecuteResultData>();
            foreach (var change in changes)
            {
                JObject args = string.IsNullOrEmpty(change.ParamsData) ? new JObject() : JObject.Parse(change.ParamsData);
                JObject baseArgs = args["baseArgs"] as JObject ?? new JObject();
                switch (change.Action)
                {
                    case "GetOpponentInfoCommand":
                        Add(results, change, "GetOpponentInfoService", OpponentInfo(state, (string)baseArgs["IslandId"], now));
                        break;
                    case "ChangeIslandOpponentCommand":
                        var islands = new IslandsResponseArgs { Time = now, IgnoreHistory = true };
                        string islandId = (string)baseArgs["IslandId"];
                        islands.LoadedIslands[islandId] = NewRival(state, islandId);
                        Add(results, change, "GetOpponentsService", islands);
                        break;
                    case "OpenGlobalMapZoneCommand":
                    case "UpdateGlobalMapCommand":
                        Add(results, change, "GetOpponentsService", new IslandsResponseArgs
                        {
                            Time = now,
                            ZoneId = (string)baseArgs["ZoneId"],
                            FromUpdate = change.Action == "UpdateGlobalMapCommand",
                            LoadedIslands = state.GlobalMap.IslandsData
                        });
                        break;
                    case "EndBattleCommand":
                        EndBattle(results, change, state, args, now);
                        break;
                    case "InAppPurchasesCommand":
                        // The billing stand-in: no purchase is ever paid.
                        var purchase = args.ToObject<InAppPurchaseRequestArgs>();
                        purchase.Set("Paid", false);
                        Add(results, change, "InAppPurchaseService", purchase);
                        break;
                }
            }
            return results;
        }

        static void Add(List<ServiceExecuteResultData> results, ChangeData change, string serviceId, BaseCommandArgs result)
        {
            results.Add(new ServiceExecuteResultData
            {
                Id = results.Count + 1,
                CommandId = change.CmdId,
                ServiceId = serviceId,
                ResultData = JsonUtils.GetJsonString(result)
            });
        }

        GlobalMapIslandDataModel NewRival(PlayerStateModel state, string islandId)
        {
            rivals++;
            var island = state.GlobalMap.IslandsData[islandId];
            island.OwnerId = "rival" + rivals;
            island.OwnerName = "Rival " + rivals;
            island.OwnerType = "pvp";
            return island;
        }

        /// <summary>
        /// The island's owner with the buildings a player starts with: another player the server
        /// keeps, or a rival made from the tables.
        /// </summary>
        TargetInfoArgs OpponentInfo(PlayerStateModel state, string islandId, long now)
        {
            var island = state.GlobalMap.IslandsData[islandId];
            PlayerStateModel owner;
            if (!players.TryGetValue(island.OwnerId ?? string.Empty, out owner))
            {
                owner = PlayerStates.CreateNew(defs, island.OwnerName, now);
                var view = defs.GlobalMap.IslandsViews[defs.GlobalMap.Islands[islandId].Model];
                owner.Island.Buildings = LayOut(owner.Island.Buildings.Values, view);
                AddDefences(owner.Island.Buildings, view, island.Level, now);
            }
            return new TargetInfoArgs
            {
                OpponentId = island.OwnerId,
                OpponentType = island.OwnerType,
                OpponentName = island.OwnerName,
                GlobalMapIslandDefId = islandId,
                TargetInfo = new BaseStateModel { Name = owner.Name, Level = island.Level, Resources = owner.Resources, Island = owner.Island }
            };
        }

        /// <summary>
        /// A rival's buildings on its own island's view: each where it stands if that spot is on
        /// the view and free, else on the first free spot, or left out where none is left.
        /// </summary>
        Dictionary<string, BuildingModel> LayOut(IEnumerable<BuildingModel> buildings, GlobalMapIslandViewDef view)
        {
            var laidOut = new Dictionary<string, BuildingModel>();
            foreach (var building in buildings)
            {
                int size = defs.Buildings[building.DefId].MapW;
                if (!IsFree(laidOut, view, building.Position.X, building.Position.Y, size))
                    building.Position = FreeSpot(laidOut, view, size);
                if (building.Position != null)
                    laidOut[building.Id] = building;
            }
            return laidOut;
        }

        /// <summary>
        /// A rival's defences: the towers and traps (the buildings with an attack radius) that
        /// HQLevels allows at the island's level, each on the first free spot of the island's
        /// view.
        /// </summary>
        void AddDefences(Dictionary<string, BuildingModel> buildings, GlobalMapIslandViewDef view, int level, long now)
        {
            HQLevelDef allowed;
            if (!defs.HQLevels.TryGetValue(level, out allowed))
                return;
            foreach (var entry in allowed.Buildings)
            {
                BuildingDef def = defs.Buildings[entry.Key];
                if (def.MaxAttackRadius <= 0)
                    continue;
                for (int n = 1; n <= entry.Value; n++)
                {
                    IntPointModel spot = FreeSpot(buildings, view, def.MapW);
                    if (spot == null)
                        break;
                    buildings[def.DefId + n] = new BuildingModel
                    {
                        Id = def.DefId + n,
                        DefId = def.DefId,
                        Level = 1,
                        Position = spot,
                        State = new ProcessStateModel { Id = "Idle", StartTime = now, EndTime = now }
                    };
                }
            }
        }

        IntPointModel FreeSpot(Dictionary<string, BuildingModel> buildings, GlobalMapIslandViewDef view, int size)
        {
            for (int x = 1; x + size <= view.Width; x++)
                for (int y = 0; y + size <= view.Height; y++)
                    if (IsFree(buildings, view, x, y, size))
                        return new IntPointModel { X = x, Y = y };
            return null;
        }

        /// <summary>
        /// The square of that size at x, y lies on the view, off the shore column x = 0 that stays
        /// free for landing, and on no other building.
        /// </summary>
        bool IsFree(Dictionary<string, BuildingModel> buildings, GlobalMapIslandViewDef view, int x, int y, int size)
        {
            bool free = x >= 1 && y >= 0 && x + size <= view.Width && y + size <= view.Height;
            foreach (var other in buildings.Values)
            {
                int otherSize = defs.Buildings[other.DefId].MapW;
                free &= x >= other.Position.X + otherSize || other.Position.X >= x + size
                    || y >= other.Position.Y + otherSize || other.Position.Y >= y + size;
            }
            return free;
        }

        void EndBattle(List<ServiceExecuteResultData> results, ChangeData change, PlayerStateModel state, JObject args, long now)
        {
            string islandId = (string)args["TargetId"];
            bool victory = (bool)args["IsVictory"];
            if (victory && !string.IsNullOrEmpty(islandId))
            {
                var taken = state.GlobalMap.IslandsData[islandId];
                taken.OwnerType = "player";
                taken.OwnerName = state.Name;
                taken.Rewards = null;
                taken.TimedStatus.StartTime = now;
            }
            if (string.IsNullOrEmpty(islandId) || (string)args["OpponentType"] == "pvp")
            {
                var points = new BaseCommandArgs();
                points.Set("VictoryPoints", victory ? VICTORY_POINTS : -VICTORY_POINTS / 2);
                Add(results, change, "UseBattleResultService", points);
            }
            if (!string.IsNullOrEmpty(islandId) && defs.GlobalMap.Islands[islandId].IslandType == "resources")
            {
                var island = state.GlobalMap.IslandsData[islandId];
                var update = new IslandsResponseArgs { Time = now };
                update.LoadedIslands[islandId] = island;
                Add(results, change, "ResourceBaseUpdateService", update);
            }
        }
    }
}
