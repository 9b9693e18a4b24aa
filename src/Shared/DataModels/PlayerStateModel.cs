using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Shared.Args;

namespace Shared.DataModels
{
	/// <summary>
	/// The local player's whole state; every command changes it, on the client and on the server.
	/// </summary>
	public class PlayerStateModel : BaseStateModel
	{
		public GlobalMapModel GlobalMap;
		public StatsModel Stats;
		public TargetInfoArgs BattleTarget;		// the island scouted or attacked
		public int MaxDestroyedNpcLevel;
		public long LastTimeSpawnedObstacle;
		public List<string> TutorialSteps;		// completed steps; "Complete" once the whole tutorial is
		public int LastItemId;
		public int RandomSeed;
		public int LastCommandId;
		public long LastCommandTime;

		public PlayerStateModel()
		{
			GlobalMap = new GlobalMapModel();
			Stats = new StatsModel();
			TutorialSteps = new List<string>();
		}

		/// <summary>
		/// A new id for an item of this state, free among the buildings.
		/// </summary>
		[JsonIgnore]
		public int GetNextItemId
		{
			get
			{
				do
					LastItemId++;
				while (Island.Buildings.ContainsKey(LastItemId.ToString()));
				return LastItemId;
			}
		}

		/// <summary>
		/// A number in [min, max) from a generator kept in the state, so the server draws the same.
		/// </summary>
		public int GetNextRandom(int min, int max)
		{
			RandomSeed = (int)((RandomSeed * 1103515245L + 12345L) & 0x7fffffff);
			return max > min ? min + RandomSeed % (max - min) : min;
		}

		[JsonIgnore]
		public int NextCommandId
		{
			get { return ++LastCommandId; }
		}

		/// <summary>
		/// The server time of the next command; never earlier than the one before.
		/// </summary>
		[JsonIgnore]
		public long NextCommandTime
		{
			get
			{
				LastCommandTime = Math.Max(LastCommandTime, Locator.Timer.ServerTime);
				return LastCommandTime;
			}
		}

		/// <summary>
		/// A digest of the state the server compares with its own copy.
		/// </summary>
		public string GetCommonSign()
		{
			var keys = new List<string>(Resources.Keys);
			keys.Sort(StringComparer.Ordinal);
			var sign = new StringBuilder();
			foreach (string key in keys)
				sign.Append(key).Append('=').Append(Resources[key]).Append(';');
			sign.Append(Level).Append(';').Append(Experience).Append(';').Append(Island.Buildings.Count);
			return sign.ToString();
		}
	}

	public class StatsModel
	{
		public int GlobalBattleCount;
	}

	public class TopPlayerInfoModel
	{
	}
}
