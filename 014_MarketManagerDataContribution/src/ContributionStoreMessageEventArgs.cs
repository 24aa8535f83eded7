/*
 * Event data carrying a text message and its ContributionStoreMessageType, both fixed at
 * construction and read-only afterwards; the class is kept out of COM exposure.
 */
using System;

namespace MarketManager.Data.Contribution
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ContributionStoreMessageEventArgs : EventArgs
    {
        #region Members

        string m_message;
        ContributionStoreMessageType m_messageType;

        #endregion

        #region Properties

        public string Message
        {
            get { return m_message; }
        }

        public ContributionStoreMessageType MessageType
        {
            get { return m_messageType; }
        }

        #endregion

        /// <summary>
        /// Stores both arguments as given, so a null message stays null.
        /// </summary>
        public ContributionStoreMessageEventArgs(string message, ContributionStoreMessageType messageType)
        {
            m_message = message;
            m_messageType = messageType;
        }
    }
}
