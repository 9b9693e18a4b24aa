/*
 * Execute only starts the download through Facade.LoadConfig, and the result arrives later in the
 * Loaded callback. On an error that callback raises OnCompleted with Fail. On success it writes
 * the bytes to disk, raises OnDefLoaded with the name, crc and bytes, and then raises OnCompleted
 * with Success. LoadBinaryDefTask adds nothing to this. LoadDefsZipTask completes with Fail at
 * once and downloads nothing.
 */
using System.Collections;
using System.Collections.Generic;
using NetApi.Http;
using NextGen.Events;
using UnityEngine;
using Utils;

namespace Settings
{
	/// <summary>
	/// Downloads one defs file from the CDN and keeps it under persistentDataPath/Defs, where
	/// DefsLoader finds it on the next load.
	/// </summary>
	public class LoadDefFileTask : ATask
	{
		public class LoadDefFileTaskResultArgs : TaskResultArgs
		{
			public string FileName;
			public long FileCrc;
			public byte[] FileData;

			public LoadDefFileTaskResultArgs() : base(ResultType.Success)
			{
			}
		}

		public GameEventAction<object, LoadDefFileTaskResultArgs> OnDefLoaded;

		readonly string fileName;
		readonly long crc;
		readonly string cdnUrl;

		public LoadDefFileTask(string fileName, long crc, string cdnUrl)
		{
			this.fileName = fileName;
			this.crc = crc;
			this.cdnUrl = cdnUrl;
		}

		protected override IEnumerator Execute()
		{
			// The coroutine ends right away, so the task is not finished when Execute returns; it
			// finishes only when Loaded is called back.
			Facade.LoadConfig(cdnUrl, fileName, Loaded);
			yield break;
		}

		void Loaded(object sender, ResponseEventArgs response)
		{
			// On an error nothing is written and OnDefLoaded is not raised; listeners see only a
			// failed OnCompleted.
			if (response.Error != null)
			{
				Logger.Error("Can't load " + fileName + ": " + response.Error.Message);
				EventsManager.Dispatch(OnCompleted, this, new TaskResultArgs(TaskResultArgs.ResultType.Fail));
				return;
			}

			FilesUtils.CreateDirectory(Application.persistentDataPath + "/Defs");
			FilesUtils.WriteAllBytes(Application.persistentDataPath + "/Defs/" + fileName, response.RawBytes);
			// OnDefLoaded fires before OnCompleted, so a listener gets the bytes and the
			// constructor's crc before the task chain moves on.
			EventsManager.Dispatch(OnDefLoaded, this, new LoadDefFileTaskResultArgs { FileName = fileName, FileCrc = crc, FileData = response.RawBytes });
			EventsManager.Dispatch(OnCompleted, this, new TaskResultArgs(TaskResultArgs.ResultType.Success));
		}
	}

	/// <summary>
	/// The binary defs file (Common.bin).
	/// </summary>
	public class LoadBinaryDefTask : LoadDefFileTask
	{
		public LoadBinaryDefTask(string fileName, long crc, string cdnUrl) : base(fileName, crc, cdnUrl)
		{
		}
	}

	/// <summary>
	/// Defs packed in a zip. The CDN serves none, so the task reports failure.
	/// </summary>
	public class LoadDefsZipTask : ATask
	{
		public class LoadDefsZipTaskResultArgs : TaskResultArgs
		{
			public Dictionary<string, byte[]> DefsData;

			public LoadDefsZipTaskResultArgs() : base(ResultType.Success)
			{
			}
		}

		public GameEventAction<object, LoadDefsZipTaskResultArgs> OnZipLoaded;

		protected override IEnumerator Execute()
		{
			EventsManager.Dispatch(OnCompleted, this, new TaskResultArgs(TaskResultArgs.ResultType.Fail));
			yield break;
		}
	}
}
