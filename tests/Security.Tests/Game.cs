using System;
using System.Collections.Generic;
using System.IO;
using ClientLogic;
using Common;
using NetApi.Batches;
using Shared.Args;
using Shared.Definitions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// Joins the game's services as the program does, on a new player's state from src/Defs.
    /// </summary>
    public static class Game
    {
        public const long START = 1700000000000;

        static DefinitionsHolder defs;

        public static DefinitionsHolder LoadDefs()
        {
            var holder = new DefinitionsHolder();
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Defs")))
                holder.Parse(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
            holder.Lock();
            return holder;
        }

        public static void Reset()
        {
            if (defs == null)
            {
                Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "security-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Application.persistentDataPath);
                defs = LoadDefs();
                Locator.AppSettings = Settings.Settings.Load();
                Locator.Batches = BatchesManager.Create();
                Locator.Batches.Init();
                Locator.Accounts = new AccountsManager();
                Locator.Http = NetApi.Http.NetManager.Create();
                Locator.Http.DefaultUri = Locator.AppSettings.Servers[Locator.AppSettings.PreferredServer];
                Locator.Http.Timeout = 10;
            }
            Time.time = 0;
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
