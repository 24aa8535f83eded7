using System;

namespace MarketManager.Data.Alert.EventArgs
{
	/// <summary>
	/// Event arguments for the <see cref="AlertServer.AlertExecutionAdded"/> event.
	/// </summary>
	public class AlertExecutionAddedEventArgs : System.EventArgs
	{
		#region Fields
		private AlertExecutionItem newItem;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the new <see cref="AlertExecutionItem"/>.
		/// </summary>
		public AlertExecutionItem NewItem
		{
			get
			{
				return this.newItem;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="AlertExecutionAddedEventArgs"/> class.
		/// </summary>
		/// <param name="newItem">The new item.</param>
		public AlertExecutionAddedEventArgs(AlertExecutionItem newItem)
		{
			this.newItem = newItem;
		}
		#endregion
	}
}
