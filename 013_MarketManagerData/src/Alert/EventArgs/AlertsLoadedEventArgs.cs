using System;
using System.Collections.Generic;

namespace MarketManager.Data.Alert.EventArgs
{
	/// <summary>
	/// Result of loading alerts. Apart from the list, every field can be set after construction;
	/// the error text starts as empty, never null.
	/// </summary>
	public class AlertsLoadedEventArgs : System.EventArgs
	{
		#region Fields

		/// <summary>
		/// List which contains all alert items which where loaded during this request, will be null
		/// for single alert loading.
		/// </summary>
		private List<AlertItemBase> alertList;
		/// <summary>
		/// Marks a single-alert load; in that case the list may be null, as its field comment says.
		/// </summary>
		private bool singleAlertLoaded;
		private bool webCallCancelled;
		private Exception webCallError;
		private string webCallErrorText = "";
		#endregion

		#region Properties
		public List<AlertItemBase> AlertList { get { return alertList; } }

		public bool SingleAlertLoaded
		{
			get { return this.singleAlertLoaded; }
			set { this.singleAlertLoaded = value; }
		}

		public bool WebCallCancelled
		{
			get { return this.webCallCancelled; }
			set { this.webCallCancelled = value; }
		}

		public Exception WebCallError
		{
			get { return this.webCallError; }
			set { this.webCallError = value; }
		}

		public string WebCallErrorText
		{
			get { return this.webCallErrorText; }
			set { this.webCallErrorText = value; }
		}
		
		#endregion

		#region Constructor

		/// <summary>
		/// Sets up a new <see cref="AlertsLoadedEventArgs" /> instance.
		/// </summary>
		/// <param name="alertList">The alert items returned by the operation.</param>
		public AlertsLoadedEventArgs(List<AlertItemBase> alertList)
		{
			this.alertList = alertList;
		}

		#endregion

	}
}
