using System;
namespace MarketManager.Data.Alert.EventArgs
{
	/// <summary>
	/// Argument for the event which is triggered by a new alert;
	/// holds the associated alert item.
	/// </summary>
	public class AlertCreatedEventArgs : System.EventArgs
	{
		#region Fields

		/// <summary>
		/// Set once in the constructor and not changed afterwards.
		/// </summary>
		public readonly AlertItemBase CreatedAlert;

		#endregion

		#region Constructor

		/// <summary>
		/// Sets up the event parameters.
		/// </summary>
		/// <param name="createdAlert">The created alert item.</param>
		public AlertCreatedEventArgs(AlertItemBase createdAlert)
		{
			this.CreatedAlert = createdAlert;
		} 

		#endregion
	}
}
