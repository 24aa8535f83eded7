/*
 * Mutable record with public fields: time, last, volume and highLow.
 */
using System;

namespace Galsato.DataAnalyticsXL.Data.Web.Helper
{
	public class TradeValue
	{
		public DateTime time;

		public double last;

		public ulong volume;

		public string highLow;
	}
}
