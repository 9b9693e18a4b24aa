/*
 * Formats each message as "[level] tag: msg", dropping the tag part when the tag is null or empty;
 * Debug, Warning and Error join their arguments with spaces and pass no tag.
 */
using System;

/// <summary>
/// The game's log; writes through the engine's Debug.
/// </summary>
public static class Logger
{
	public static void Log(string msg, string tag, LoggerLogLevel level)
	{
		string line = "[" + level + "] " + (string.IsNullOrEmpty(tag) ? string.Empty : tag + ": ") + msg;
		// Error and any level declared after it in the enum go to the engine's error log.
		if (level >= LoggerLogLevel.Error)
			UnityEngine.Debug.LogError(line);
		else
			UnityEngine.Debug.Log(line);
	}

	public static void Debug(params object[] args)
	{
		Log(string.Join(" ", args), null, LoggerLogLevel.Debug);
	}

	public static void Warning(params object[] args)
	{
		Log(string.Join(" ", args), null, LoggerLogLevel.Warning);
	}

	public static void Error(params object[] args)
	{
		Log(string.Join(" ", args), null, LoggerLogLevel.Error);
	}
}
