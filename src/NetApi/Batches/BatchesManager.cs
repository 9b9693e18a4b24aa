/*
 * Queues game commands as Change records, saves the queue to a binary file, and posts it to the
 * server's "batch" handler as a signed request. AddChange stamps each non-cheat change with a
 * command id, time and hash taken from the player, then rewrites the file. Update sends when the
 * queue reaches sendAmount entries or sendPeriod seconds have passed, and inProgress prevents a
 * second send from starting. Send takes a snapshot into sendingChanges, and a successful
 * OnResponse removes only those entries, so changes added during the request stay queued. Init
 * creates the Changes container and serializer settings that the other methods use.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Shared.Args;
using Newtonsoft.Json;
using UnityEngine;
using NetApi.Http;
using NetApi.Responses;
using Shared.Definitions;
using NextGen.Events;
using Utils;


namespace NetApi.Batches
{
    public class BatchesManager : CachedBehaviour
    {
        const string BATCH_CONTAINER_NAME = "Commands";
	    /// <summary>
	    /// Static, so every instance shares it. WriteToFile overwrites this file on each save and
	    /// LoadFromFile reads it back.
	    /// </summary>
	    static string path = Application.persistentDataPath + "/changes.bx";

        public GameEventAction<ResponseEventArgs> OnBatchFailed;
        public GameEventAction<BatchExecuteResponse> OnBatchSuccess;


        //-----------------------------------------------
        // fields

        static bool created = false;

        Changes changes;
        /// <summary>
        /// Snapshot taken by Send. On success OnResponse removes exactly these entries and then
        /// sets this to null.
        /// </summary>
        Change[] sendingChanges;

        /// <summary>
        /// These defaults apply until Init copies values from app settings. Because the fields are
        /// static, the most recent Init decides them for all instances.
        /// </summary>
        static int sendAmount = 10;                         // batch size
        static float sendPeriod = 60;                       // batch sending period

        float lastSendTime;

        bool inProgress = false;

        JsonSerializerSettings jss;

        //-----------------------------------------------
        // creation routines

        //-----------------------------------------------
        public static BatchesManager Create()
        {
            // created is static and only ever set to true, so a second Create throws even after
            // the first object is gone.
            if (created)
                throw new Exception("Transport instance allready exists (it's singletone), consider to find it in Locator!");

            GameObject go = new GameObject("-BatchesManager");
            // Keeps the manager and its queue alive across scene loads.
            DontDestroyOnLoad(go);
            BatchesManager mgr = go.AddComponent<BatchesManager>();

            created = true;

            return mgr;
        }


        public bool HasChanges
        {
            get
            {
                return changes != null && changes.HasChanges;
            }
        }


        // Initializes the instance
        public override void Init()
        {
            sendAmount = Locator.AppSettings.BatchSendSize;
            sendPeriod = Locator.AppSettings.BatchSendIntervalS;

            jss = new JsonSerializerSettings();
            var contractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver();
            // Adding NonPublic lets Json.NET serialize the private and protected members of args
            // objects, not only the public ones.
            contractResolver.DefaultMembersSearchFlags |= System.Reflection.BindingFlags.NonPublic;
            jss.ContractResolver = contractResolver;

            changes = new Changes();

            // Starting the timer here means the first time-based send comes sendPeriod seconds
            // after Init, not at once.
            lastSendTime = Time.time;
            inProgress = false;

            base.Init();
        }


        public void LoadOldBatches()
        {
            LoadFromFile();
        }


        public void ResetOldBatches()
        {
            Flush();
        }


		// Adds new change
        public void AddChange(string command, BaseCommandArgs args, bool cheat = false)
        {
            Change change = new Change(command, cheat);
	        if (args == null)
	        {
		        // With no args, both the type name and the data are empty strings.
		        change.SetParams(string.Empty, string.Empty);
	        }
	        else
	        {
                // Stores the args' full type name beside its compact JSON, which is produced with
                // the NonPublic-aware settings from Init.
                change.SetParams(args.GetType().FullName, JsonConvert.SerializeObject(args, Formatting.None, jss));
            }
            AddChange(change, cheat);
        }


        void AddChange(Change change, bool cheat)
        {
            // Cheat changes are queued and sent like any other but keep CmdId 0, ServerTime 0 and
            // an empty Hash. They are not saved on their own; they reach the file only when a
            // later save writes the whole queue.
            changes.Add(change);
            
            // saving changes in file
            if (!cheat)
            {
                change.CmdId = Locator.Player.NextCommandId;
                change.ServerTime = Locator.Player.NextCommandTime;
                if (Locator.AppSettings.DebugMode)
                {
                    // In debug mode the raw common sign is stored; otherwise its 32-character MD5
                    // hex digest is stored.
                    change.Hash = Locator.Player.GetCommonSign();
                }
                else
                {
                    change.Hash = NetApi.Http.Facade.ComputeMd5(Locator.Player.GetCommonSign());
                }
						
				
                WriteToFile();
            }
        }
	
		
	    public void Update()
	    {
            if (!initialized)
                return;

            // Either condition triggers a send. With sendAmount 10 and sendPeriod 60, ten queued
            // changes send at once, while three changes wait until more than 60 seconds have
            // passed since the last send. lastSendTime only moves when a non-empty queue is
            // actually sent.
            if (changes.Count >= sendAmount || Time.time - lastSendTime > sendPeriod)
                if (!inProgress)
                    Send();
	    }

	    public void ForceSend()
	    {
		    // Ignores both the size limit and the timer, but still needs a non-empty queue and no
		    // send in progress.
		    if (changes.Count > 0 && !inProgress)
			    Send();
	    }


        // Formats and sends to the server all stacked changes
        void Send()
        {
	        if (changes.Count == 0)
	        {
		        return;
	        }

            lastSendTime = Time.time;
            inProgress = true;

	        // Takes a copy of the queue now, so AddChange calls made while the request is out do
	        // not change what is sent.
	        sendingChanges = changes.ToArray();

			string handlerName = "batch";
			Dictionary<string, object> data = new Dictionary<string, object>();
	        data.Add(BATCH_CONTAINER_NAME, sendingChanges);

            // Facade adds platform, version and account fields, serializes data to JSON and signs
            // the request. OnResponse receives the result.
            Facade.CreateSignedRequest(OnResponse, handlerName, data);
        }


        public void OnResponse(object sender, ResponseEventArgs args)
        {
            if (args.Error != null)
            {
                // Transport error: the whole queue, including the snapshot, is still in memory and
                // is saved again to the file.
                WriteToFile();

                Logger.Error(args.Error.Message);
                ErrorHandler.Process(new BlockingGameException(ErrorCodes.Server_BatchSendFailed, string.Empty));

                EventsManager.Dispatch(OnBatchFailed, args);

                return;
            }
            
            BatchExecuteResponse response = BatchExecuteResponse.Create(args.RawData);
            if (response == null || !response.IsSuccess)
            {
                // When the server rejects the batch or the body cannot be parsed, Flush drops the
                // whole queue, not just the snapshot, and saves the empty result.
                Flush();
                Logger.Error("Wrong server response on batch: " + (response == null ? "response is null" : "response not success"));
                ErrorHandler.Process(new BlockingGameException(ErrorCodes.Server_BatchExecFailed, string.Empty));

                EventsManager.Dispatch(OnBatchFailed, args);
                return;
            }

	        for (int i = 0; i < sendingChanges.Length; ++i)
	        {
		        // Removes by entry, so changes added while the request was in flight remain for
		        // the next send.
		        changes.Remove(sendingChanges[i]);
	        }

			sendingChanges = null;
            WriteToFile();

            inProgress = false;

            EventsManager.Dispatch(OnBatchSuccess, response);
        }


        // Called before new login attempt
        public void Reset()
        {
            // Only success listeners are dropped here; OnBatchFailed subscribers remain.
            OnBatchSuccess = null;

			if (changes.Count > 0)
            	WriteToFile();
            // Init replaces the in-memory queue with an empty one. The saved file keeps the
            // earlier changes until LoadOldBatches reads them back.
            Init();
        }


        // Clears the batch closing with save
        public void Flush()
        {
            changes.Clear();
            // Leaves a valid file holding the version string and a count of 0.
            WriteToFile();
        }


        //-------------------------------------------------------
	    protected bool WriteToFile()
	    {
		    try
		    {
			    MemoryStream stream = new MemoryStream();
				BinaryWriter writer = new BinaryWriter(stream);
			    // The file layout is exactly what Changes.Serialize writes.
			    changes.Serialize(writer);
			    byte[] bytes = stream.ToArray();
			    Utils.FilesUtils.WriteAllBytes(path, bytes);
			    return true;
		    }
		    catch (Exception e)
		    {
				// Save failures are only logged; the caller gets false and the in-memory queue is
				// unchanged.
				Logger.Error("Save error: " + e.Message + "\n" + e.StackTrace);
		    }

		    return false;
	    }


        protected bool LoadFromFile()
        {
            FileInfo fi = new FileInfo(path);
	        try
	        {
		        // A missing or empty file leaves the current queue untouched and returns false.
		        if (fi.Exists)
		        {
			        byte[] bytes = Utils.FilesUtils.ReadAllBytes(path);
			        if (bytes.Length > 0)
			        {
				        // Loading replaces the in-memory changes rather than merging with them.
				        changes = new Changes();
				        changes.Deserialize(bytes.ToBinaryReader());
				        return true;
			        }
		        }
	        }
	        catch (Exception e)
	        {
		        Logger.Error("Load error: " + e.Message + "\n" + e.StackTrace);
		        // Any read or parse failure, including the version-mismatch exception from
		        // Changes.Deserialize, deletes the file.
		        Utils.FilesUtils.Delete(fi);
		        return false;
	        }

	        return false;
        }
    }

}
