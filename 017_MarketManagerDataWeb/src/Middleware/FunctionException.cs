/*
 * Carries a middleware error code and message, built from a function's ErrorCode and ErrorMessage.
 */
using System;

namespace MarketManager.Data.Web.Middleware
{
    public class FunctionException : Exception
    {
		public readonly int Code;
		public readonly string Message;
		public FunctionException(int code, string message) : base(message)
		{
			this.Code = code;
			this.Message = message;
		}
    }
}
