global using ClientLogic;

using Common;
using NetApi;
using NetApi.Batches;
using NetApi.Http;
using Shared.DataModels;
using Shared.Definitions;

namespace ClientLogic
{
	/// <summary>
	/// The game's services, reached from everywhere. Player and Timer are set once the server has
	/// answered.
	/// </summary>
	public static class Locator
	{
		public static Settings.Settings AppSettings;
		public static Settings.I18n I18n;
		public static DefinitionsHolder Defs;
		public static Timer Timer;
		public static PlayerStateModel Player;
		public static NotificationsManager Notifications;
		public static CommandsExecutor SharedManager;
		public static SharedEventsManager SharedEvents;
		public static BatchesManager Batches;
		public static NetManager Http;
		public static AccountsManager Accounts;
	}
}
