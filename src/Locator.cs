global using ClientLogic;
global using FSM;

using Common;
using GameGUI;
using NetApi;
using NetApi.Batches;
using NetApi.Http;
using Shared.DataModels;
using Shared.Definitions;
using Services.Resources;
using Sounds;
using UnityEngine;

namespace ClientLogic
{
	/// <summary>
	/// The game's services, reached from everywhere. Player and Timer are set once the server has
	/// answered.
	/// </summary>
	public static class Locator
	{
		const string GUI_PREFAB = "GUI/GUIManager";
		const float REQUEST_TIMEOUT_S = 10f;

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
		public static ResourcesManager Resources;
		public static SoundsManager Sounds;
		public static GUIManager GUI;
		public static CameraController Camera;
		public static ScenesSwitcher ScenesSwitcher;

		/// <summary>
		/// Creates the services in the order their Init needs: settings before the network and the
		/// batches, resources before the GUI, the GUI before the camera.
		/// </summary>
		public static void Init()
		{
			AppSettings = Settings.Settings.Load();
			I18n = new Settings.I18n();
			Defs = new DefinitionsHolder();
			Notifications = new NotificationsManager();
			Accounts = new AccountsManager();
			SharedEvents = new SharedEventsManager();

			Http = NetManager.Create();
			Http.DefaultUri = AppSettings.Servers[AppSettings.PreferredServer];
			Http.Timeout = REQUEST_TIMEOUT_S;
			Batches = BatchesManager.Create();
			Batches.Init();
			SharedManager = new CommandsExecutor();
			SharedManager.Init();

			Resources = new ResourcesManager();
			Sounds = new SoundsManager();
			GameObject gui = (GameObject)Object.Instantiate(Resources.GetSync<GameObject>(GUI_PREFAB), null);
			Object.DontDestroyOnLoad(gui);
			GUI = gui.GetComponent<GUIManager>();
			GUI.Init();
			Camera = CameraController.Create();
			Camera.Init();
			ScenesSwitcher = new ScenesSwitcher();
		}
	}
}
