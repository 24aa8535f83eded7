using System.Runtime.InteropServices;
using System.Threading;

namespace Galsato.DataAnalyticsXL.Data.Web
{
	/// <summary>
	/// Internal class which provides a counter for accessing the <see cref="RunningRequestInfo"/>.
	/// </summary>
	[ComVisible(false)]
	internal static class RunningRequestCounter
	{
		private static volatile int m_counter;

		/// <summary>
		/// Increments the counter by one.
		/// </summary>
		public static int Increment
		{
			get
			{
				// Same pre-increment scheme as RequestCounter, but a separate counter, so keys
				// start at 0 independently of request ids.
				return Interlocked.Increment(ref m_counter) - 1;
			}
		}
	}
}
