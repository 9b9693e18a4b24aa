/*
 * Parses an authentication reply into the common response fields plus Data.HybridId. When parsing
 * throws, Create logs the message and raw JSON and returns null.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace NetApi.Responses
{
    public class AuthResponse : JsonResponse
    {
	    public AuthResponse()
	    {
	    }


	    public AuthData Data { get; set; }
	    




	    //-----------------------------------------------
	    public static AuthResponse Create(string rawJson)
		{
			try
			{
				return JsonConvert.DeserializeObject<AuthResponse>(rawJson);
			}
			catch (Exception ex)
			{
				Debug.Log(ex.Message + "\n" + rawJson);
				return null;
			}
		}






		//-----------------------------------------------

	    public class AuthData
	    {
		    public string HybridId;
	    }
    }

}
