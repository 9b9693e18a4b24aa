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
            Locator.Defs = defs;
            Locator.Timer = new NetApi.Timer(START);
            Locator.SharedEvents = new SharedEventsManager();
            Locator.Batches.Reset();
            Locator.SharedManager = new CommandsExecutor();
            Locator.SharedManager.Init();
            Locator.Player = GameServer.PlayerStates.CreateNew(defs, "Tester", START);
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

        public static void Wait(float seconds)
        {
            Time.time += seconds;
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
