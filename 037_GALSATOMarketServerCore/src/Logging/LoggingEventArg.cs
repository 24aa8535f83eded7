/*
 * Carries one log message with its severity, component and the local time it was created. All
 * values are set once in the constructor and exposed read-only.
 */
using System;

namespace GALSATO.MarketServer.Core.Logging
{
    public class LoggingEventArg
    {
        /// <summary>
        /// The message is kept as an object; nothing here converts it to text.
        /// </summary>
        private Object message;
        private Severity severity;
        private Component component;
        private DateTime timestamp;

        public LoggingEventArg(Object message, Severity severity, Component component)
        {
            this.message = message;
            this.severity = severity;
            this.component = component;
            this.timestamp = DateTime.Now;
        }

        #region Getter and Setter methods
        public DateTime Timestamp { get { return timestamp; } }
        public Object Message { get { return message; } }
        public Severity Severity { get { return severity; } }
        public Component Component { get { return component; } }
        #endregion

    }
}
