/*
 * Global map settings read from JSON with Json.NET: territories and locations keyed by ID, each
 * with read-only properties that the JsonProperty attribute lets the deserializer fill. Load logs
 * the error and returns null when the text fails to parse.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Settings
{
	public class GlobalMap
	{
		public class Territory
		{
			public Territory()
			{
				// Radar and Price stay 0 when the JSON omits them, while Locations stays null.
				Radar = 0;
				Price = 0;
			}

			[JsonProperty] public int Radar { get; private set; }
			[JsonProperty] public int Price { get; private set; }
			[JsonProperty] public List<string> Locations { get; private set; }
		}

		public class Location
		{
			public Location()
			{
				UserBase = false;
				NpcBase = false;
			}

			[JsonProperty] public string ModelId { get; private set; }
			[JsonProperty] public bool UserBase { get; private set; }
			[JsonProperty] public bool NpcBase { get; private set; }
		}

		public GlobalMap()
		{
		}

        [JsonProperty] public Dictionary<string, Territory> Territories { get; private set; }
		[JsonProperty] public Dictionary<string, Location> Locations { get; private set; }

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
