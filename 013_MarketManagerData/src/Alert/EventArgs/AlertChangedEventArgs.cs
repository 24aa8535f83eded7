using System;
namespace MarketManager.Data.Alert.EventArgs
{
	/// <summary>
	/// Carries the alert whose settings changed.
	/// </summary>
	public class AlertChangedEventArgs : System.EventArgs
	{
		#region Fields
		public readonly AlertItemBase ChangedAlert;
		#endregion

		#region Constructor

		/// <summary>
		/// Sets the values for a <see cref="AlertChangedEventArgs" />.
		/// </summary>
		/// <param name="changedAlert">The alert which was changed.</param>
		public AlertChangedEventArgs(AlertItemBase changedAlert)
		{
			// Any value is stored as given, including null.
			this.ChangedAlert = changedAlert;
		}

		#endregion

	}
}
