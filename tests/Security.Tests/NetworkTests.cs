/*
 * Runs the client's networking against a local GameServer, started fresh on a free port for each
 * test. Connect takes the client through unsigned auth and signed init, then loads the defs from
 * the server's CDN. The tests then check caching of defs, batched commands, results the server
 * applies to state, batches kept on disk after a failed send, and refusal of a wrong signature.
 * Each test's checks combine client state with the counters the server keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ClientLogic;
using NetApi.Http;
using NetApi.Responses;
using Shared.Args;
using Shared.Definitions;
using UnityEngine;
using Xunit;
using static Security.Tests.Game;

namespace Security.Tests
{
    public class NetworkTests : IDisposable
    {
        readonly GameServer.Server server;

        /// <summary>
        /// xUnit creates a new instance per test. Each test therefore gets Reset state and its own
        /// server, which Dispose stops afterwards.
        /// </summary>
        public NetworkTests()
        {
            Reset();
            server = new GameServer.Server("127.0.0.1", FreePort(), AppContext.BaseDirectory);
            server.Start();
            Locator.Http.DefaultUri = server.Url;
        }

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// Sends one request and runs the game loop until the listener has captured the response,
        /// failing the test if none arrives.
        /// </summary>
        static ResponseEventArgs Request(bool signed, string handler, Dictionary<string, object> data)
        {
            ResponseEventArgs response = null;
            EventHandler<ResponseEventArgs> listener = (sender, args) => response = args;
            if (signed)
                Facade.CreateSignedRequest(listener, handler, data);
            else
                Facade.CreateUnsignedRequest(listener, handler, data);
            Assert.True(RunUntil(() => response != null));
            return response;
        }

        /// <summary>
        /// auth and init, then the defs from the CDN or the cache; true when the defs loaded.
        /// </summary>
        static bool Connect()
        {
            // Auth is sent unsigned, and its HybridId is stored on Accounts before the signed init
            // request.
            Locator.Accounts.HybridId = AuthResponse.Create(Request(false, "auth", new Dictionary<string, object>()).RawData).Data.HybridId;
            InitData init = InitResponse.Create(Request(true, "init", new Dictionary<string, object>()).RawData).Data;
            // Replaces the timer, player, defs and I18n with fresh ones, so nothing from an
            // earlier Connect is reused.
            Locator.Timer = new NetApi.Timer(init.ServerContext.Time);
            Locator.Player = init.PlayerState;
            Locator.Defs = new DefinitionsHolder();
            Locator.I18n = new Settings.I18n();

            // Null while the load is pending, then set by one of the two callbacks. The && keeps
            // loaded.Value from being read when RunUntil gave up.
            bool? loaded = null;
            var loader = new Settings.DefsLoader(init.CdnUrl);
            loader.OnSuccess += x => loaded = true;
            loader.OnError += x => loaded = false;
            init.Configs.ForEach(loader.AddToQueue);
            loader.Load();
            return RunUntil(() => loaded != null) && loaded.Value;
        }

        [Fact]
        public void InitFillsThePlayerAndTheDefsWhichTheNextLoadTakesFromTheCache()
        {
            // Deleting the manifest forces the first Connect to fetch from the CDN, which takes
            // two requests.
            Directory.CreateDirectory(Application.persistentDataPath + "/Defs");
            File.Delete(Application.persistentDataPath + "/Defs/manifest.json");
            Assert.True(Connect());
            Assert.Equal(2, server.CdnRequests);
            Assert.Equal("Captain", Locator.Player.Name);
            Assert.Equal("Headquarter", Locator.Player.Island.Buildings["Headquarter"].DefId);
            Assert.Equal(server.Defs.Buildings.Count, Locator.Defs.Buildings.Count);
            Assert.Equal("Headquarters", Locator.I18n.GetBuildingName("Headquarter"));

            // The second load finds the manifest cached, so the CDN count stays at 2 while the
            // defs are still complete.
            Assert.True(Connect());
            Assert.Equal(2, server.CdnRequests);
            Assert.Equal(server.Defs.Units.Count, Locator.Defs.Units.Count);
            // The loaded defs reject writes.
            Assert.Throws<InvalidOperationException>(() => Locator.Defs.Units["Rifleman"] = null);

            // A handler name with a leading slash must still reach auth.
            Assert.Equal(JsonResponse.CODE_SUCCESS, AuthResponse.Create(Request(false, "/auth", new Dictionary<string, object>()).RawData).Code);
        }

        [Fact]
        public void ACommandIsSentInABatchAndTheReplyClearsIt()
        {
            Assert.True(Connect());
            // The command changes local state and queues it. ForceSend delivers it, and the reply
            // empties the queue after exactly one batch.
            Run("BuildCommand", Args("buildingDefId", "Sawmill", "posX", 7, "posY", 1));
            Assert.True(Locator.Batches.HasChanges);
            Locator.Batches.ForceSend();
            Assert.True(RunUntil(() => !Locator.Batches.HasChanges));
            Assert.Equal(1, server.Batches);
        }

        [Fact]
        public void TheServersServiceResultIsAppliedToTheState()
        {
            Assert.True(Connect());
            Run("ChangeIslandOpponentCommand", Args("IslandId", "1003"));
            // The owner changes only after the server's reply is applied. Two batches are expected
            // by the time the queue is empty.
            Assert.True(RunUntil(() => Locator.Player.GlobalMap.IslandsData["1003"].OwnerId == "rival1"));
            Assert.Equal("Rival 1", Locator.Player.GlobalMap.IslandsData["1003"].OwnerName);
            Assert.True(RunUntil(() => server.Batches == 2 && !Locator.Batches.HasChanges));
        }

        [Fact]
        public void AFailedSendKeepsTheChangeOnDiskUntilTheBatchesAreReloaded()
        {
            Assert.True(Connect());
            // Points requests at another free port where nothing listens, so the send fails.
            Locator.Http.DefaultUri = "http://127.0.0.1:" + FreePort() + "/";
            bool failed = false;
            Locator.Batches.OnBatchFailed += x => failed = true;
            Run("BuildCommand", Args("buildingDefId", "Sawmill", "posX", 7, "posY", 1));
            Locator.Batches.ForceSend();
            Assert.True(RunUntil(() => failed));
            // After the failure the queued change is still on disk in changes.bx.
            Assert.True(new FileInfo(Application.persistentDataPath + "/changes.bx").Length > 0);

            Locator.Http.DefaultUri = server.Url;
            // Init empties the in-memory queue. LoadOldBatches restores the change from disk, and
            // the send then succeeds. The server sees one batch, since the failed attempt never
            // reached it.
            Locator.Batches.Init();
            Assert.False(Locator.Batches.HasChanges);
            Locator.Batches.LoadOldBatches();
            Assert.True(Locator.Batches.HasChanges);
            Locator.Batches.ForceSend();
            Assert.True(RunUntil(() => !Locator.Batches.HasChanges));
            Assert.Equal(1, server.Batches);
        }

        [Fact]
        public void AWrongSignIsRefused()
        {
            Assert.True(Connect());
            // Builds the same fields a signed batch is sent with, with an empty command list.
            var fields = new Dictionary<string, string>();
            fields["platform"] = Locator.AppSettings.Platform;
            fields["client_version"] = Locator.AppSettings.ApplicationVersion;
            fields["api_version"] = Locator.AppSettings.ApiVersion.ToString();
            fields["hybrid_id"] = Locator.Accounts.HybridId;
            fields["data"] = "{\"Commands\":[]}";
            string sign = Facade.ComputeMd5Sign(fields);
            // Swaps the first character for '1' or '0', whichever it is not, so the sign always
            // differs from the true one.
            fields["sign"] = (sign[0] == '0' ? "1" : "0") + sign.Substring(1);
            ResponseEventArgs response = null;
            Locator.Http.AddPostRequest("batch", fields, (sender, args) => response = args);
            Assert.True(RunUntil(() => response != null));
            // The server answers with the wrong-signature code and executes no batch.
            Assert.Equal(JsonResponse.CODE_ERROR_WRONG_SIGNATURE, BatchExecuteResponse.Create(response.RawData).Code);
            Assert.Equal(0, server.Batches);
        }
    }
}
