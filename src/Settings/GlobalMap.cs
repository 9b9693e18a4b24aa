using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Settings
{
	/// <summary>
	/// Territories and locations of the global map, filled from JSON.
	/// </summary>
	public class GlobalMap
	{
		public class Territory
		{
			public Territory()
			{
				Radar = 0;
				Price = 0;
			}

			public int Radar { get; private set; }
			public int Price { get; private set; }
			public List<string> Locations { get; private set; }
		}

		public class Location
		{
			public Location()
			{
				UserBase = false;
				NpcBase = false;
			}

			public string ModelId { get; private set; }
			public bool UserBase { get; private set; }
			public bool NpcBase { get; private set; }
		}

		public GlobalMap()
		{
		}

        public Dictionary<string, Territory> Territories { get; private set; }
		public Dictionary<string, Location> Locations { get; private set; }

		/// <summary>
		/// Returns null and logs when the JSON cannot be parsed.
		/// </summary>
		public static GlobalMap Load(string jsonString)
		{
			try
			{
				return JsonConvert.DeserializeObject<GlobalMap>(jsonString);
			}
			catch (Exception e)
			{
                UnityEngine.Debug.Log(e.Message + "\n" + e.StackTrace);
				return null;
			}
		}
    }
}
