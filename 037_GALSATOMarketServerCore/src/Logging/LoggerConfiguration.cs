/*
 * Keeps a minimum Severity for each logging Component, plus three switches for protocol logging
 * and event logging. The constructor sets every listed component to INFO.
 * InitializeFromConfiguration raises chosen components to DEBUG from server parameters.
 * IsLoggingEnabled is the check that Log4netLogger runs before each message.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;

namespace GALSATO.MarketServer.Core.Logging
{
    public class LoggerConfiguration
    {
        /// <summary>
        /// A component without an entry makes GetLogLevel and IsLoggingEnabled throw
        /// KeyNotFoundException. The constructor, SetGlobalLogLevel and SetLoggingLevel create
        /// entries.
        /// </summary>
        private Dictionary<Component, Severity> componentStatus = new Dictionary<Component,Severity>();

        /// <summary>
        /// Constructor
        /// Create default configuration.
        /// </summary>
        public LoggerConfiguration()
        {
            componentStatus[Component.None] = Severity.INFO;
            componentStatus[Component.Core] = Severity.INFO;
            componentStatus[Component.Api] = Severity.INFO;
            componentStatus[Component.Admin] = Severity.INFO;
            componentStatus[Component.Parser] = Severity.INFO;
            componentStatus[Component.Permission] = Severity.INFO;
            componentStatus[Component.Publisher] = Severity.INFO;
            componentStatus[Component.Subscriber] = Severity.INFO;
            componentStatus[Component.Update] = Severity.INFO;
            componentStatus[Component.System] = Severity.INFO;
        }

        /// <summary>
        /// Loads the Configuration based on the
        /// server's operating parameters.
        /// </summary>
        public void InitializeFromConfiguration(MarketServerConfig msConfig)
        {
            try
            {
                // A null config leaves every setting unchanged.
                if (msConfig == null)
                {
                    return;
                }

                // The values come from MarketServerCore.OperatingParameters; msConfig only decides
                // whether this code runs.
                MarketServerParameterSet mps = MarketServerCore.OperatingParameters;

                // Master Switch for enabled = true all logging at DEBUG level !
                Boolean setAllLoggingOn = mps.GetParameterAsBool("tracelog.setallon", false);

                // Each option defaults to the master switch, so with tracelog.setallon true a
                // component still keeps its level if its own option is set false. These options
                // only ever raise a component to DEBUG and never lower it.
                if (mps.GetParameterAsBool("tracelog.debugoption.admin", setAllLoggingOn)) SetLoggingLevel(Component.Admin, Severity.DEBUG);
                if (mps.GetParameterAsBool("tracelog.debugoption.api", setAllLoggingOn)) SetLoggingLevel(Component.Api, Severity.DEBUG);
                if (mps.GetParameterAsBool("tracelog.debugoption.core", setAllLoggingOn)) SetLoggingLevel(Component.Core, Severity.DEBUG);
                if (mps.GetParameterAsBool("tracelog.debugoption.parser", setAllLoggingOn)) SetLoggingLevel(Component.Parser, Severity.DEBUG);
                if (mps.GetParameterAsBool("tracelog.debugoption.permission", setAllLoggingOn)) SetLoggingLevel(Component.Permission, Severity.DEBUG);
                if (mps.GetParameterAsBool("tracelog.debugoption.publisher", setAllLoggingOn)) SetLoggingLevel(Component.Publisher, Severity.DEBUG);
                if (mps.GetParameterAsBool("tracelog.debugoption.subscriber", setAllLoggingOn)) SetLoggingLevel(Component.Subscriber, Severity.DEBUG);
                if (mps.GetParameterAsBool("tracelog.debugoption.updates", setAllLoggingOn)) SetLoggingLevel(Component.Update, Severity.DEBUG);
                // These two flags are only ever set to true here, so a later call with the option
                // off keeps an earlier true.
                if (mps.GetParameterAsBool("tracelog.debugoption.protocol", setAllLoggingOn)) LogProtocol = true;
                if (mps.GetParameterAsBool("tracelog.debugoption.rawprotocol", setAllLoggingOn)) LogRawProtocol = true;
                // A missing parameter leaves event logging on. Any exception in this block is
                // swallowed, and settings applied before it stay.
                IsEnableEventlog = mps.GetParameterAsBool("eventlog.enable", true);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Sets the log level of all logging components
        /// </summary>
        /// <param name="level"></param>
        public void SetGlobalLogLevel(Severity level)
        {
            Array allComponents = Enum.GetValues(typeof(Component));
            // This walks every value of Component, so it also adds entries the constructor did not
            // create.
            foreach (Component component in Enum.GetValues(typeof(Component)))
            {
                componentStatus[component] = level;
            }
        }

        /// <summary>
        /// Returns the level the given logging component is configured for
        /// </summary>
        /// <param name="component"></param>
        public Severity GetLogLevel(Component component)
        {
            return componentStatus[component];
        }

        /// <summary>
        /// Determines whether the given logging component is logging
        /// the given message level.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public Boolean IsLoggingEnabled(Component component, Severity level)
        {
            // Numeric Severity values are compared: a message passes when its level is at or above
            // the component's configured level. With a component at INFO, INFO passes, and any
            // level whose value is lower than INFO is dropped.
            return componentStatus[component] <= level;
        }

        /// <summary>
        /// Sets the logging level for the given component to the desired level
        /// </summary>
        /// <param name="component"></param>
        /// <param name="level"></param>
        public void SetLoggingLevel(Component component, Severity level)
        {
            // An absent component is added, which also avoids the lookup failure in GetLogLevel
            // and IsLoggingEnabled.
            componentStatus[component] = level;
        }

        #region Getter and Setter methods

        public Boolean LogRawProtocol { get { return logRawProtocol; } set { logRawProtocol = value; } }
        public Boolean LogProtocol { get { return logProtocol; } set { logProtocol = value; } }
        public Boolean IsEnableEventlog { get { return logEvents;  } set { logEvents = value; } }
        #endregion

        /// <summary>
        /// Convenience flags
        /// </summary>
        bool logRawProtocol = false;
        bool logProtocol = false;
        /// <summary>
        /// Event logging is on by default; Log4netLogger.Syslog reads this flag through
        /// IsEnableEventlog.
        /// </summary>
        bool logEvents = true;
    }
}
