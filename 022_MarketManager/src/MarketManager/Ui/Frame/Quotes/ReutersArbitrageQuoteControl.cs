/*
 * A quote grid control that loads Reuters arbitrage RICs for one instrument. Instances come only
 * from CreateControl, which first checks that a web service URL is configured. Setting Instrument
 * clears the grid and starts a ReutersArbitrage request. The success and failure callbacks compare
 * the request's instrument with the current one, so the results of a superseded request are
 * ignored. Status moves from ParametersChanged to LoadingCpdlItems, then to CpdlItemsLoaded or
 * Failed.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
using Xceed.Grid;

using MarketManager.Data;
using MarketManager.Data.Web;
using MarketManager.Data.Fields;
using MarketManager.Ui.Reuters.Controls;
using MarketManager.Ui.Quotelist;
using static MarketManager.Core.AppUtils;

namespace MarketManager.Ui.Frame.Quotes
	{
	public class ReutersArbitrageQuoteControl : ReutersQuoteControl, IInstrumentControl
		{
        public event EventHandler ReutersInstrumentsReceived;
        private ReutersArbitrage reutersArbitrage = null;
        private string instrument;

		/// <summary>
		/// The private constructor forces creation through CreateControl; text rows are made
		/// read-only.
		/// </summary>
		private ReutersArbitrageQuoteControl() : base()
			{
			CanTextRowBeEdited = false;
			}

		public static bool CreateControl(out ReutersArbitrageQuoteControl control)
			{
            // Only the URL is checked here; if it is null or empty, the failure is logged and the
            // method returns false with control set to null.
            UrlManager.GetUrlAndProxy("REUTERSWEBSERVICE", out string url, out System.Net.IWebProxy proxy);
            if (String.IsNullOrEmpty(url))
                {
                // ungültige URL
                Logger.Info("ReutersArbitrageQuoteControl: Instanziierung fehlgeschlagen wegen ungültigem Url für Webservice (null or empty).");
                }
            else
                {
                control = new ReutersArbitrageQuoteControl();
                return true;
                }
            control = null;
            return false;
            }

		public string Instrument
			{
			get => instrument;
			set
				{
				// Assigning the same value does nothing, so it does not restart a load.
				if (value != instrument)
					{
					instrument = value;
					Status = ArbitragePanelStatus.ParametersChanged;
					OnInstrumentChanged();
					}
				}
			}

		internal void InsertTextRow(string text)
            {
            // If the base returns no row, the text is dropped.
            var result = base.InsertTextRow(false, -1);
			if (result != null)
			    {
				result.Text = text;
                }
            }

		private void OnInstrumentChanged()
			{
			LoadReutersArbitrage();
			}

		private void LoadReutersArbitrage()
			{
			// For a null or empty instrument, nothing is cleared and no request starts, although
			// Status is already ParametersChanged.
			if (String.IsNullOrEmpty(Instrument)) return;
			// The old RICs and rows are cleared before the new request, so data for the previous
			// instrument is not shown while loading.
			Rics = null;
			DeleteAllRows();
			Status = ArbitragePanelStatus.LoadingCpdlItems;

			// The latest request is kept in the field so that Dispose can release it.
			reutersArbitrage = new ReutersArbitrage(
				DataContext,
				MainUi.Instance.DataCore,
				Instrument,
				new ReutersArbitrage.ReutersArbitrageSucceededCallback(ReutersRequestSuccededCallback),
				new ReutersArbitrage.ReutersArbitrageFailedCallback(ReutersRequestFailedCallback));
			}

		private void ReutersRequestSuccededCallback(ReutersArbitrage reutersArbitrage)
			{
			try
				{
				// A reply for an instrument other than the current one is stale and is ignored.
				if (reutersArbitrage.RequestInstrument == instrument)
					{
					Rics = reutersArbitrage.Rics;
					Status = ArbitragePanelStatus.CpdlItemsLoaded;

					if (ReutersInstrumentsReceived != null)
						{
						ReutersInstrumentsReceived(this, EventArgs.Empty);
						}
					}
				}
				catch (Exception ex)
				{
				// Exceptions from assigning the RICs or from event handlers are logged and not
				// rethrown.
				Logger.Info(String.Format("{0}:: Fehler aufgetreten: {1}", this.GetType().FullName, ex.ToString()));
				}
			}

		private void ReutersRequestFailedCallback(ReutersArbitrage reutersArbitrage, Exception ex)
			{
			// Failures of superseded requests are ignored, so they cannot overwrite the status of
			// the current load.
			if (reutersArbitrage.RequestInstrument == instrument)
				{
				Status = ArbitragePanelStatus.Failed;
				Logger.Info(String.Format("{0}:: Fehler aufgetreten: {1}", this.GetType().FullName, ex.ToString()));
				}
			}

		protected override void Dispose(bool disposing)
			{
			if (disposing)
				{
				// Disposing the control also disposes the outstanding request.
				if (reutersArbitrage != null)
					{
					reutersArbitrage.Dispose();
					reutersArbitrage = null;
					}
				}

			base.Dispose(disposing);
			}
		}
	}
