/*
 * Base for JSON replies, holding the code, status and message fields they all share. Success is
 * decided by Code alone; Status and Message do not affect IsSuccess.
 */
using Newtonsoft.Json;



namespace NetApi.Responses
{
	// Base class to handle common json-response fields
	public class JsonResponse  
	{
		public const int CODE_SUCCESS = 0;
		public const int CODE_ERROR_COMMON = 1;
		public const int CODE_ERROR_WRONG_REQUEST_DATA = 2;
		public const int CODE_ERROR_OLD_CLIENT = 3;
		public const int CODE_ERROR_AUTH_FAILED = 4;
		public const int CODE_ERROR_WRONG_SIGNATURE = 5;
		public const int CODE_ERROR_UNABLE_CREATE_SAVEGAME = 6;
		public const int CODE_ERROR_UNABLE_PARSE_SAVEGAME = 7;
		public const int CODE_ERROR_BATCH_FAILED = 8;
		public const int CODE_ERROR_UNABLE_ACTUALIZE_SAVEGAME = 9;
		public const int CODE_ERROR_UNABLE_SERIALIZE_BATCH_RESULT_DATA = 10;

		public const string STATUS_SUCCESS = "success";
		public const string STATUS_ERROR = "error";

		public int Code { get; set; }
		public string Status { get; set; }
		public string Message { get; set; }
		
		//-----------------------------------------------
		public bool IsSuccess
		{
			get
			{
				// Code is an int, so a reply without a Code field deserializes to 0 and counts as
				// success.
				return Code == CODE_SUCCESS;
			}
		}
	}
}
