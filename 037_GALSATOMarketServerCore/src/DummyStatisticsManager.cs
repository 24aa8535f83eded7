/*
 * Keeps a list of statistics generators and, once started, runs a timer that fires about every
 * second. Each tick calls every registered generator's per-second calculation and then its
 * per-second reset. The list serves as the lock for the timer callback and for registration and
 * removal, so ticks and callers never change or walk it at the same time. An exception from one
 * generator is logged and the loop moves on to the next one. Published statistics values are
 * accepted and discarded.
 */
using System;
using System.Collections.Generic;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    /// <summary>
    ///     Dummy implementation of the StatisticsManager.
    ///     The interface is left in place, so another implementation can be provided.
    /// </summary>
	public class DummyStatisticsManager
        : IStatisticsManager
    {
        private ILog log = LoggerFactory.GetLogger("StatisticsDummyImpl");

        /// <summary>
        /// Shared by the timer callback and by callers of RegisterComponent and RemoveComponent;
        /// the list object itself is the lock they use.
        /// </summary>
        private List<IStatisticsGenerator> m_listStatisticsGenerators = new List<IStatisticsGenerator>();
        private System.Timers.Timer m_TimerCalcStatistics = null;

        private bool m_fShutdown = false;


        #region Public API

		public bool Start()
        {
            // Start clears the list, so any generator registered before Start is dropped and must
            // register again.
            m_listStatisticsGenerators.Clear();

            m_TimerCalcStatistics = new System.Timers.Timer();
            m_TimerCalcStatistics.Interval = 1000;
            // System.Timers.Timer raises Elapsed on thread-pool threads, so a slow pass can
            // overlap the next tick; the lock in OnStatisticsTimer makes such ticks run one after
            // another.
            m_TimerCalcStatistics.Elapsed += new System.Timers.ElapsedEventHandler(OnStatisticsTimer);
            m_TimerCalcStatistics.Start();

            return true;
        }

        public bool Stop()
        {
            // The flag is set before the timer is stopped, so a tick that was already queued
            // returns at once instead of walking the list.
            m_fShutdown = true;

            if (m_TimerCalcStatistics != null)
            {
                m_TimerCalcStatistics.Stop();
                m_TimerCalcStatistics = null;
            }

            m_listStatisticsGenerators.Clear();

            return true;
        }

        private void OnStatisticsTimer(object o, System.Timers.ElapsedEventArgs eea)
        {
            if (m_fShutdown)
                return;

            // Holding the lock stops registration or removal from changing the list during the
            // foreach, which would otherwise throw InvalidOperationException.
            lock (m_listStatisticsGenerators)
            {
                foreach (IStatisticsGenerator x in m_listStatisticsGenerators)
                {
                    try
                    {
                        // The calculation runs before the reset, so each generator reads one
                        // second's counts before they are zeroed for the next second.
                        x.CalcSecondBasedStatistics();
                        x.ResetSecondBasedStatistics();
                    }
                    catch (Exception e)
                    {
                        log.Error("Exception calculating second based statistics : " + e.Message, e, Logging.Component.Core);
                    }
                }
            }
        }

        /// <summary>
        /// Values are accepted and dropped; nothing is stored or forwarded.
        /// </summary>
        public void PublishStatisticsData(StatisticsType x, ulong val)
        {

        }
		public bool RegisterComponent(IStatisticsGenerator sg)
        {
            lock (m_listStatisticsGenerators)
            {
                // A generator that is already registered is rejected with false, so it is never
                // called twice per tick.
                if (m_listStatisticsGenerators == null || m_listStatisticsGenerators.Contains(sg))
                {
                    return false;
                }

                m_listStatisticsGenerators.Add(sg);
                // The generator's per-second counters are reset when it joins, so its first tick
                // covers only the time since registration.
                sg.ResetSecondBasedStatistics();
            }

            return true;
        }

		public bool RemoveComponent(IStatisticsGenerator sg)
        {
            if (m_listStatisticsGenerators == null)
            {
                return false;
            }

            lock (m_listStatisticsGenerators)
            {
                // Removing a generator that was never registered returns false and changes
                // nothing.
                if (!m_listStatisticsGenerators.Contains(sg))
                {
                    return false;
                }

                m_listStatisticsGenerators.Remove(sg);
            }

            return true;
        }
        #endregion

    }
}
