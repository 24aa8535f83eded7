/*
 * Logging contract plus the Component and Severity enums it takes. Each alias shares its target's
 * numeric value, so code that switches on either enum sees only the target. ILog offers one method
 * per severity, a Write that takes the severity as an argument, system and syslog variants, and a
 * settable Name.
 */
using System;

namespace GALSATO.MarketServer.Core.Logging
{
	public enum Component
	{
		None, Core, Subscriber, Publisher, Update, Permission, Parser, Api, Admin, System,
		// names the callers use, each joined to the component whose logging setting it follows
		MarketServerAPI = Api, API = Api, SubscriberApi = Api, MSA = Api, Msa = Api, Server = Api,
		SUBSCRIBER = Subscriber, MarketServer_Subscriber = Subscriber, Provider = Subscriber, MarketServerProvider = Subscriber,
		MarketServer_Loop = Subscriber, ODBC = Subscriber, Contrib = Publisher, Messaging = Update,
		PROTOCOL = Parser, General = None, GENERIC = None, TraceLogger = None,
		StartupManager = System, Shell = System
	}

	public enum Severity
	{
		/// <summary>
		/// Values start at 1, so default(Severity), which is 0, matches no named member.
		/// </summary>
		DEBUG = 1, INFO = 2, WARN = 3, ERROR = 4, FATAL = 5,
		Debug = DEBUG, Info = INFO, NOTICE = INFO, Warn = WARN, Warning = WARN, WARNING = WARN, Error = ERROR, Low = DEBUG, Debug0 = DEBUG
	}

	public interface ILog
	{
		void Debug(object message, Component component = Component.None);
		void Info(object message, Component component = Component.None);
		void Warn(object message, Component component = Component.None);
		void Error(object message, Exception e = null, Component component = Component.None);
		void Fatal(object message, Exception e = null, Component component = Component.None);

		void Write(object message, Severity severity, Exception e = null, Component component = Component.None);

		void System(object message);
        void System(object message, Severity severity);
		void Syslog(Severity severity, object message);

		string Name{ get; set; }
	}
}
