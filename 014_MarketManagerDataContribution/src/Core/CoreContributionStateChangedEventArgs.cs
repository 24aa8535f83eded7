/*
 * Immutable event data for a contribution state notification, made of a StateType and a message
 * that the constructor fixes and getters expose.
 */
using System;

namespace MarketManager.Data.Contribution.Core
{
    /// <summary>
    /// This class has no ComVisible(false) attribute, so it takes the assembly's default COM
    /// visibility.
    /// </summary>
    public class CoreContributionStateChangedEventArgs : EventArgs
    {
        private StateType m_type;
        private string m_message;

        public StateType Type
        {
            get { return m_type; }
        }

        public string Message
        {
            get { return m_message; }
        }

        // constructor
        public CoreContributionStateChangedEventArgs(StateType type, string message)
        {
            m_type = type;
            m_message = message;
        }
    }
}
