/*
 * Loads game definition files. AddToQueue collects names with expected CRCs, and Load takes each
 * file from the local Defs folder when the local manifest holds the same CRC and the file reads.
 * The rest are downloaded through a TasksManager, but only under the names Dictionary.csv and
 * Common.bin, and each downloaded file is recorded in the manifest and parsed as it arrives.
 * Success locks Locator.Defs and raises OnSuccess, failure raises OnError, and the manifest is
 * saved in both cases.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NetApi.Responses;
using Utils;
using Newtonsoft.Json;
using Action = System.Action;

namespace Settings
{
	/// <summary>
	/// Name and CRC pair, used both for queued entries and for the manifest's records of files on
	/// disk.
	/// </summary>
	public class DefMetaData
	{
		public string name;
		public long crc;

		public DefMetaData()
		{
		}

		public DefMetaData(string name, long crc)
		{
			this.name = name;
			this.crc = crc;
		}
	}

	public class DefsLoader
	{
        public const string MANIFEST_FILE_NAME = "manifest.json";

        public event Action<string> OnSuccess;
		public event Action<string> OnError;

		private List<DefMetaData> queue = new List<DefMetaData>();
		private string cdnUrl;
		/// <summary>
		/// Manifest entries keyed by file name; this starts empty when the manifest file is
		/// missing, empty or fails to parse.
		/// </summary>
		private Dictionary<string, DefMetaData> cachedFiles;

		/// <summary>
		/// Set only by ZipFileLoaded, to the zip's entries keyed by name.
		/// </summary>
		public Dictionary<string, byte[]> TmpDefsData { get; protected set; }
		
		public DefsLoader(string cdnUrl)
		{
			this.cdnUrl = cdnUrl;
            string manifest = FilesUtils.ReadLocalFile("/Defs/manifest.json");
            if (manifest != null && manifest != string.Empty)
            {
                try
                {
                    cachedFiles = JsonConvert.DeserializeObject<Dictionary<string, DefMetaData>>(manifest);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log("Can't parse Defs manifest: " + e.Message + "\n" + e.StackTrace);
                }
            }
			
			if (cachedFiles == null)
			{
				cachedFiles = new Dictionary<string, DefMetaData>();
			}
		}

		public void AddToQueue(Config config)
		{
			var def = new DefMetaData(config.Name, config.Crc);
			queue.Add(def);
		}

		public void Load()
		{
			// Walks the queue backwards so RemoveAt does not shift entries not yet visited. A
			// cached file counts only when the name and CRC match and the read returns bytes;
			// otherwise it stays queued for download.
			for (var i = queue.Count - 1; i >= 0; i--)
			{
				var def = queue[i];
				DefMetaData cachedDef;

				if (cachedFiles.TryGetValue(def.name, out cachedDef) &&
					cachedDef.crc.Equals(def.crc))
				{
                    var bytes = FilesUtils.ReadLocalFileBytes("/Defs/" + def.name);
					if (bytes != null)
					{
						ParseData(def.name, bytes);
						queue.RemoveAt(i);
					}
				}
			}

			// When every file came from cache, this locks the defs and reports success at once,
			// without creating tasks.
			if (queue.Count == 0)
			{
				Locator.Defs.Lock();
				OnSuccess.Dispatch(null);
				return;
			}

			var tasksManager = new TasksManager(TasksManager.ExecuteMode.Sync);
			tasksManager.OnCompleted += TasksSuccess;
			tasksManager.OnBroken += TasksError;

			// Only these two names get download tasks, and Dictionary.csv is added first.
			var fileDef = queue.Find(x => x.name == "Dictionary.csv");
			if (fileDef != null)
			{
				var defTask = new LoadDefFileTask(fileDef.name, fileDef.crc, cdnUrl);
                defTask.OnDefLoaded += DefFileLoaded;
				tasksManager.AddTask(defTask);
            }

            fileDef = queue.Find(x => x.name == "Common.bin");
			if (fileDef != null)
			{
				var defTask = new LoadBinaryDefTask(fileDef.name, fileDef.crc, cdnUrl);
				defTask.OnDefLoaded += DefBinaryLoaded;
				tasksManager.AddTask(defTask);
			}

			tasksManager.Start();
		}

		public void ZipFileLoaded(object sender, LoadDefsZipTask.LoadDefsZipTaskResultArgs args)
		{
			var task = (LoadDefsZipTask)sender;
            task.OnZipLoaded -= ZipFileLoaded;
			TmpDefsData = args.DefsData;
            foreach (var data in TmpDefsData)
            {
                ParseData(data.Key, data.Value);
            }
		}

		public void DefFileLoaded(object sender, LoadDefFileTask.LoadDefFileTaskResultArgs args)
		{
			var task = (LoadDefFileTask)sender;
			task.OnDefLoaded -= DefFileLoaded;
			// The manifest entry is updated before parsing, so the next SaveManifest records the
			// new CRC for this file.
			cachedFiles[args.FileName] = new DefMetaData(args.FileName, args.FileCrc);
			ParseData(args.FileName, args.FileData);
        }

        public void DefBinaryLoaded(object sender, LoadDefFileTask.LoadDefFileTaskResultArgs args)
        {
            var task = (LoadBinaryDefTask)sender;
            task.OnDefLoaded -= DefBinaryLoaded;
            cachedFiles[args.FileName] = new DefMetaData(args.FileName, args.FileCrc);
            ParseData(args.FileName, args.FileData);
        }

		public void TasksSuccess()
		{
			// Downloaded defs are locked only after every download task succeeded.
			SaveManifest();
			Locator.Defs.Lock();

            OnSuccess.Dispatch(null);
		}

		public void TasksError()
		{
			// The manifest is saved on failure too, so files downloaded before the failure keep
			// their new CRC in it.
			SaveManifest();
			OnError.Dispatch(null);
		}

        /// <summary>
        /// Dictionary.csv is decoded as UTF-8 text into I18n.Parse, which replaces its Labels;
        /// every other name goes to Locator.Defs.Deserialize as binary.
        /// </summary>
        public void ParseData(string name, byte[] data)
        {
            switch(name)
            {
                case "Dictionary.csv":
                    Locator.I18n.Parse(EncodingUtils.GetStringUniversal(Encoding.UTF8, data));
                    break;
                default:
                    Locator.Defs.Deserialize(data.ToBinaryReader());
                    break;
            }
        }

        public void SaveManifest()
        {
            string s = JsonConvert.SerializeObject(cachedFiles);
            FilesUtils.SaveLocalFile("/Defs/manifest.json", s);
        }
    }
}
