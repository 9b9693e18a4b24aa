using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ClientLogic;
using Common;
using Shared.Args;
using Shared.DataModels;
using Shared.Definitions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// Boots the program once, as the Player example does, against the server stand-in on a free
    /// loopback port; each test then starts from a new player's state from src/Defs.
    /// </summary>
    public static class Game
    {
        public const long START = 1700000000000;

        static DefinitionsHolder defs;
        public static GameServer.Server Server { get; private set; }
        public static bool Booted { get; private set; }
        public static PlayerStateModel BootedPlayer { get; private set; }
        public static DefinitionsHolder BootedDefs { get; private set; }

        public static DefinitionsHolder LoadDefs()
        {
            var holder = new DefinitionsHolder();
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Defs")))
                holder.Parse(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
            holder.Lock();
            return holder;
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static void Boot()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "security-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Application.persistentDataPath);
            Server = new GameServer.Server("127.0.0.1", FreePort(), AppContext.BaseDirectory);
            Server.Start();
            SceneManager.RegisterScene("LoadingScene", "LoadingSceneManager");
            SceneManager.RegisterScene("BuildScene", "BuildSceneManager");
            SceneManager.RegisterScene("ScoutScene", "ScoutSceneManager");
            SceneManager.RegisterScene("BattleScene", "BattleSceneManager");
            new GameObject("StartScene").AddComponent<StartSceneManager>();
            Locator.Http.DefaultUri = Server.Url;
            Booted = RunUntil(() => Locator.ScenesSwitcher.CurrentScene is BuildSceneManager && Locator.GUI.Preloader == null);
            BootedPlayer = Locator.Player;
            BootedDefs = Locator.Defs;
            defs = LoadDefs();
        }

        public static void Reset()
        {
            if (defs == null)
                Boot();
            Locator.Http.Reset();
            Locator.Http.DefaultUri = Server.Url;
            // A new device on the server for each test, so that what one test's batches change
            // there does not reach the next.
            Locator.Accounts.HybridId = null;
            NetApi.Http.Facade.CreateUnsignedRequest((sender, args) => Locator.Accounts.HybridId = NetApi.Responses.AuthResponse.Create(args.RawData).Data.HybridId, "auth", new Dictionary<string, object>());
            Xunit.Assert.True(RunUntil(() => Locator.Accounts.HybridId != null));
            Locator.Defs = defs;
            Locator.Timer = new NetApi.Timer(START);
            Locator.SharedEvents = new SharedEventsManager();
            Locator.Batches.Reset();
            Locator.SharedManager = new CommandsExecutor();
            Locator.SharedManager.Init();
            Locator.Player = GameServer.PlayerStates.CreateNew(defs, "Tester", START);
        }

        /// <summary>
        /// A new player's home island, loaded as the scenes switcher loads a scene.
        /// </summary>
        public static BuildSceneManager Home()
        {
            Reset();
            Locator.ScenesSwitcher.SwitchScene(ScenesSwitcher.SCENES.BuildScene);
            Xunit.Assert.True(RunUntil(() => Locator.GUI.Preloader == null));
            return Locator.ScenesSwitcher.GetScene<BuildSceneManager>();
        }

        /// <summary>
        /// A finger's tap where the camera shows the point.
        /// </summary>
        public static void Touch(Vector3 world)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(world);
            Input.Press(screen);
            Engine.RunFrame(0.05f);
            Input.Release(screen);
            Engine.RunFrame(0.05f);
        }

        /// <summary>
        /// A finger pressed at one point, moved to the other and lifted.
        /// </summary>
        public static void Drag(Vector3 from, Vector3 to)
        {
            Input.Press(Camera.main.WorldToScreenPoint(from));
            Engine.RunFrame(0.05f);
            Input.Move(Camera.main.WorldToScreenPoint(to));
            Engine.RunFrame(0.05f);
            Input.Release(Camera.main.WorldToScreenPoint(to));
            Engine.RunFrame(0.05f);
        }

        /// <summary>
        /// The object at that path of names under the owner.
        /// </summary>
        public static Transform Child(Component owner, string path)
        {
            Transform t = owner.transform;
            foreach (string name in path.Split('/'))
                for (int i = 0; i < t.childCount; i++)
                    if (t.GetChild(i).name == name)
                    {
                        t = t.GetChild(i);
                        break;
                    }
            Xunit.Assert.Equal(path.Substring(path.LastIndexOf('/') + 1), t.name);
            return t;
        }

        public static string Text(Component owner, string path)
        {
            return Child(owner, path).GetComponent<UILabel>().text;
        }

        /// <summary>
        /// A tap on the button at that path under the owner.
        /// </summary>
        public static void Tap(Component owner, string path)
        {
            EventDelegate.Execute(Child(owner, path).GetComponent<UIButton>().onClick);
            Engine.RunFrame(0.05f);
        }

        /// <summary>
        /// A tap on an item of the building's tooltip.
        /// </summary>
        public static void TapTooltip(Behaviours.BuildingBehaviour building, string item)
        {
            Transform tooltip = building.transform.GetChild(0);
            for (int i = 0; i < tooltip.childCount; i++)
                if (tooltip.GetChild(i).name == item)
                {
                    Touch(tooltip.GetChild(i).position);
                    return;
                }
            Xunit.Assert.Fail("No tooltip item " + item);
        }

        public static T Dialog<T>() where T : GameGUI.GUIMediatorBase
        {
            return Locator.GUI.Dialogs.Current as T;
        }

        /// <summary>
        /// Runs frames, as the host does, until the condition holds; false after ten seconds.
        /// </summary>
        public static bool RunUntil(Func<bool> condition)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > 10)
                    return false;
                Engine.RunFrame(0.05f);
                System.Threading.Thread.Sleep(2);
            }
            return true;
        }

        /// <summary>
        /// Moves the clock on by at least that time: Time.unscaledTime is a float, so a hundredth
        /// of a second more keeps its rounding from leaving the server time a millisecond short.
        /// </summary>
        public static void Wait(float seconds)
        {
            Time.time += seconds + 0.01f;
            Time.unscaledTime += seconds + 0.01f;
        }

        public static CommandExecutionResult Run(string commandId, BaseCommandArgs args)
        {
            return Locator.SharedManager.ExecuteCommand(Locator.Player, commandId, args);
        }

        public static BaseCommandArgs Args(params object[] pairs)
        {
            var args = new BaseCommandArgs();
            for (int i = 0; i < pairs.Length; i += 2)
                args.Set((string)pairs[i], pairs[i + 1]);
            return args;
        }

        public static int Res(string name)
        {
            int amount;
            Locator.Player.Resources.TryGetValue(name, out amount);
            return amount;
        }

        public static Dictionary<string, int> Resources()
        {
            return new Dictionary<string, int>(Locator.Player.Resources);
        }
    }
}
