/*
 * Immutable event data for a contribution processing notification, made of a state, a failure kind
 * and a message, all set once by the constructor and exposed only through getters.
 */
using System;

namespace MarketManager.Data.Contribution.Core
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CoreContributionProcessingEventArgs : EventArgs 
    {
        private StateType m_state;
        private FailType m_fail;
        private string m_message;

        public StateType State { 
            get  { return m_state; }
        }
        public FailType Fail
        {
            get { return m_fail; }
        }
        public string Message
        {
            get { return m_message; }
        }

        // Construct the instance
        public CoreContributionProcessingEventArgs(StateType stateType, FailType failType, string message)
        {
            // Values are stored as given, so a null message reaches handlers unchanged.
            m_state = stateType;
            m_fail = failType;
            m_message = message;
        }
    }
}
