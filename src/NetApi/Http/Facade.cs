/*
 * Builds the form fields for server POST requests and passes them to the HTTP manager through
 * Locator. Both request builders add platform, client version and API version, and put the whole
 * payload dictionary as one JSON string under "data". The signed builder also adds hybrid_id and a
 * "sign" field, which is the MD5 hex digest of those five values joined with underscores.
 * LoadConfig issues a plain GET for a named file under a base URI.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Security.Cryptography;


namespace NetApi.Http
{
    public static class Facade
    {
        public const string JSON_STATUS_SUCCESS = "success";
        public const string JSON_STATUS_ERROR = "error";

        //-------------------------------------------------------
	    public static void CreateUnsignedRequest(EventHandler<ResponseEventArgs> responseListener, string handler, Dictionary<string, object> sendData)
	    {
		    Dictionary<string, string> jo = new Dictionary<string, string>();
		    jo.Add("platform", Locator.AppSettings.Platform);
		    jo.Add("client_version", Locator.AppSettings.ApplicationVersion);
			jo.Add("api_version", Locator.AppSettings.ApiVersion.ToString());

			jo.Add("data", JsonConvert.SerializeObject(sendData));

			Locator.Http.AddPostRequest(handler, jo, responseListener);
        }

        //-------------------------------------------------------
        public static void CreateSignedRequest(EventHandler<ResponseEventArgs> responseListener, string handler, Dictionary<string, object> sendData)
        {
            Dictionary<string, string> jo = new Dictionary<string, string>();
            jo.Add("platform", Locator.AppSettings.Platform);
            jo.Add("client_version", Locator.AppSettings.ApplicationVersion);
			jo.Add("api_version", Locator.AppSettings.ApiVersion.ToString());
			jo.Add("hybrid_id", Locator.Accounts.HybridId);

			jo.Add("data", JsonConvert.SerializeObject(sendData));

			// Must come after data and hybrid_id are added, because ComputeMd5Sign reads them from
			// this same dictionary.
			jo.Add("sign", ComputeMd5Sign(jo));

	        Locator.Http.AddPostRequest(handler, jo, responseListener);
        }


		public static string ComputeMd5Sign(Dictionary<string, string> sendParams)
		{
			// All five keys must exist, or the indexer throws KeyNotFoundException. With example
			// values "p", "1", "2", "h" and "{}", the signed string is "p_1_2_h_{}".
			string sign = sendParams["platform"] +
							"_" + sendParams["client_version"] +
							"_" + sendParams["api_version"] +
							"_" + sendParams["hybrid_id"] +
							"_" + sendParams["data"];

			return ComputeMd5(sign);
		}


		public static string ComputeMd5(string inString)
		{
			// The string is encoded as UTF-8 before hashing, so non-ASCII payloads hash by their
			// UTF-8 bytes.
			byte[] inputBytes = Encoding.UTF8.GetBytes(inString);
			return ComputeMd5(inputBytes);
		}


		public static string ComputeMd5(byte[] inputBytes)
		{
			var md5 = MD5.Create();
			byte[] hash = md5.ComputeHash(inputBytes);

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < hash.Length; ++i)
			{
				// "x2" gives two lowercase hex digits per byte, so the 16-byte MD5 becomes a
				// 32-character string.
				sb.Append(hash[i].ToString("x2"));
			}
			return sb.ToString();
		}


	    public static void LoadConfig(string uri, string name, EventHandler<ResponseEventArgs> responseListener)
	    {
		    // Path.Combine adds a separator when uri lacks one. The result is fetched with GET,
		    // with no form data.
		    Locator.Http.AddCdnRequest(Path.Combine(uri, name), responseListener);
	    }
    }
}
