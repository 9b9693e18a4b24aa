/*
 * Parses the server's reply to a batch request: the common response fields plus a list of
 * per-command results. Create returns null on JSON that cannot be parsed.
 */
using System;
using System.Collections.Generic;
using Common;
using Newtonsoft.Json;
using UnityEngine;

namespace NetApi.Responses
{
    public class BatchExecuteResponse : JsonResponse
    {
	    public List<ServiceExecuteResultData> Data;


	    public BatchExecuteResponse()
	    {
		    // Starts as an empty list, so Data stays non-null when the JSON omits the field.
		    Data = new List<ServiceExecuteResultData>();
	    }


	    //-----------------------------------------------
		public static BatchExecuteResponse Create(string rawJson)
		{
			try
			{
				return JsonConvert.DeserializeObject<BatchExecuteResponse>(rawJson);
			}
			catch (Exception ex)
			{
				Debug.Log(ex.Message);
				return null;
			}
		}

    }

}
