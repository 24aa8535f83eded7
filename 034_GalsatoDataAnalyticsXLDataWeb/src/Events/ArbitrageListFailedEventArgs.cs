using System;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Event args for <see cref="IDataFacade.ArbitrageFailed"/>.
	/// </summary>
	public class ArbitrageListFailedEventArgs : EventArgs
	{

	}
}
