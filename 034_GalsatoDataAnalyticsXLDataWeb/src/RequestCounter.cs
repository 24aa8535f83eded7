using System.Threading;

namespace Galsato.DataAnalyticsXL.Data.Web
{
	/// <summary>
	/// The RequestCounter class can be used to apply a unique identifier to each request received.
	/// </summary>
	public static class RequestCounter
	{
		/// <summary>
		/// Volatile variable that contains the current number of requests.
		/// </summary>
		public static volatile int m_counter;
		/// <summary>
		/// Increments the request counter by one. Using this property not only the current counter value
		/// will be returned, but the counter also will be incremented after its access. E.g. if the current value is 1105
		/// this property returns the value 1105. Subsequent accesses to this property will return 1106, 1107 and so on.
		/// </summary>
		public static int Increment
		{
			get
			{
				// Interlocked.Increment returns the new value, so subtracting one hands out the
				// value before the increment. The first call returns 0, and concurrent callers
				// never get the same number. After int.MaxValue calls the values wrap to negative.
				return Interlocked.Increment(ref m_counter) - 1;
			}
		}
	}
}
