/*
 * Declares a timed log entry with a level, message and info, plus three log levels.
 */
using System;

namespace TriangleNet.Log
{
	public interface ILogItem
	{
		DateTime Time { get; }
		LogLevel Level { get; }
		string Message { get; }
		string Info { get; }
	}

	public enum LogLevel
	{
		Info = 0,
		Warning,
		Error,
	}
}
