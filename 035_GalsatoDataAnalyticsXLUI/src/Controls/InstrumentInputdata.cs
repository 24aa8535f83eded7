/*
 * A WinForms input control where the user enters an instrument symbol and a from/to date range.
 * Each edit of the instrument box restarts a one-shot 400 ms timer, and only when it elapses is
 * the text assigned to the inherited Instrument property. The OnRecapReceived override then reads
 * the security type, display name and symbol from the field caches and raises OnInputStateChanged
 * with an InstrumentInputDataEventArgs. Date edits and clearing the box raise the same event at
 * once with EventArgs.Empty. ValidateInput checks the collected state, and SaveSettings and
 * LoadSettings persist it under keys prefixed by ControlContext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;
using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.QuotationFlagCache;
using MarketManager.Ui;
using MarketManager.Ui.Look.Controls;
using Galsato.DataAnalyticsXL.UI.Translations;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    /// <summary>
    ///   Benutzersteuerelement, um das InstrumentInputdata anzuzeigen.
    /// </summary>
    public class InstrumentInputData : InstrumentControl, IDataContextOwner
	{
        #region EventHandler / delegates

        /// <summary>
        /// Subscribers receive either an InstrumentInputDataEventArgs, after a recap, or
        /// EventArgs.Empty, after date edits or an emptied instrument box, so handlers must test
        /// the type before casting.
        /// </summary>
        public delegate void InputStateChanged(object sender, EventArgs eventArgs);

        /// <summary>
        /// The input state changed.
        /// </summary>
        public event InputStateChanged OnInputStateChanged;

        #endregion

        #region Fields

        /// <summary>
        /// Mirrors DTP_TO.Enabled through DateToEnabled; when false, ValidateInput skips the
        /// date-order check.
        /// </summary>
        private bool dateToEnabled = true;

        /// <summary>
        /// Updated only in OnRecapReceived while the instrument box is non-empty, and read by
        /// ValidateInput to reject unknown instruments.
        /// </summary>
        private SecType secType;
        /// <summary>
        /// Kept between recaps, so a recap with an empty box raises the event with the previously
        /// built args, or null if none was built yet.
        /// </summary>
        private InstrumentInputDataEventArgs eventArgs;
        
        /// <summary>
        /// The value "History" switches ValidateInput to a date-only comparison, and every value
        /// prefixes the settings keys through SettingsSuffix.
        /// </summary>
        private string controlContext = "";

	    /// <summary>
	    /// Filled from field "96" on each recap, with null stored as "", and persisted under its
	    /// own settings key.
	    /// </summary>
	    private string lastSymbol = "";

	    /// <summary>
	    /// Debounces typing: each keystroke stops and restarts it, so a lookup runs only after 400
	    /// ms without input.
	    /// </summary>
	    private System.Timers.Timer timer;
	    

        #region Internal Controls
        internal ThemeTextEditor TB_INSTRUMENT;
        internal UltraCalendarCombo DTP_FROM;
        internal UltraCalendarCombo DTP_TO;
        private UltraCalendarLook CalendarLook;
        private UltraLabel lbInstrumentName;

        #endregion

        private IContainer components;
        private UltraLabel ultraLabel1;
        private UltraLabel ultraLabel2;
        private UltraLabel ultraLabel3;

        /// <summary>
        /// resources supplies layout and label text to InitializeComponent, while translations
        /// supplies the validation error messages.
        /// </summary>
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(InstrumentInputData));
        private ComponentResourceManager translations = new ComponentResourceManager(typeof(Translations.Translations));

        #endregion

        public InstrumentInputData()
        {
            // UI Initisalisierung
            InitializeComponent();

            // Datencontext
            if (ExcelAddin.Instance != null)
            {
                // Without an add-in instance the control gets no data context.
                DataContext = ExcelAddin.Instance.DataCore.DataContextManager.GetContext(this);
            }

            // Ereignis-Handler initialisieren
            AppendValueChangedHandler();

            //        ValueChanged - löst den Recap aus 
            timer = new System.Timers.Timer();
            timer.AutoReset = false;        // ElapsedEventHandler wird nur einmal ausgelöst
            // Example: keystrokes at 0, 100 and 200 ms each restart the timer, so one Elapsed
            // fires at 600 ms.
            timer.Interval = 400;
            timer.SynchronizingObject = this;

            //Die Elapsed-Ereignishandler hinzufügen.
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
        }

        #region Eventhandler
        /// <summary>
        /// Runs on the UI thread, because the System.Timers.Timer has this control set as its
        /// SynchronizingObject.
        /// </summary>
        private void timer_Elapsed(Object source, ElapsedEventArgs e)
        {
            if (!ExcelAddin.Instance.IsInShutdown)
            {


                // Clears the label without a lookup if the box became empty before the timer
                // fired.
                timer.Stop();
                if (String.IsNullOrEmpty(TB_INSTRUMENT.Value.ToString()))
                {
                    lbInstrumentName.Text = "";
                    return;
                }

                Instrument = TB_INSTRUMENT.Value.ToString();
            }
        }

        protected override void OnRecapReceived()
        {
            if (!ExcelAddin.Instance.IsInShutdown)
            {


                // With an empty box no cache is read and only the event is raised.
                if (!"".Equals(TB_INSTRUMENT.Value.ToString()))
                {
                    secType = this.DataCore.FieldServer.SecurityTypeCache[Instrument];

                    // The name label shows the string value of field "49" for the current
                    // instrument.
                    lbInstrumentName.Text = this.DataCore.FieldServer.FieldCache[Instrument, "49"].StringValue;
                    TB_INSTRUMENT.IsError = false;
                    lastSymbol = this.DataCore.FieldServer.FieldCache[Instrument, "96"].StringValue != null ? this.DataCore.FieldServer.FieldCache[Instrument, "96"].StringValue : "";
                    // Only index instruments query the two LME quotation flags; every other type
                    // gets false for both.
                    if (secType == SecType.Indx)
                    {
                        eventArgs = new InstrumentInputDataEventArgs(lastSymbol, secType, this.IsQuotationFlagSet(QuotationFlag.HasLmeCompositeQuote), this.IsQuotationFlagSet(QuotationFlag.HasLmeWarehouseQuote));
                    }
                    else
                    {
                        eventArgs = new InstrumentInputDataEventArgs(lastSymbol, secType);
                    }
                }

				if (OnInputStateChanged != null)
				{
					OnInputStateChanged(this, eventArgs);
				}
			}
		}

        /// <summary>
        /// Returns true only when the field server and its quotation flag cache exist, the cache is
        /// enabled, and GetInfo reports the flag as both received and valid.
        /// </summary>
        private bool IsQuotationFlagSet(QuotationFlag quotationFlag)
        {
            if ((this.DataCore.FieldServer != null) && (this.DataCore.FieldServer.QuotationFlagCache != null) && this.DataCore.FieldServer.QuotationFlagCache.Enabled)
            {
                bool received;
                bool valid;
                this.DataCore.FieldServer.QuotationFlagCache.GetInfo(Instrument, out valid, out received, quotationFlag);
                return received && valid;
            }
            return false;
        }

        /// <summary>
        /// Returns every problem found rather than stopping at the first, and marks the instrument
        /// box as an error as a side effect.
        /// </summary>
        public List<String> ValidateInput()
        {
            List<String> lstErrors = new List<string>();
            lstErrors.Clear();

            if (controlContext.Equals("History"))
            {
                // In the History context only calendar days are compared, so From 29.04 10:00 and
                // To 29.04 09:00 passes here.
                if (dateToEnabled)
                {
                    if (DateTo.Date < DateFrom.Date)
                    {
                        lstErrors.Add(translations.GetString("ERROR_INPUT_DATE_FROM"));
                    }
                }
            }
            else
            {
                if (dateToEnabled)
                {
                    // In other contexts the full timestamps must strictly increase, so equal From
                    // and To values are rejected.
                    if (DateTo <= DateFrom)
                    {
                        lstErrors.Add(translations.GetString("ERROR_INPUT_DATE_FROM"));
                    }
                }
            }

            // Check if empty
            if (String.IsNullOrEmpty(TB_INSTRUMENT.Value.ToString()))
            {
                lstErrors.Add(translations.GetString("ERROR_INPUT_INSTRUMENT_EMPTY"));
                lbInstrumentName.Text = "";
                TB_INSTRUMENT.IsError = true;
            }
            else if (secType == SecType.Unknown)
            {
                lstErrors.Add(translations.GetString("ERROR_INPUT_INSTRUMENT_UNKNOWN"));
                lbInstrumentName.Text = "";
                TB_INSTRUMENT.IsError = true;
            }

            return lstErrors;
        }


        /// <summary>
        /// The constructor attaches these handlers and Dispose detaches them, so each must be
        /// called exactly once per pair to avoid duplicate or leftover subscriptions.
        /// </summary>
        internal void AppendValueChangedHandler()
        {
            TB_INSTRUMENT.ValueChanged += new EventHandler(TB_INSTRUMENT_ValueChanged);
            DTP_FROM.ValueChanged += new EventHandler(DTP_FROM_ValueChanged);
            DTP_TO.ValueChanged += new EventHandler(DTP_TO_ValueChanged);
        }

        internal void RemoveValueChangedHandler()
        {
            TB_INSTRUMENT.ValueChanged -= new EventHandler(TB_INSTRUMENT_ValueChanged);
            DTP_FROM.ValueChanged -= new EventHandler(DTP_FROM_ValueChanged);
            DTP_TO.ValueChanged -= new EventHandler(DTP_TO_ValueChanged);
        }

        private void DTP_FROM_ValueChanged(object sender, EventArgs e)
        {
            if (OnInputStateChanged != null)
            {
                OnInputStateChanged(this, EventArgs.Empty);
            }
        }

        private void DTP_TO_ValueChanged(object sender, EventArgs e)
        {
            if (OnInputStateChanged != null)
            {
                OnInputStateChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// The unboxing cast relies on the combo being set up with AllowNull = false in
        /// InitializeComponent.
        /// </summary>
        public DateTime DateFrom
        {
            get
            {
                return (DateTime)DTP_FROM.Value;
            }
            set
            {
                DTP_FROM.Value = value;
            }
        }

	    public DateTime DateTo
	    {
		    get
		    {
			    return (DateTime)DTP_TO.Value;
		    }
		    set
		    {
			    DTP_TO.Value = value;
		    }
	    }

	    /// <summary>
	    /// The setter keeps the validation flag and the enabled state of DTP_TO in step.
	    /// </summary>
	    public bool DateToEnabled
	    {
		    get
		    {
			    return dateToEnabled;
		    }
		    set
		    {
			    dateToEnabled = value;
			    DTP_TO.Enabled = value;
		    }
	    }

        public string LastSymbol
        {
            get
            {
                return lastSymbol;
            }
            set
            {
                lastSymbol = value;
            }
        }

        public string ControlContext
        {
            get
            {
                return controlContext;
            }
            set
            {
                controlContext = value;
            }
        }

        #endregion
	    /// <summary>
	    /// Example: ControlContext "History" gives "History_InstrumentInputData_", so the to-date
	    /// key becomes "History_InstrumentInputData_DTP_TO". Set ControlContext before saving or
	    /// loading, or the keys will not match.
	    /// </summary>
	    public string SettingsSuffix
        {
            get
            {
                return this.ControlContext + "_InstrumentInputData_";
            }
        }

        #region SAVE LOAD

	    public void SaveSettings()
	    {
            if (ExcelAddin.Instance != null)
            {
                ExcelAddin.Instance.SaveSetting((this.SettingsSuffix + DTP_TO.Name), DateTo);

                ExcelAddin.Instance.SaveSetting((this.SettingsSuffix + DTP_FROM.Name), DateFrom);
                // The prefix already ends in "_", so this key contains a double underscore, and
                // LoadSettings uses the same spelling.
                ExcelAddin.Instance.SaveSetting((this.SettingsSuffix + "_LastSymbol"), lastSymbol);

                ExcelAddin.Instance.SaveSetting((this.SettingsSuffix + TB_INSTRUMENT.Name), TB_INSTRUMENT.Value);
            }
        }

	    public void LoadSettings()
	    {
            if (ExcelAddin.Instance != null)
            {
                // Stored dates go straight into the combos, while lastSymbol and the instrument
                // text fall back to "" when no setting exists.
                DTP_TO.Value = ExcelAddin.Instance.LoadDateTimeSetting((this.SettingsSuffix + DTP_TO.Name));
                DTP_FROM.Value = ExcelAddin.Instance.LoadDateTimeSetting((this.SettingsSuffix + DTP_FROM.Name));
                lastSymbol = ExcelAddin.Instance.LoadStringSetting((this.SettingsSuffix + "_LastSymbol"), "");
                TB_INSTRUMENT.Text = ExcelAddin.Instance.LoadStringSetting((this.SettingsSuffix + TB_INSTRUMENT.Name), "");
            }
        }


        #endregion

        /// <summary>
        /// An emptied box cancels any pending lookup and notifies listeners immediately; any other
        /// value schedules a lookup through the timer.
        /// </summary>
        private void TB_INSTRUMENT_ValueChanged(object sender, EventArgs e)
        {
            timer.Stop();   // add some waittime for faster typewriting

            if (String.IsNullOrEmpty(TB_INSTRUMENT.Value.ToString()))
            {
                if (OnInputStateChanged != null)
                {
                    OnInputStateChanged(this, EventArgs.Empty);
                }
                return;
            } else 
            {
                timer.Start();
            }
        }

        /// <summary>
        ///   Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <remarks>
        ///   InstrumentInputData wird von InstrumentControl abgeleitet      
        /// </remarks>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gel√∂scht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
	        // The timer is stopped and released before the handlers are removed, so no delayed
	        // lookup runs against a disposed control.
	        if (disposing)
	        {
		        // Do Dispose of Instrument Helper etc.
		        OnBeforeDispose();

                // timer aufraeumen
                timer.Stop();
	            timer.Enabled = false;
	            timer.Dispose();
	            timer = null;

                // Ereignishandler entfernen
                RemoveValueChangedHandler();

		        if (components != null)
		        {
			        components.Dispose();
		        }
	        }

	        base.Dispose(disposing);
	        // OnAfterDispose runs after base.Dispose, whether or not disposing is true.
	        OnAfterDispose();
        }



        #region Vom Komponenten-Designer generierter Code
        /// <summary>
        ///   Erforderliche Methode f√ºr die Designerunterst√ºtzung. 
        ///   √Ñndern Sie nicht den Inhalt der Methode mit dem Code-Editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton4 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton5 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.TB_INSTRUMENT = new MarketManager.Ui.Look.Controls.ThemeTextEditor();
            this.DTP_TO = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.CalendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.DTP_FROM = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.lbInstrumentName = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.TB_INSTRUMENT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DTP_TO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DTP_FROM)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.resources.ApplyResources(appearance1, "appearance1");
            this.ultraLabel1.Appearance = appearance1;
            this.resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // TB_INSTRUMENT
            // 
            appearance2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            appearance2.BorderColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.TB_INSTRUMENT.Appearance = appearance2;
            this.TB_INSTRUMENT.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.TB_INSTRUMENT.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.TB_INSTRUMENT.IsError = false;
            this.resources.ApplyResources(this.TB_INSTRUMENT, "TB_INSTRUMENT");
            this.TB_INSTRUMENT.Name = "TB_INSTRUMENT";
            this.TB_INSTRUMENT.Nullable = false;
            this.TB_INSTRUMENT.ShowOverflowIndicator = true;
            this.TB_INSTRUMENT.UseAppStyling = false;
            this.TB_INSTRUMENT.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // DTP_TO
            // 
            this.DTP_TO.AllowNull = false;
            appearance3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.DTP_TO.Appearance = appearance3;
            this.DTP_TO.BorderStyle = Infragistics.Win.UIElementBorderStyle.WindowsVista;
            this.DTP_TO.CalendarLook = this.CalendarLook;
            this.DTP_TO.DateButtons.Add(dateButton4);
            this.DTP_TO.Format = "dd.MM.yyyy HH:mm:ss";
            this.resources.ApplyResources(this.DTP_TO, "DTP_TO");
            this.DTP_TO.Name = "DTP_TO";
            this.DTP_TO.NonAutoSizeHeight = 21;
            this.DTP_TO.Value = new System.DateTime(2010, 4, 29, 0, 0, 0, 0);
            // 
            // ultraLabel2
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            this.resources.ApplyResources(appearance4, "appearance4");
            this.ultraLabel2.Appearance = appearance4;
            this.resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // ultraLabel3
            // 
            appearance5.BackColor = System.Drawing.Color.Transparent;
            this.resources.ApplyResources(appearance5, "appearance5");
            this.ultraLabel3.Appearance = appearance5;
            this.resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // DTP_FROM
            // 
            this.DTP_FROM.AllowNull = false;
            appearance6.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.DTP_FROM.Appearance = appearance6;
            this.DTP_FROM.BorderStyle = Infragistics.Win.UIElementBorderStyle.WindowsVista;
            this.DTP_FROM.CalendarLook = this.CalendarLook;
            this.DTP_FROM.DateButtons.Add(dateButton5);
            this.DTP_FROM.Format = "dd.MM.yyyy HH:mm:ss";
            this.resources.ApplyResources(this.DTP_FROM, "DTP_FROM");
            this.DTP_FROM.Name = "DTP_FROM";
            this.DTP_FROM.NonAutoSizeHeight = 21;
            this.DTP_FROM.Value = new System.DateTime(2010, 4, 29, 0, 0, 0, 0);
            // 
            // lbInstrumentName
            // 
            this.resources.ApplyResources(appearance7, "appearance7");
            this.lbInstrumentName.Appearance = appearance7;
            this.resources.ApplyResources(this.lbInstrumentName, "lbInstrumentName");
            this.lbInstrumentName.Name = "lbInstrumentName";
            // 
            // InstrumentInputData
            // 
            this.resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lbInstrumentName);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.TB_INSTRUMENT);
            this.Controls.Add(this.DTP_TO);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.ultraLabel3);
            this.Controls.Add(this.DTP_FROM);
            this.Name = "InstrumentInputData";
            ((System.ComponentModel.ISupportInitialize)(this.TB_INSTRUMENT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DTP_TO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DTP_FROM)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Forwards the interface member to the IsDisposed property inherited from the control.
        /// </summary>
        bool IDataContextOwner.IsDisposed
        {
            get { return IsDisposed; }
        }
    }

    /// <summary>
    /// Hidden from COM, so only .NET subscribers use these arguments.
    /// </summary>
    [ComVisible(false)]
    public class InstrumentInputDataEventArgs : EventArgs
    {
        #region Fields

        private SecType secType;
        private string symbol;
        private bool lmeComposite;
        private bool lmeWarehouse;

        #endregion

        /// <summary>
        /// Internal, so only this assembly builds these arguments; the LME flags default to false
        /// for non-index instruments.
        /// </summary>
        internal InstrumentInputDataEventArgs(string symbol, SecType secType, bool lmeComposite = false, bool lmeWarehouse = false)
        {
            this.symbol = symbol;
            this.secType = secType;
            this.lmeComposite = lmeComposite;
            this.lmeWarehouse = lmeWarehouse;
        }

        public SecType SecType
        {
            get
            {
                return secType;
            }
        }

        public string Symbol
        {
            get
            {
                return symbol;
            }
        }

        public bool LmeComposite
        {
            get
            {
                return lmeComposite;
            }
        }

        public bool LmeWarehosue
        {
            get
            {
                return lmeWarehouse;
            }
        }
    }
}
