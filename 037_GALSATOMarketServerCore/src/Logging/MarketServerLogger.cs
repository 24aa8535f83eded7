/*
 * ILog implementation that forwards each call to MarketServerCore.TraceLog. Debug, Info, Warn,
 * Error and Fatal write one entry at enumTraceLogLevel.Medium with the matching trace type and
 * component. Error and Fatal add a second entry holding the exception's stack trace when one is
 * given. Syslog sends to the event log with the severity mapped, and both System overloads go
 * through Error.
 */
using System;

namespace GALSATO.MarketServer.Core.Logging
{
    public class MarketServerLogger : ILog
    {
        private string name = "";

        public MarketServerLogger( string name )
        {
            this.name = name;
        }
        public bool Initialize()
        {
            return true;
        }
        /// <summary>
        /// The defaults declared on ILog apply only through an ILog reference; on a
        /// MarketServerLogger variable the component must be passed. A null message throws from
        /// ToString.
        /// </summary>
        public void Debug( object message, Component component )
        {
            MarketServerCore.TraceLog.Write( MapComponent( component ), enumTraceLogType.dbg, enumTraceLogLevel.Medium, message.ToString() );
        }

        public void Info( object message, Component component )
        {
            MarketServerCore.TraceLog.Write( MapComponent( component ), enumTraceLogType.inf, enumTraceLogLevel.Medium, message.ToString() );
        }

        public void Warn( object message, Component component )
        {
            MarketServerCore.TraceLog.Write( MapComponent( component ), enumTraceLogType.wrn, enumTraceLogLevel.Medium, message.ToString() );
        }

        public void Error( object message, Component component )
        {
            Error( message, null, component );
        }

        public void Error( object message, Exception e, Component component )
        {
            MarketServerCore.TraceLog.Write( MapComponent( component ), enumTraceLogType.err, enumTraceLogLevel.Medium, message.ToString() );
            if ( e != null )
                MarketServerCore.TraceLog.Write( MapComponent( component ), enumTraceLogType.err, enumTraceLogLevel.Medium, e.StackTrace );
        }

        public void Fatal( object message, Exception e, Component component )
        {
            MarketServerCore.TraceLog.Write( MapComponent( component ), enumTraceLogType.ftl, enumTraceLogLevel.Medium, message.ToString() );
            if ( e != null )
                MarketServerCore.TraceLog.Write( MapComponent( component ), enumTraceLogType.ftl, enumTraceLogLevel.Medium, e.StackTrace );
        }

        public void Write( object message, Severity severity, Exception e, Component component )
        {
        }

        /// <summary>
        /// Written as an error under Component.None, which MapComponent turns into Core; the
        /// overload below ignores its severity argument.
        /// </summary>
        public void System( object message )
        {
            Error( message, null, Component.None );
        }

        public void System( object message, Severity severity )
        {
            Error( message, null, Component.None );
        }

        public void Syslog( Severity severity, object message )
        {
            MarketServerCore.TraceLog.EventLogWrite( MapSeverity( severity ), message.ToString() );
        }

        /// <summary>
        /// Explicit implementation, so Name is reachable only through an ILog reference.
        /// </summary>
        string ILog.Name { get { return this.name; } set { this.name = value; } }

        /// <summary>
        /// Aliases share their target's value, so Component.Provider arrives as Subscriber and maps
        /// to Subscriber. None, Core, System and their aliases fall to the default, Core.
        /// </summary>
        private enumTraceLogComponent MapComponent( Component component )
        {
            switch ( component ) {
                case Component.Admin: return enumTraceLogComponent.Admin;
                case Component.Api: return enumTraceLogComponent.Api;
                case Component.Parser: return enumTraceLogComponent.Parser;
                case Component.Permission: return enumTraceLogComponent.Permission;
                case Component.Publisher: return enumTraceLogComponent.Publisher;
                case Component.Subscriber: return enumTraceLogComponent.Subscriber;
                case Component.Update: return enumTraceLogComponent.Updates;
                default: return enumTraceLogComponent.Core;
            }
        }

        /// <summary>
        /// FATAL and any unlisted value fall to err, so fatal syslog entries are written as errors.
        /// </summary>
        private enumTraceLogType MapSeverity( Severity severity )
        {
            switch ( severity ) {
                case Severity.DEBUG: return enumTraceLogType.dbg;
                case Severity.INFO: return enumTraceLogType.inf;
                case Severity.WARN: return enumTraceLogType.wrn;
                case Severity.ERROR: return enumTraceLogType.err;
                default: return enumTraceLogType.err;
            }
        }

    }
}
