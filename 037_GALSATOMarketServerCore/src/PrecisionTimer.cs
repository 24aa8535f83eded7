using System.Diagnostics;
using System.Threading;
namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// A timer that can provide timing accurate to the micro-second range.
	/// </summary>
	/// <remarks>
	/// A timer that can provide timing accurate to the micro-second range.  The accuracy of 
	/// this timer is hardware dependant, but is typically less than 10 micro-seconds on a
	/// 486+ machine.  For most machines newer than mid-90's the accuracy is less than 1 micro-second
	/// or better.
	/// </remarks>
	public class PrecisionTimer
	{
		[System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint="QueryPerformanceCounter")]
		private static extern bool QueryPerformanceCounter(out long lpPerformanceCount); 

		[System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint="QueryPerformanceFrequency")]
		private static extern bool QueryPerformanceFrequency(out long lpFrequency);

		private long startTime, stopTime;
		private long freq;
		private Stopwatch sw = null;

		/// <summary>
		/// Uses Stopwatch under Mono and the native performance counter elsewhere. The timer throws
		/// if no performance counter frequency is available.
		/// </summary>
		public PrecisionTimer()
		{
			startTime = 0;
			stopTime  = 0;

			if (MarketServerCore.IsMono)
			{
				sw = new Stopwatch();
			}
			else
			{
				if (!QueryPerformanceFrequency(out freq))
				{
					throw new System.Exception();
				}
			}
		}

		public void Start()
		{
			if (sw == null)
			{
				// Gives up the rest of the time slice first, so that a thread switch is less
				// likely to land inside the timed interval.
				Thread.Sleep(0); 
				QueryPerformanceCounter(out startTime);
			}
			else
			{
				sw.Reset();
				sw.Start();
			}
		}

		public void Stop()
		{
			if (sw == null)
			{
				QueryPerformanceCounter(out stopTime);
			}
			else
			{
				sw.Stop();
			}
		}

		// In seconds
		public double Duration
		{
			get
			{
				if (sw == null)
				{
					// Counter ticks divided by ticks per second gives seconds. For example,
					// 3,000,000 ticks at 10,000,000 per second is 0.3 s. Under Mono the value
					// comes from whole milliseconds, so it is never finer than 1 ms.
					return (double)(stopTime - startTime) / (double)freq; 
				}
				else
				{
					return sw.ElapsedMilliseconds / 1000.0;
				}
			}
		}

		// In milliseconds
		public long DurationMs
		{
			get
			{
				if (sw == null)
				{
					// Multiplies before dividing so the fraction is not lost. For example, 2,500
					// ticks times 1000, divided by 10,000,000, gives 0.25, which becomes 0 ms. A
					// multiply by 1000 in long could overflow only for spans of very many ticks.
					return (long)(((stopTime - startTime) * 1000) / (double)freq);
				}
				else
				{
					return sw.ElapsedMilliseconds;
				}
			}
		}
	}
}
