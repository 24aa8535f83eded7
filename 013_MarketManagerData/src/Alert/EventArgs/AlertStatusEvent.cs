/*
 * Event arguments that report an operation on an alert object of type AlertDataObject, with a
 * numeric return code and a return message, all fixed at construction and read-only afterwards.
 */
namespace MarketManager.Data.Alert.EventArgs
{
	public class AlertStatusEvent<AlertDataObject> : System.EventArgs
	{
		#region Fields
		private AlertDataObject alertObject;
		private int returnCode;
		private string returnMessage;
		#endregion

		#region Properties
		public AlertDataObject AlertObject { get { return alertObject; } }
		public int ReturnCode { get { return returnCode; } }
		public string ReturnMessage { get { return returnMessage; } }
		#endregion

		#region Constructor
		public AlertStatusEvent(AlertDataObject alertObject, int returnCode, string returnMessage)
		{
			this.alertObject = alertObject;
			this.returnCode = returnCode;
			this.returnMessage = returnMessage;
		}
		#endregion

	}
}
