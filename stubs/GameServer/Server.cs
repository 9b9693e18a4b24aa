// Stand-in for the game server and its CDN, on a loopback port: auth, init, batch, and the defs
// files. It keeps each device's state as it was created and does not replay commands; for the
// commands of a batch that run a service it answers the service's result.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using NetApi.Http;
using NetApi.Responses;
using Newtonsoft.Json;
using Shared.DataModels;
using Shared.Definitions;

namespace GameServer
{
    public class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, PlayerStateModel> players = new Dictionary<string, PlayerStateModel>();
        readonly Dictionary<string, byte[]> cdn = new Dictionary<string, byte[]>();
        readonly Services services;

        public DefinitionsHolder Defs { get; private set; }
        public string Url { get; private set; }
        public int Batches { get; private set; }
        public int CdnRequests { get; private set; }

        /// <summary>
        /// Serves the tables of contentDir/Defs and the labels of contentDir/Resources/Settings.
        /// </summary>
        public Server(string host, int port, string contentDir)
        {
            Defs = new DefinitionsHolder();
            foreach (string file in Directory.GetFiles(Path.Combine(contentDir, "Defs")))
                Defs.Parse(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
            Defs.Lock();
            var stream = new MemoryStream();
            Defs.Serialize(new BinaryWriter(stream));
            cdn["Common.bin"] = stream.ToArray();
            cdn["Dictionary.csv"] = File.ReadAllBytes(Path.Combine(contentDir, "Resources", "Settings", "Dictionary.csv"));
            services = new Services(Defs, players);

            Url = "http://" + host + ":" + port + "/";
            listener.Prefixes.Add(Url);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Listen);
        }

        public void Dispose()
        {
            listener.Close();
        }

        async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Reply(context, Json(JsonResponse.CODE_ERROR_COMMON, e.Message, null));
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            if (path.StartsWith("cdn/"))
            {
                CdnRequests++;
                byte[] file;
                if (!cdn.TryGetValue(path.Substring(4), out file))
                    context.Response.StatusCode = 404;
                Reply(context, file ?? new byte[0]);
                return;
            }

            var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            var data = JsonConvert.DeserializeObject<Dictionary<string, object>>(form["data"] ?? "{}");
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            lock (players)
            {
                if (path == "auth")
                {
                    object sent;
                    string hybridId = data.TryGetValue("HybridId", out sent) && sent != null && players.ContainsKey(sent.ToString())
                        ? sent.ToString() : Guid.NewGuid().ToString("N");
                    if (!players.ContainsKey(hybridId))
                        players[hybridId] = PlayerStates.CreateNew(Defs, "Captain", now);
                    Reply(context, Json(JsonResponse.CODE_SUCCESS, null, new { HybridId = hybridId }));
                    return;
                }

                string id = form["hybrid_id"];
                if (id == null || !players.ContainsKey(id))
                {
                    Reply(context, Json(JsonResponse.CODE_ERROR_AUTH_FAILED, "Unknown device", null));
                    return;
                }
                var signed = new Dictionary<string, string>();
                foreach (string key in form.AllKeys)
                    signed[key] = form[key];
                if (form["sign"] != Facade.ComputeMd5Sign(signed))
                {
                    Reply(context, Json(JsonResponse.CODE_ERROR_WRONG_SIGNATURE, "Wrong sign", null));
                    return;
                }

                if (path == "init")
                {
                    var configs = new List<Config>();
                    foreach (var file in cdn)
                        configs.Add(new Config { Name = file.Key, Crc = Crc32(file.Value) });
                    Reply(context, Json(JsonResponse.CODE_SUCCESS, null, new InitData
                    {
                        CdnUrl = Url + "cdn/",
                        Configs = configs,
                        ServerContext = new ServerContext { Time = now },
                        PlayerState = players[id]
                    }));
                }
                else if (path == "batch")
                {
                    Batches++;
                    var changes = JsonConvert.DeserializeObject<List<ChangeData>>(data["Commands"].ToString());
                    Reply(context, Json(JsonResponse.CODE_SUCCESS, null, services.Run(players[id], changes, now)));
                }
                else
                {
                    context.Response.StatusCode = 404;
                    Reply(context, new byte[0]);
                }
            }
        }

        static byte[] Json(int code, string message, object data)
        {
            var reply = new Dictionary<string, object>();
            reply["Code"] = code;
            reply["Status"] = code == JsonResponse.CODE_SUCCESS ? JsonResponse.STATUS_SUCCESS : JsonResponse.STATUS_ERROR;
            reply["Message"] = message ?? string.Empty;
            reply["Data"] = data;
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
        }

        static void Reply(HttpListenerContext context, byte[] body)
        {
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public static long Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }

    /// <summary>
    /// A change of a batch as the client sends it.
    /// </summary>
    public class ChangeData
    {
        public int CmdId;
        public long ServerTime;
        public string Hash;
        public string Action;
        public string ParamsType;
        public string ParamsData;
    }
}
