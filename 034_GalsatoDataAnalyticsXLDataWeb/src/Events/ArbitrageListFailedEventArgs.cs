using System;
using MarketManager.Data.Web.Entities.Parameters;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Event args for <see cref="IDataFacade.ArbitrageFailed"/>.
	/// </summary>
	public class ArbitrageListFailedEventArgs : EventArgs
	{

	}
}
