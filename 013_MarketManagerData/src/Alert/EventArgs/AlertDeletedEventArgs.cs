using System;
namespace MarketManager.Data.Alert.EventArgs
{
	/// <summary>
	/// Argument object for the AlertDeleted event.
	/// Holds the id of the delete alert.
	/// </summary>
	public class AlertDeletedEventArgs : System.EventArgs
	{
		#region Fields
		/// <summary>
		/// Only the id is kept, so handlers can still refer to the alert after it is gone.
		/// </summary>
		public readonly string AlertId;
		#endregion

		#region Constructor
		/// <summary>
		/// Sets up the event parameters.
		/// </summary>
		/// <param name="alertId">The id of the deleted alert.</param>
		public AlertDeletedEventArgs(string alertId)
		{
			this.AlertId = alertId;

		}
		#endregion
	}
}
