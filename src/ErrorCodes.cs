/// <summary>
/// Numeric error codes grouped by range: server failures in the 100s, SL in the 200s, None at 10
/// and Unhandled at 5000.
/// </summary>
public enum ErrorCodes
{
	None = 10,
	Server_AuthFailed = 100,
	Server_AuthJsonCorrupt = 101,
	Server_GameInitFailed = 102,
	Server_InitJsonCorrupt = 103,
	Server_LoadConfig = 104,
	Server_BatchSendFailed = 105,
	Server_BatchExecFailed = 106,
	Server_OldClientVersion = 107,
	SL_ExecFailed = 200,
	Unhandled = 5000
}
