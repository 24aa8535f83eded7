/*
 * Base for objects that report statistics. It can register four admin commands under a parent
 * component name: short and long statistics, each in XML and in plain text. Each command calls a
 * virtual method that returns a "not implemented" placeholder unless a subclass overrides it. The
 * per-second calculate and reset hooks do nothing here and are meant to be driven by a statistics
 * manager's timer.
 */
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	public class StatisticsGeneratorObject
		: MarketServerObject
        , IStatisticsGenerator
	{
		public StatisticsGeneratorObject()
		{
		}

        /// <summary>
        /// Registers stats.short.xml, stats.long.xml, stats.short and stats.long under
        /// strSuperComponent, so MarketServerCore.Admin must exist before this is called; it always
        /// returns true.
        /// </summary>
        public virtual bool SetupStatsticsAdminCommands(string strSuperComponent)
        {
            CommandHandler ch;

            ch = new CommandHandler(this.OnAdmin_xmlGetShortStatistics);
            AdminCommandDefinition acd = new AdminCommandDefinition(
                strSuperComponent,
                "stats.short.xml",
                "Short statistics in xml format",
                ch);
            // Only the two XML commands carry this flag; the text variants leave it at its
            // default.
            acd.XmlCommand = true;
            MarketServerCore.Admin.RegisterCommand(acd);

            ch = new CommandHandler(this.OnAdmin_xmlGetLongStatistics);
            acd = new AdminCommandDefinition(
                strSuperComponent,
                "stats.long.xml",
                "Long statistics in xml format",
                ch);
            acd.XmlCommand = true;
            MarketServerCore.Admin.RegisterCommand(acd);


            ch = new CommandHandler(this.OnAdmin_GetShortStatistics);
            acd = new AdminCommandDefinition(
                strSuperComponent,
                "stats.short",
                "Short statistics in text format",
                ch);
            MarketServerCore.Admin.RegisterCommand(acd);

            ch = new CommandHandler(this.OnAdmin_GetLongStatistics);
            acd = new AdminCommandDefinition(
                strSuperComponent,
                "stats.long",
                "Long statistics in text format",
                ch);
            MarketServerCore.Admin.RegisterCommand(acd);

            return true;
        }

        /// <summary>
        /// Empty hook; a statistics manager calls it once per tick, just before
        /// ResetSecondBasedStatistics.
        /// </summary>
        public virtual void CalcSecondBasedStatistics()
        {
        }

        private string OnAdmin_xmlGetShortStatistics(AdminCommand cmd)
        {
            return xmlGetShortStatistics();
        }
        private string OnAdmin_xmlGetLongStatistics(AdminCommand cmd)
        {
            return xmlGetLongStatistics();
        }

        private string OnAdmin_GetShortStatistics(AdminCommand cmd)
        {
            return GetShortStatistics();
        }
        private string OnAdmin_GetLongStatistics(AdminCommand cmd)
        {
            return GetLongStatistics();
        }

        /// <summary>
        /// Placeholder returned until a subclass overrides it; the type attribute marks it as an
        /// error.
        /// </summary>
        public virtual string xmlGetShortStatistics()
        {
            return "<shortstats type=\"error\">not implemented</shortstats>";
        }

        public virtual string xmlGetLongStatistics()
        {
            return "<longstats type=\"error\">not implemented</longstats>";
        }

        public virtual string GetShortStatistics()
        {
            return "not implemented";
        }

        public virtual string GetLongStatistics()
        {
            return "not implemented";
        }

        /// <summary>
        /// Empty hook, also called when a generator is registered with a statistics manager.
        /// </summary>
        public virtual void ResetSecondBasedStatistics()
        {
        }
        public virtual void ResetStatistics()
        {
        }
    }
}
