/*
 * Defines the shapes Json.NET fills from the server's initialization reply. InitData holds config
 * and CDN URLs, a list of config files each with name, URL and CRC, a server context holding a
 * time value, the player state, and a rating table keyed by int. InitResponse wraps InitData under
 * the common response fields, and Create logs and returns null when parsing fails. Fields missing
 * from the JSON keep their constructor defaults: null in InitData and InitResponse, and empty
 * strings or zero in Config and ServerContext.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Shared.DataModels;
using UnityEngine;

namespace NetApi.Responses
{

    public class ServerContext
    {
	    public long Time;

		public ServerContext()
		{
			Time = 0;
		}
    }




    //-----------------------------------------------
    public class Config
    {
		public string Name;
	    public string Url;
	    public long Crc;

	    public Config()
	    {
			Name = string.Empty;
			Url = string.Empty;
			Crc = 0;
	    }
    }




    //-----------------------------------------------
    public class InitData
    {
	    public string CfgUrl;
	    public string CdnUrl;
	    public List<Config> Configs;
	    public ServerContext ServerContext;
	    public PlayerStateModel PlayerState;
	    public Dictionary<int, TopPlayerInfoModel> TopPlayersRating;

        public InitData()
	    {
		    CfgUrl = null;
		    CdnUrl = null;
		    Configs = null;
		    ServerContext = null;
            PlayerState = null;
            TopPlayersRating = null;
	    }
    }





    //-----------------------------------------------
    public class InitResponse : JsonResponse
    {
	    public InitResponse()
    	{
	    	Data = null;
    	}
    	

	    public InitData Data { get; set; }

	    //-----------------------------------------------
        public static InitResponse Create(string rawJson)
        {
            try
            {
                return JsonConvert.DeserializeObject<InitResponse>(rawJson);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message + ex.StackTrace);
                return null;
            }
        }
    }

}
