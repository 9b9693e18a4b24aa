/*
 * Log severities ordered from Debug at zero up to Exception at four.
 */
using System;
using UnityEngine;

public enum LoggerLogLevel
{
	Debug,
	Info,
	Warning,
	Error,
	Exception
}
