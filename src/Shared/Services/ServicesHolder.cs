using System.Collections.Generic;
using Shared.Args;
using Shared.Constants;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Services
{
	/// <summary>
	/// Applies to the player's state the result the server's service returned; false when the
	/// result does not fit.
	/// </summary>
	public abstract class BaseService
	{
		public abstract bool UseResult(PlayerStateModel state, BaseCommandArgs result, long serverTime);
	}

	public class ServicesHolder
	{
		private readonly Dictionary<string, BaseService> services = new Dictionary<string, BaseService>();

		public ServicesHolder()
		{
			services.Add("GetOpponentsService", new GetOpponentsService());
			services.Add("GetOpponentInfoService", new GetOpponentInfoService());
			services.Add("UseBattleResultService", new UseBattleResultService());
			services.Add("ResourceBaseUpdateService", new GetOpponentsService());
			services.Add("InAppPurchaseService", new InAppPurchaseService());
		}

		public BaseService this[string id]
		{
			get { return services[id]; }
		}

		public bool ContainsKey(string id)
		{
			return id != null && services.ContainsKey(id);
		}
	}

	/// <summary>
	/// Islands and their owners as the server found them.
	/// </summary>
	public class GetOpponentsService : BaseService
	{
		public override bool UseResult(PlayerStateModel state, BaseCommandArgs result, long serverTime)
		{
			var islands = result as IslandsResponseArgs;
			if (islands == null)
				return false;
			foreach (var island in islands.LoadedIslands.Values)
				GlobalMapHelper.AddOrUpdateIsland(state, island);
			return true;
		}
	}

	/// <summary>
	/// The island to scout or attack, with its owner's state.
	/// </summary>
	public class GetOpponentInfoService : BaseService
	{
		public override bool UseResult(PlayerStateModel state, BaseCommandArgs result, long serverTime)
		{
			var target = result as TargetInfoArgs;
			if (target == null || target.TargetInfo == null)
				return false;
			state.BattleTarget = target;
			return true;
		}
	}

	/// <summary>
	/// The victory points the server settled for a PvP battle.
	/// </summary>
	public class UseBattleResultService : BaseService
	{
		public override bool UseResult(PlayerStateModel state, BaseCommandArgs result, long serverTime)
		{
			if (result == null || !result.ContainsKey("VictoryPoints"))
				return false;
			PlayerHelper.ChangeVP(state, result.GetInt("VictoryPoints"));
			return true;
		}
	}

	/// <summary>
	/// A store purchase as the server verified it: the pack is credited only when it was paid.
	/// </summary>
	public class InAppPurchaseService : BaseService
	{
		public override bool UseResult(PlayerStateModel state, BaseCommandArgs result, long serverTime)
		{
			var purchase = result as InAppPurchaseRequestArgs;
			if (purchase == null || !purchase.ContainsKey("Paid") || !purchase.GetBool("Paid"))
				return false;
			foreach (var group in Locator.Defs.InAppPurchases.Values)
			{
				if (group.ContainsKey(purchase.PurchaseId))
				{
					ResourcesHelper.Add(state.Resources, ResourcesHelper.ToHardPrice(group[purchase.PurchaseId].Hard));
					Locator.SharedEvents.FireEvent(SLEvents.PlayerResources, null);
					return true;
				}
			}
			return false;
		}
	}
}
