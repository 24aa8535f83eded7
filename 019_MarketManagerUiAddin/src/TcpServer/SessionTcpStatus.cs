/*
 * Declares five session status values. With no explicit numbers they take 0 through 4 in
 * declaration order, so Login is 0.
 */
using MarketManager.Ui.Addin.VBA;
using Galsato.DataAnalyticsXL.Logging;
using INTERFACEINFO = MarketManager.Ui.Addin.ComAdvanced.INTERFACEINFO;

namespace MarketManager.Ui.Addin.TcpServer
{
	using Helpers;
	#region Using Directives
	using System.Net.Sockets;
	using System.Runtime.Remoting;
	using System.Windows.Forms;

	using global::Galsato.DataAnalyticsXL.Data;
	using global::Galsato.DataAnalyticsXL.UI;
	using global::Galsato.DataAnalyticsXL.UI.Data;
	using global::Galsato.DataAnalyticsXL.Data.Web.Data;
	using MarketManager.Ui.Addin.Properties;
	using MarketManager.Data;

	#endregion Using Directives
	
	public enum SessionTcpStatus
	{
		Login,
		Reconnect,
		Disconnect,
		InvalidCredentials,
		/// <summary>
		/// Default is 4, so it is not the zero value that an unset field of this type holds.
		/// </summary>
		Default
	}
}
