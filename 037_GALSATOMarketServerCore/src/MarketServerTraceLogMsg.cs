/*
 * Holds one trace log entry whose component, type, level, message and timestamp are fixed by the
 * constructor and afterwards only read.
 */
using System;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// represents a trace log message item
	/// </summary>
	public class MarketServerTraceLogMsg 
	{
		public readonly enumTraceLogComponent LogComponent;
		public readonly enumTraceLogType LogType;
		public readonly enumTraceLogLevel LogLevel;
		public readonly string Message;
		public readonly DateTime Timestamp;

		/// <summary>
		/// Stores each argument exactly as given, without checks, so a null message stays null.
		/// </summary>
		public MarketServerTraceLogMsg(DateTime dateTime, enumTraceLogComponent logComp, enumTraceLogType logType, enumTraceLogLevel logLevel, string strMessage)
		{
			LogComponent = logComp;
			LogType = logType;
			LogLevel = logLevel;
			Message = strMessage;
			Timestamp = dateTime;

		}
	}
}
