/*
 * Supplies UTC timestamps and raw performance-counter readings. The static constructor probes
 * GetSystemTimePreciseAsFileTime once and sets IsAvailable, which UtcNow uses to choose between
 * that call and DateTime.UtcNow. GetPerformanceCounter and GetPerformanceCounterFrequency share
 * one time base: Stopwatch under Mono and the Win32 counter elsewhere. The frequency is returned
 * per millisecond, so a counter difference divided by it gives milliseconds.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// C# wrapper for high performance time-stamping.
	/// </summary>
	/// <remarks>
	/// This type provides a high resolution time-stamping code implemented in C#. It uses the underlying <c>GetSystemTimePreciseAsFileTime()</c> function
	/// on Windows8-plus windows to have theoritcal microsecond resoluton on time-stamping.<br></br>
	/// It also supports legacy windows that do not support that feature by using the <c>QueryPerformanceCounter</c> function to properly adjust
	/// <c>DateTime.UtcNow</c> deviation.
	/// </remarks>
	public static class HighResolutionDateTime
	{

		/// <summary>
		/// Field initializers run before the static constructor body, so the logger exists when the
		/// probe logs.
		/// </summary>
		public static ILog log = LoggerFactory.GetLogger("HighResolutionDateTime");
		/// <summary>
		/// Indicates whether the GetSystemTimePreciseAsFileTime is support on this machine.
		/// </summary>
		/// <remarks>
		/// Win32 API GetSystemTimePreciseAsFileTime is supported on Windows 8 and Windows Server 2012 - Yes!
		/// </remarks>
		public static bool IsAvailable { get; private set; }

		// Performance counter frequency (in ticks) - precomputed value to increase performance.
		static long m_frequency = 0;

		[DllImport("Kernel32.dll", CallingConvention = CallingConvention.Winapi)]
		private static extern void GetSystemTimePreciseAsFileTime(out long filetime);

		[DllImport("Kernel32.dll", CallingConvention = CallingConvention.Winapi)]
		private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

		[DllImport("Kernel32.dll", CallingConvention = CallingConvention.Winapi)]
		private static extern bool QueryPerformanceFrequency(out long lpFrequency);


		/// <summary>
		/// This is the high resolution counterpart of the DateTime.UtcNow
		/// </summary>
		public static DateTime UtcNow
		{
			get
			{
				if (!IsAvailable) return DateTime.UtcNow;
				long time;
				GetSystemTimePreciseAsFileTime(out time);
				// The call returns a FILETIME, counted in 100-nanosecond units since 1601 UTC,
				// which FromFileTimeUtc converts directly.
				return DateTime.FromFileTimeUtc(time);
			}
		}

		static HighResolutionDateTime()
		{
			// Only missing-DLL and missing-entry-point errors are caught, and they select the
			// fallback.
			try
			{
				long time;
				GetSystemTimePreciseAsFileTime(out time);
				IsAvailable = true;
				log.Info("HighResolutionDateTime is available on this machine and will be used!");
			}
			catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
			{
				IsAvailable = false;
				log.Warn("HighResolutionDateTime is not available on this machine!");
			}
		}

		public static long GetPerformanceCounterFrequency()
		{
			// Computed on the first call and cached; 0 means not yet computed.
			if (m_frequency == 0)
			{
				long frequency = 0;
				if (MarketServerCore.IsMono) frequency = Stopwatch.Frequency;
				else QueryPerformanceFrequency(out frequency);
				if (frequency == 0)
				{
					log.Error("QueryPerformanceFrequency() returned 0: Not supported on this machine!");
					// Set to 1 rather than 0, so the returned value is never zero.
					m_frequency = 1;
				}
				else
				{
					// Example: 10,000,000 ticks per second gives 10,000 per millisecond.
					m_frequency = frequency / 1000; // Frequency is ticks/second. Convert to ticks/millisecond.
				}
			}
			return m_frequency;
		}

		public static long GetPerformanceCounter()
		{
			// Stopwatch.GetTimestamp counts in Stopwatch.Frequency units, which matches the
			// frequency used above.
			if (MarketServerCore.IsMono)
			{
				// Mono is broken! QueryPerformanceCounter returns the wrong value!
				return Stopwatch.GetTimestamp();
			}
			else
			{
				long time;
				QueryPerformanceCounter(out time);
				return time;
			}
		}


	}
}
