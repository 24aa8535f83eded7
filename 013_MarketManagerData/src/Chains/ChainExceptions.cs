/*
 * Two parameterless exception types, distinguished only by their type, for chain instance access
 * errors.
 */
using System;

namespace MarketManager.Data.Chains
{
	public class AccessingDeletedInstanceException : Exception
	{
		public AccessingDeletedInstanceException()
		{
		}
	}

	public class AccessingInvalidInstanceException : Exception
	{
		public AccessingInvalidInstanceException()
		{
		}
	}
}
