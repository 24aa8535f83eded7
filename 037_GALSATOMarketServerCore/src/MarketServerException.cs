/*
 * Defines an application exception that carries a numeric error code alongside its message. Each
 * construction logs the code, the message and the current stack trace as warnings, and bumps a
 * process-wide count.
 */
using System;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketServerException.
	/// </summary>
	public class MarketServerException : System.ApplicationException
	{
		/// <summary>
		/// Shared by all instances and only ever incremented, once per constructor call; it is read
		/// through ExceptionCount.
		/// </summary>
		private static int m_ExceptionCount = 0;
		private ILog log = LoggerFactory.GetLogger("MSExcept");

		public readonly string ErrorMessage; 
		public readonly int ErrorCode; 

		public MarketServerException(string message, int nErrorCode, System.Exception e) : base(message, e)
		{
			this.ErrorCode = nErrorCode;
			this.ErrorMessage = message;

			log.Warn("MarketServerException Thrown : [" + nErrorCode + "] : " + message);
			// Environment.StackTrace is captured at construction, so it shows where the exception
			// object was built.
			log.Warn("MarketServerException Thrown : StackTrace : " + Environment.StackTrace);
			m_ExceptionCount += 1;
		}

		public MarketServerException(string message, int nErrorCode) : base(message)
		{
			this.ErrorCode = nErrorCode;
			this.ErrorMessage = message;

			log.Warn("MarketServerException Thrown : [" + nErrorCode + "] : " + message);
			log.Warn("MarketServerException Thrown : StackTrace : " + Environment.StackTrace);
			m_ExceptionCount += 1;
		}

		public static int ExceptionCount
		{
			get { return m_ExceptionCount; }
		}
	}
}
