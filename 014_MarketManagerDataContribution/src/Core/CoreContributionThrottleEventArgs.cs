/*
 * Read-only event data for a throttling notification, carrying three credit counts: a minimum, an
 * initial and a current value, all set once by the constructor.
 */
using System;

namespace MarketManager.Data.Contribution.Core
{
#region Specific Events
        
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CoreContributionThrottleEventArgs : EventArgs
    {
        private int                     m_MinCredits;
        private int                     m_InitialCredits;
        private int                     m_CurrentCredits;

        public int MinCredits
        {
            get { return m_MinCredits; }
        }

        public int InitialCredits
        {
            get { return m_InitialCredits; }
        }

        public int CurrentCredits
        {
            get { return m_CurrentCredits; }
        }

        /// <summary>
        /// The three counts are stored without checks, so nothing makes current lie between minimum
        /// and initial, and handlers should not assume any order among them.
        /// </summary>
        public CoreContributionThrottleEventArgs(int minCredits, int initialCredits, int currentCredits)
        {
            m_MinCredits = minCredits;
            m_InitialCredits = initialCredits;
            m_CurrentCredits = currentCredits;
        }
    }

#endregion  // Specific Events
}
