using System;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// A date and time as a bindable object, so that a report cell binds to DateTimeValue and its
	/// binding applies the cell's format string.
	/// </summary>
	public class ReportDateTime
	{
		private readonly DateTime dateTimeValue;

		public ReportDateTime(DateTime dateTimeValue)
		{
			this.dateTimeValue = dateTimeValue;
		}

		public DateTime DateTimeValue
		{
			get { return this.dateTimeValue; }
		}
	}
}
