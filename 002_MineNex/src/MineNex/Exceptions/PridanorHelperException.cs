/*
 * Declares an internal exception type whose three constructors pass an optional message and inner
 * exception straight to Exception.
 */
using System;

namespace MineNex.Exceptions
{
	internal class PridanorHelperException : Exception
	{
		public PridanorHelperException() : base() {}

		public PridanorHelperException(string message) : base(message) { }

		public PridanorHelperException(string message, Exception inner) : base(message, inner) { }
	}
}
