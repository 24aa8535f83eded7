/*
 * Holds the persisted settings of the correlation matrix control: the performance period
 * parameters, decimal places, grid visibility, the title field id and a symmetric-message flag.
 * The control reads these at construction and writes them back from its settings dialog.
 */
using System.Xml.Serialization;

using MarketManager.Ui;

using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;

using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CorrelationMatrix.Look;


namespace MarketManager.Ui.Matrix.CorrelationMatrix
{
	public class CorrelationMatrixProperties :
		SymmetricMatrixProperties<CorrelationMatrixContentAppearance, MarketManager.Ui.Look.EmptyConfigAppearance, CorrelationMatrixStyle>
	{
		private PerformanceParameter parameters = null;
		private bool showSymmetricMessage = true;
		private int decimalPlaces = 2;
		private bool gridVisible = true;
		private string titleFieldId = "78";

		/// <summary>
		/// The default period is a one-month offset ending on the current day, which the control's
		/// combo shows as its 1M item.
		/// </summary>
		public CorrelationMatrixProperties()
		{
			this.parameters = new PerformanceParameter();
			this.parameters.StartOffset = "1M";
			this.parameters.IsCurrentDay = true;
		}

		public PerformanceParameter Parameters
		{
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		public bool ShowSymmetricMessage
		{
			get { return this.showSymmetricMessage; }
			set { this.showSymmetricMessage = value; }
		}

		public int DecimalPlaces
		{
			get { return this.decimalPlaces; }
			// Every assignment passes through Validation.CorrectDecimalPlaces before it is stored,
			// including values read back from the dialog.
			set { this.decimalPlaces = Validation.CorrectDecimalPlaces(value); }
		}

		public bool GridVisible
		{
			get { return this.gridVisible; }
			set { this.gridVisible = value; }
		}

		/// <summary>
		/// The control copies this id to the matrix's FieldIdHeader, both at construction and after
		/// the dialog changes it.
		/// </summary>
		public string TitleFieldId
		{
			get { return this.titleFieldId; }
			set { this.titleFieldId = value; }
		}
	}

}
