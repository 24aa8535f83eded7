/*
 * Event data for a settings notice: an EventType saying what happened, such as a configuration
 * being loaded, saved or failing to load, and a free-text message. Both are fixed by the
 * constructor.
 */
using System;


namespace MarketManager.Data.Contribution.Settings
{
    public class SetttingsEventArgs : EventArgs
    {
        private EventType m_type = EventType.Unknown;
        private string m_message;

        public EventType Type
        {
            get { return m_type; }
        }

        public string Message
        {
            get { return this.m_message; }
        }

        public SetttingsEventArgs(EventType type, string message)
        {
            m_type = type;
            m_message = message;
        }

        public enum EventType
        {
            ConfigPathIsNull,
            ConfigPathDoesNotExists,
            ConfigFileDoesNotExists,
            ConfigLoaded,
            ConfigSaved,
            ConfigChanged,
            ConfigDeleted,
            ConfigLoadFailed,
            UseDefaultSettings,
            ConfigSaveError,
            /// <summary>
            /// Unknown is fixed at 99, while the other members take 0 through 9 in declaration
            /// order. Inserting a member therefore renumbers the members after it but not Unknown.
            /// </summary>
            Unknown = 99
        }
    }
}
