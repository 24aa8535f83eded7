using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Scrolling;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MarketManager.Ui.Quotelist.AlternativeInstruments
{
	/// <summary>
	/// Eine ScrollableTableControl eignet sich, um auf diese Spalten dynamisch zugreifen
	/// zu können, sie automatisch zu skalieren und automatisch einen horizontalen
	/// Scrollbalken zur Verfügung zu stellen.
	/// </summary>
	public class AlternativeInstrumentControl : ScrollableTableControl, IInstrumentControl, ISetDataObjectControl, IFillDataObjectControl
	{
		#region Felder

		/// <summary>
		/// Schlüsselwort für den Header.
		/// </summary>
		private const string headingName = "AlternativeInstruments";

		/// <summary>
		/// Die QuoteTable für die Darstellung der alternativen Instrumente.
		/// </summary>
		private QuotePanel table = null;

		#endregion

		#region Konstruktoren

		/// <summary>
		/// Initialisiert ein neue Instanz der AlternativeInstrumentControl-Klasse.
		/// </summary>
		public AlternativeInstrumentControl()
		{
			InitializeComponent();
			Initialize();

			// This must come after Initialize, because table is only created there.
			table.HeaderPopupMenuKey = string.Empty;
		}

		#endregion

		#region Methoden

		/// <summary>
		/// Initialisiert die Blätter-Komponenten.
		/// </summary>
		private void Initialize()
		{
			table = new QuotePanel();
			// The table follows its instruments' fields in the data core's context (nothing else hands it one).
			table.DataContext = MainUi.Instance.DataCore.DataContext;
			table.GridControl.CanSelectedRowsEventSend = false;
			table.HeaderGrid.CanSelectedRowsEventSend = false;
			table.canManualAddRows = false;
			table.CanManualDeleteRows = false;
			table.CanMoveRows = false;
			table.CanDragDrop = false;
			table.PreventDBSymbolCellEditing = true;

			Controls.Add(table);
			this.AddControl(table, 0);
			// The table's look is the theme's quote-list look (it has no settings of its own to take it from).
			table.ContentAppearance = MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<Look.QuoteListContentAppearance>();

			// Die QuoteTable muss immer an die Größe angepasst sein (Scrollbar bei zu vielen Zeilen)
			table.SizeChanged += table_SizeChanged;

			// Die Spalten werden immer erzeugt
			table.CreateColumnsFromHeading(headingName, true, true);

			// Das PopupMenu der QuoteTable festlegen.
			table.PopupMenuKey = "PM_ALTERNATIVE_INSTRUMENTS";
		}

		/// <summary>
		/// Verwaltet die Größenveränderung der DataTable.
		/// </summary>
		/// <param name="sender">
		/// Das Quellobjekt.
		/// </param>
		/// <param name="e">
		/// Die Ereignisargumente.
		/// </param>
		private void table_SizeChanged(object sender, EventArgs e)
		{
			SuspendLayout();
			ScrollbarHelper.SizeChanged();
			RefreshHeader();
			ResumeLayout(true);
		}

		#endregion

		#region Eigenschaften 
		
		/// <summary>
		/// Das aktuell angezeigte Instrument.
		/// </summary>
		public string Instrument
		{
			get 
			{
				return instrument;
			}
			set
			{
				// A request is sent only on a real change. Setting the same instrument again does
				// not refresh the list.
				if (instrument != value)
				{
					instrument = value;
					XmlInit();
				}
			}
		}

		#endregion

		#region Instrument

		/// <summary>
		/// Das aktuell angezeigte Instrument.
		/// </summary>
		private string instrument = string.Empty;

		#endregion

		#region Standard

		private void XmlInit()
		{
			var xmlInterfaceRequest = new XmlInterfaceRequest<object>(SucceededCallback, FailedCallback, new object());

			// The key must be composed exactly as in the lookup in SucceededCallback, or no reply
			// is ever shown.
			xmlInterfaceRequest.Add(new AlternativeInstrumentsParameters(headingName + "." + instrument, instrument, 0, 10));

			MainUi.Instance.DataCore.WebRequestServer.BeginRequest(xmlInterfaceRequest);
		}

		private void SucceededCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest)
		{
			RequestParametersBase greyAreaParametersBase;
			// The key is built from the instrument current at callback time, so a reply for an
			// instrument that has since been replaced is not found and is dropped.
			if (xmlInterfaceRequest.TryGetValue(headingName + "." + instrument, out greyAreaParametersBase))
			{
				var weightedInstrumentsParameters = greyAreaParametersBase as AlternativeInstrumentsParameters;

				// The callback can arrive after the control is disposed, when table is already
				// null. The instrument check also drops stale replies.
				if (!this.IsDisposed && weightedInstrumentsParameters.Instrument.Equals(instrument))
				{
					InitTable(weightedInstrumentsParameters.Instruments);
				}
			}
		}

		private void FailedCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest, Exception ex)
		{
			// A failure is only logged, and the table keeps its previous rows.
			AppUtils.Logger.Info("AlternativeInstrumentControl: Anfrage fehlgeschlagen: " + ex.Message + ".");
		}

		private void InitTable(WeightedInstrument[] alternativeInstruments)
		{
			// The old rows and the initial row list are cleared first, so no rows of the previous
			// instrument remain. A null array leaves the table empty.
			table.DeleteAllRows();

			table.DeleteInitialRowList();

			if (alternativeInstruments != null)
			{
				foreach (var instrument in alternativeInstruments)
				{
					table.AddNewRow(true, null, instrument.Instrument);
				}
			}
		}

		public void SetDataObject(DataObject dataObject)
		{
			var fieldLists = dataObject.GetFieldLists();

			if (fieldLists != null && fieldLists.Instruments != null && fieldLists.Instruments.Length > 0)
			{
				// Only the first instrument is used. With no instruments the current one stays.
				Instrument = dataObject.GetFieldLists().Instruments[0];
			}
		}

		public void FillDataObject(DataObject dataObject)
		{
			table.FillDataObject(dataObject);
		}

		
		#region Standard
		/// <summary>
		/// Überschreibt Component.Dispose().
		/// </summary>
		/// <param name="disposing">
		/// Wahr für verwaltete Systemressourcen.
		/// </param>
		protected override void Dispose(bool disposing)
		{

			// Soll die Wrapper Komponente freigegeben werden?
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			// Die Tabelle freigeben. Vorher die Ereignisse entfernen.
			if (table != null)
			{
				// The handler is removed before disposing, so table_SizeChanged no longer runs on
				// the released table.
				table.SizeChanged -= table_SizeChanged;

				RemoveAllTables();

				table.Dispose();
				table = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Componentdesignervariable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf mit dem Code-Editor nicht geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			// 
			// AlternativeInstrumentControl
			// 
			this.AutoScaleMode = AutoScaleMode.Font;
		}
		#endregion

		#endregion
	}
}
