using System;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Alert.EventArgs
{
	/// <summary>
	/// Result of inserting an alert, together with the server's return message from that insert.
	/// </summary>
	public class AlertInsertedEventArgs : System.EventArgs
	{
		#region Fields
		public readonly AlertItemBase AlertItem;
		public readonly InsertAlertReturnMessage ReturnMessage;
		#endregion

		#region Constructor

		/// <summary>
		/// Sets the values for a <see cref="AlertInsertedEventArgs" />.
		/// </summary>
		/// <param name="alertItem">The alert which was changed.</param>
		/// <param name="returnMessage">The return message containing the information from the insert operation.</param>
		public AlertInsertedEventArgs(AlertItemBase alertItem, InsertAlertReturnMessage returnMessage)
		{
			this.AlertItem = alertItem;
			this.ReturnMessage = returnMessage;
		}
		#endregion
	}
}
