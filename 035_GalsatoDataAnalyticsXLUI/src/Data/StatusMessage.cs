/*
 * Pairs a message type and text with the moment it was created, and wraps it in an EventArgs type
 * so it can travel through standard .NET events. Values are fixed at construction.
 */
using System;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.UI.Controls;

namespace Galsato.DataAnalyticsXL.UI.Data
{
    /// <summary>
    /// Keeps StatusMessage out of COM type exposure even if the assembly itself is COM-visible.
    /// </summary>
    [ComVisible(false)]
    public class StatusMessage
    {
        MessageType m_messageType;
        public MessageType MessageType
        {
            get
            {
                return m_messageType;
            }
        }

        string m_message;
        public string Message
        {
            get
            {
                return m_message;
            }
        }

        DateTime messageTime;
        public DateTime MessageTime
        {
            get
            {
                return messageTime;
            }
        }

        public StatusMessage(MessageType messageType, string text)
        {
            this.m_messageType = messageType;
            this.m_message = text;
            // Local time at construction, not when a handler later reads it.
            this.messageTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Carries the StatusMessage reference as given, including null.
    /// </summary>
    public class StatusMessageEventArgs : EventArgs
    {
        StatusMessage m_statusMessage;
        public StatusMessage StatusMessage
        {
            get
            {
                return m_statusMessage;
            }
        }

        public StatusMessageEventArgs(StatusMessage statusMessage)
        {
            this.m_statusMessage = statusMessage;
        }
    }
}
