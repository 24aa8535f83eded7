/*
 * Shows a group box with one master check box and fifteen day check boxes (first and last day of
 * week, month, quarter and year, plus each weekday), and turns the user's picks into a
 * special-date string built by HistoryParameterSet. Toggling the master box shows or hides the
 * fifteen day boxes, switches the panel between two fixed heights and raises InputSizeChanged so
 * the host can re-layout. SpecialDaysDate is the output: empty when the master box is off, a
 * combined flag string when two or more day boxes are checked, and a single-date string otherwise.
 * Box states are kept through ExcelAddin.Instance under keys made from each control's Name plus
 * SettingsSuffix. OnLoad restores them, while SaveSettings is public and is not called from inside
 * the panel.
 */
namespace Galsato.DataAnalyticsXL.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;

    using Galsato.DataAnalyticsXL.Data.Web.Parameters;
    using Galsato.DataAnalyticsXL.UI.Interfaces;

    /// <summary>Provides a View for a panel about dedicated days.</summary>
    public class HistoryDedicatedDaysPanel : UserControl, ISettingsControl
    {
        #region Fields

        /// <summary>
        /// Container released in Dispose when disposing is true.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Parent of all sixteen check editors. GetFirstCheckedDate scans its Controls in the order
        /// InitializeComponent added them: the master box, then LDOY, FDOY and so on down to
        /// MONDAY. Being protected internal, it is reachable from subclasses and from other types
        /// in the assembly.
        /// </summary>
        protected internal UltraGroupBox G_AGGREGATION;

        /// <summary>
        /// Weekday boxes (this one through UCE_TUESDAY) map to the SpecialDateEnum weekday flags in
        /// SpecialDays. Each Tag holds the weekday name in capitals, which SpecialDate hands to
        /// HistoryParameterSet.BuildAdvancedDateOption.
        /// </summary>
        private UltraCheckEditor UCE_MONDAY;

        private UltraCheckEditor UCE_SUNDAY;

        private UltraCheckEditor UCE_SATURDAY;

        private UltraCheckEditor UCE_FRIDAY;

        private UltraCheckEditor UCE_THURSDAY;

        private UltraCheckEditor UCE_WEDNESDAY;

        private UltraCheckEditor UCE_TUESDAY;

        /// <summary>
        /// Period boxes (this one through UCE_LDOW) cover the first and last day of week, month,
        /// quarter and year. Each Tag holds the short code that matches its name, and SpecialDate
        /// uses it the same way as the weekday Tags.
        /// </summary>
        private UltraCheckEditor UCE_FDOW;

        private UltraCheckEditor UCE_LDOY;

        private UltraCheckEditor UCE_FDOY;

        private UltraCheckEditor UCE_LDOQ;

        private UltraCheckEditor UCE_FDOQ;

        private UltraCheckEditor UCE_LDOM;

        private UltraCheckEditor UCE_FDOM;

        private UltraCheckEditor UCE_LDOW;

        /// <summary>
        /// Master switch. When it is unchecked, the fifteen day boxes are hidden, the panel
        /// collapses and SpecialDaysDate returns an empty string, whatever the day boxes hold.
        /// GetFirstCheckedDate skips it by Name, so its own Tag never reaches the date conversion.
        /// </summary>
        private UltraCheckEditor UCE_ADDITIONAL_DAY_FILTERS;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only builds the controls. Saved states are applied later in OnLoad, so right after
        /// construction each box has the state that InitializeComponent and the resources gave it.
        /// </summary>
        public HistoryDedicatedDaysPanel()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Delegates and Events

        /// <summary>Occurs when [input size changed].</summary>
        public event EventHandler InputSizeChanged = (sndr, e) => { };

        /// <summary>Raises the <see cref="E:System.Windows.Forms.Form.Load" /> event.</summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Runs after base.OnLoad, so handlers of the Load event still see the boxes before the
            // saved states are restored.
            this.LoadSettings();
        }

        #endregion

        #region Public Properties

        /// <summary>Gets the special days date.</summary>
        /// <value>The special days date.</value>
        public string SpecialDaysDate
        {
            get
            {
                // Hiding the day boxes does not clear their Checked state. They take effect again
                // as soon as the master box is switched back on.
                if (this.UCE_ADDITIONAL_DAY_FILTERS.Checked)
                {
                    // Two or more checked boxes are sent as one combined flag value. Exactly one
                    // goes through the single-date path, and none yields SpecialDateEnum.Unspecified
                    // from SpecialDate.
                    if (this.IsSpecialDays)
                    {
                        // Example: with FDOM and FRIDAY checked, SpecialDays yields
                        // FirstDayOfMonth and Friday combined, and GetSpecialDaysString formats
                        // that pair.
                        return HistoryParameterSet.GetSpecialDaysString(this.SpecialDays);
                    }

                    return HistoryParameterSet.GetSpecialDateString(this.SpecialDate);
                }

                return "";
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the first checked day box in G_AGGREGATION's Controls order, or null when none
        /// is checked. SpecialDate is its only caller, and only when at most one day box is
        /// checked, so the scan order never has to pick between several checked boxes.
        /// </summary>
        private UltraCheckEditor GetFirstCheckedDate()
        {
            foreach (Control control in this.G_AGGREGATION.Controls)
            {
                // The type pattern skips any child that is not a check editor. The master box is
                // left out by comparing Name.
                if (control is UltraCheckEditor checkEditor && !checkEditor.Name.Equals(this.UCE_ADDITIONAL_DAY_FILTERS.Name))
                {
                    if (checkEditor.Checked)
                    {
                        return checkEditor;
                    }
                }
            }

            return null;
        }

        /// <summary>Gets a value indicating whether this instance is special days.</summary>
        /// <value><c>true</c> if this instance is special days; otherwise, <c>false</c>.</value>
        private bool IsSpecialDays
        {           
            // Counts the fifteen day boxes one by one, hidden ones included, and is true only for
            // two or more. A count of zero or one sends SpecialDaysDate down the single-date path.
            // A new day box has to be added here, in SpecialDays, SaveSettings, LoadSettings and
            // the visibility handler.
            get
            {
                int cntCheckedDays = 0;
                cntCheckedDays += this.UCE_FDOW.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_LDOW.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_FDOM.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_LDOM.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_FDOQ.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_LDOQ.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_FDOY.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_LDOY.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_MONDAY.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_TUESDAY.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_WEDNESDAY.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_THURSDAY.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_FRIDAY.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_SATURDAY.Checked ? 1 : 0;
                cntCheckedDays += this.UCE_SUNDAY.Checked ? 1 : 0;
                return cntCheckedDays > 1;
            }
        }

        /// <summary>Gets the special date.</summary>
        /// <value>The special date.</value>
        private SpecialDateEnum SpecialDate
        {
            get
            {
                UltraCheckEditor asUltraCheckEditor = GetFirstCheckedDate();

                if (asUltraCheckEditor != null)
                {
                    // The box's Tag, for example "LDOY" for UCE_LDOY, becomes an advanced date
                    // option and then one SpecialDateEnum value. InitializeComponent gives every
                    // day box a Tag, so ToString has a value to work on.
                    return HistoryParameterSet.GetSpecialDateFromAdvancedOptions(
                        HistoryParameterSet.BuildAdvancedDateOption(asUltraCheckEditor.Tag.ToString()));
                }

                return SpecialDateEnum.Unspecified;
            }
        }

        /// <summary>Gets the special days.</summary>
        /// <value>The special days.</value>
        private SpecialDateEnum SpecialDays
        {
            get
            {
                // Starts from Unspecified and ORs in one flag for each checked box. The order of
                // the checks does not change the result. Example: with LDOQ and MONDAY checked,
                // the result is Unspecified | LastDayOfQuarter | Monday.
                SpecialDateEnum specialEnum = SpecialDateEnum.Unspecified;
                if (this.UCE_FDOW.Checked)
                {
                    specialEnum |= SpecialDateEnum.FirstDayOfWeek;
                }

                if (this.UCE_LDOW.Checked)
                {
                    specialEnum |= SpecialDateEnum.LastDayOfWeek;
                }

                if (this.UCE_FDOM.Checked)
                {
                    specialEnum |= SpecialDateEnum.FirstDayOfMonth;
                }

                if (this.UCE_LDOM.Checked)
                {
                    specialEnum |= SpecialDateEnum.LastDayOfMonth;
                }

                if (this.UCE_FDOQ.Checked)
                {
                    specialEnum |= SpecialDateEnum.FirstDayOfQuarter;
                }

                if (this.UCE_LDOQ.Checked)
                {
                    specialEnum |= SpecialDateEnum.LastDayOfQuarter;
                }

                if (this.UCE_FDOY.Checked)
                {
                    specialEnum |= SpecialDateEnum.FirstDayOfYear;
                }

                if (this.UCE_LDOY.Checked)
                {
                    specialEnum |= SpecialDateEnum.LastDayOfYear;
                }

                if (this.UCE_MONDAY.Checked)
                {
                    specialEnum |= SpecialDateEnum.Monday;
                }

                if (this.UCE_TUESDAY.Checked)
                {
                    specialEnum |= SpecialDateEnum.Tuesday;
                }

                if (this.UCE_WEDNESDAY.Checked)
                {
                    specialEnum |= SpecialDateEnum.Wednesday;
                }

                if (this.UCE_THURSDAY.Checked)
                {
                    specialEnum |= SpecialDateEnum.Thursday;
                }

                if (this.UCE_FRIDAY.Checked)
                {
                    specialEnum |= SpecialDateEnum.Friday;
                }

                if (this.UCE_SATURDAY.Checked)
                {
                    specialEnum |= SpecialDateEnum.Saturday;
                }

                if (this.UCE_SUNDAY.Checked)
                {
                    specialEnum |= SpecialDateEnum.Sunday;
                }

                return specialEnum;
            }
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>Saves the settings.</summary>
        public void SaveSettings()
        {
            // Each key is the control's Name plus SettingsSuffix, for example
            // "UCE_FDOW_HistoryInputDays", and LoadSettings reads the same keys. Renaming a
            // control therefore leaves its stored value behind under the old key.
            ExcelAddin.Instance.SaveSetting(this.UCE_FDOW.Name + SettingsSuffix, this.UCE_FDOW.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_LDOW.Name + SettingsSuffix, this.UCE_LDOW.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_FDOM.Name + SettingsSuffix, this.UCE_FDOM.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_LDOM.Name + SettingsSuffix, this.UCE_LDOM.Checked);

            ExcelAddin.Instance.SaveSetting(this.UCE_FDOQ.Name + SettingsSuffix, this.UCE_FDOQ.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_LDOQ.Name + SettingsSuffix, this.UCE_LDOQ.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_FDOY.Name + SettingsSuffix, this.UCE_FDOY.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_LDOY.Name + SettingsSuffix, this.UCE_LDOY.Checked);

            ExcelAddin.Instance.SaveSetting(this.UCE_MONDAY.Name + SettingsSuffix, this.UCE_MONDAY.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_TUESDAY.Name + SettingsSuffix, this.UCE_TUESDAY.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_WEDNESDAY.Name + SettingsSuffix, this.UCE_WEDNESDAY.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_THURSDAY.Name + SettingsSuffix, this.UCE_THURSDAY.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_FRIDAY.Name + SettingsSuffix, this.UCE_FRIDAY.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_SATURDAY.Name + SettingsSuffix, this.UCE_SATURDAY.Checked);
            ExcelAddin.Instance.SaveSetting(this.UCE_SUNDAY.Name + SettingsSuffix, this.UCE_SUNDAY.Checked);

            // The master box is stored too, so the collapsed or expanded layout comes back on the
            // next load.
            ExcelAddin.Instance.SaveSetting(this.UCE_ADDITIONAL_DAY_FILTERS.Name + SettingsSuffix, this.UCE_ADDITIONAL_DAY_FILTERS.Checked);
        }

        /// <summary>Loads the settings.</summary>
        public void LoadSettings()
        {
            // Without an add-in instance, the boxes keep the states they were built with. A key
            // that has no stored value falls back to false, which means unchecked.
            if (ExcelAddin.Instance != null)
            {
                this.UCE_FDOW.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_FDOW.Name + SettingsSuffix, false);
                this.UCE_LDOW.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_LDOW.Name + SettingsSuffix, false);
                this.UCE_FDOM.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_FDOM.Name + SettingsSuffix, false);
                this.UCE_LDOM.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_LDOM.Name + SettingsSuffix, false);

                this.UCE_FDOQ.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_FDOQ.Name + SettingsSuffix, false);
                this.UCE_LDOQ.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_LDOQ.Name + SettingsSuffix, false);
                this.UCE_FDOY.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_FDOY.Name + SettingsSuffix, false);
                this.UCE_LDOY.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_LDOY.Name + SettingsSuffix, false);

                this.UCE_MONDAY.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_MONDAY.Name + SettingsSuffix, false);
                this.UCE_TUESDAY.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_TUESDAY.Name + SettingsSuffix, false);
                this.UCE_WEDNESDAY.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_WEDNESDAY.Name + SettingsSuffix, false);
                this.UCE_THURSDAY.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_THURSDAY.Name + SettingsSuffix, false);
                this.UCE_FRIDAY.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_FRIDAY.Name + SettingsSuffix, false);
                this.UCE_SATURDAY.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_SATURDAY.Name + SettingsSuffix, false);
                this.UCE_SUNDAY.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_SUNDAY.Name + SettingsSuffix, false);

                // Assigned last. When the value changes, UCE_ADDITIONAL_DAY_FILTERS_CheckedChanged
                // runs and sets the visibility and height, then raises InputSizeChanged.
                this.UCE_ADDITIONAL_DAY_FILTERS.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_ADDITIONAL_DAY_FILTERS.Name + SettingsSuffix, false);
            }
        }

        /// <summary>Gets the settings suffix.</summary>
        /// <value>The settings suffix.</value>
        public string SettingsSuffix => "_HistoryInputDays";

        #endregion

        #region Methods

        /// <summary>Handles the CheckedChanged event of the UCE_ADDITIONAL_DAY_FILTERS control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void UCE_ADDITIONAL_DAY_FILTERS_CheckedChanged(object sender, EventArgs e)
        {
            // Only visibility changes here. The Checked state of each day box stays as it is, and
            // SpecialDaysDate ignores the boxes through the master check instead.
            var checkState = this.UCE_ADDITIONAL_DAY_FILTERS.Checked;

            this.UCE_FDOW.Visible = checkState;
            this.UCE_LDOW.Visible = checkState;
            this.UCE_FDOM.Visible = checkState;
            this.UCE_LDOM.Visible = checkState;
            this.UCE_FDOQ.Visible = checkState;
            this.UCE_LDOQ.Visible = checkState;
            this.UCE_FDOY.Visible = checkState;
            this.UCE_LDOY.Visible = checkState;

            this.UCE_MONDAY.Visible = checkState;
            this.UCE_TUESDAY.Visible = checkState;
            this.UCE_WEDNESDAY.Visible = checkState;
            this.UCE_THURSDAY.Visible = checkState;
            this.UCE_FRIDAY.Visible = checkState;
            this.UCE_SATURDAY.Visible = checkState;
            this.UCE_SUNDAY.Visible = checkState;

            // The panel is 208 high when expanded and 50 when collapsed. The positions of the
            // boxes inside come from the resources, so these two numbers depend on that layout.
            if (checkState)
            {
                Height = 208;
            }
            else
            {
                Height = 50;
            }
            // InputSizeChanged starts out with an empty handler, so it can be raised here without
            // a null check.
            this.InputSizeChanged(this, EventArgs.Empty);
        }

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged
        ///     resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on the Dispose() path, not from a
            // finalizer. base.Dispose then releases the control itself and its child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Builds the controls of the panel.</summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance groupAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance contentAreaAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance headerAppearance = new Infragistics.Win.Appearance();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HistoryDedicatedDaysPanel));
            this.G_AGGREGATION = new UltraGroupBox();
            this.UCE_ADDITIONAL_DAY_FILTERS = new UltraCheckEditor();
            this.UCE_LDOY = new UltraCheckEditor();
            this.UCE_FDOY = new UltraCheckEditor();
            this.UCE_LDOQ = new UltraCheckEditor();
            this.UCE_FDOQ = new UltraCheckEditor();
            this.UCE_LDOM = new UltraCheckEditor();
            this.UCE_FDOM = new UltraCheckEditor();
            this.UCE_LDOW = new UltraCheckEditor();
            this.UCE_FDOW = new UltraCheckEditor();
            this.UCE_SUNDAY = new UltraCheckEditor();
            this.UCE_SATURDAY = new UltraCheckEditor();
            this.UCE_FRIDAY = new UltraCheckEditor();
            this.UCE_THURSDAY = new UltraCheckEditor();
            this.UCE_WEDNESDAY = new UltraCheckEditor();
            this.UCE_TUESDAY = new UltraCheckEditor();
            this.UCE_MONDAY = new UltraCheckEditor();
            ((ISupportInitialize)(this.G_AGGREGATION)).BeginInit();
            this.G_AGGREGATION.SuspendLayout();
            ((ISupportInitialize)(this.UCE_ADDITIONAL_DAY_FILTERS)).BeginInit();
            ((ISupportInitialize)(this.UCE_LDOY)).BeginInit();
            ((ISupportInitialize)(this.UCE_FDOY)).BeginInit();
            ((ISupportInitialize)(this.UCE_LDOQ)).BeginInit();
            ((ISupportInitialize)(this.UCE_FDOQ)).BeginInit();
            ((ISupportInitialize)(this.UCE_LDOM)).BeginInit();
            ((ISupportInitialize)(this.UCE_FDOM)).BeginInit();
            ((ISupportInitialize)(this.UCE_LDOW)).BeginInit();
            ((ISupportInitialize)(this.UCE_FDOW)).BeginInit();
            ((ISupportInitialize)(this.UCE_SUNDAY)).BeginInit();
            ((ISupportInitialize)(this.UCE_SATURDAY)).BeginInit();
            ((ISupportInitialize)(this.UCE_FRIDAY)).BeginInit();
            ((ISupportInitialize)(this.UCE_THURSDAY)).BeginInit();
            ((ISupportInitialize)(this.UCE_WEDNESDAY)).BeginInit();
            ((ISupportInitialize)(this.UCE_TUESDAY)).BeginInit();
            ((ISupportInitialize)(this.UCE_MONDAY)).BeginInit();
            this.SuspendLayout();

            // G_AGGREGATION
            groupAppearance.BorderColor = Color.Black;
            this.G_AGGREGATION.Appearance = groupAppearance;
            this.G_AGGREGATION.CaptionAlignment = GroupBoxCaptionAlignment.Far;
            contentAreaAppearance.BorderColor = Color.Black;
            this.G_AGGREGATION.ContentAreaAppearance = contentAreaAppearance;
            this.G_AGGREGATION.Controls.Add(this.UCE_ADDITIONAL_DAY_FILTERS);
            this.G_AGGREGATION.Controls.Add(this.UCE_LDOY);
            this.G_AGGREGATION.Controls.Add(this.UCE_FDOY);
            this.G_AGGREGATION.Controls.Add(this.UCE_LDOQ);
            this.G_AGGREGATION.Controls.Add(this.UCE_FDOQ);
            this.G_AGGREGATION.Controls.Add(this.UCE_LDOM);
            this.G_AGGREGATION.Controls.Add(this.UCE_FDOM);
            this.G_AGGREGATION.Controls.Add(this.UCE_LDOW);
            this.G_AGGREGATION.Controls.Add(this.UCE_FDOW);
            this.G_AGGREGATION.Controls.Add(this.UCE_SUNDAY);
            this.G_AGGREGATION.Controls.Add(this.UCE_SATURDAY);
            this.G_AGGREGATION.Controls.Add(this.UCE_FRIDAY);
            this.G_AGGREGATION.Controls.Add(this.UCE_THURSDAY);
            this.G_AGGREGATION.Controls.Add(this.UCE_WEDNESDAY);
            this.G_AGGREGATION.Controls.Add(this.UCE_TUESDAY);
            this.G_AGGREGATION.Controls.Add(this.UCE_MONDAY);
            resources.ApplyResources(this.G_AGGREGATION, "G_AGGREGATION");
            headerAppearance.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.G_AGGREGATION.HeaderAppearance = headerAppearance;
            this.G_AGGREGATION.Name = "G_AGGREGATION";

            // UCE_ADDITIONAL_DAY_FILTERS
            this.UCE_ADDITIONAL_DAY_FILTERS.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_ADDITIONAL_DAY_FILTERS, "UCE_ADDITIONAL_DAY_FILTERS");
            this.UCE_ADDITIONAL_DAY_FILTERS.Name = "UCE_ADDITIONAL_DAY_FILTERS";
            this.UCE_ADDITIONAL_DAY_FILTERS.Tag = "FDOW";
            this.UCE_ADDITIONAL_DAY_FILTERS.CheckedChanged += new EventHandler(this.UCE_ADDITIONAL_DAY_FILTERS_CheckedChanged);

            // UCE_LDOY
            this.UCE_LDOY.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_LDOY, "UCE_LDOY");
            this.UCE_LDOY.Name = "UCE_LDOY";
            this.UCE_LDOY.Tag = "LDOY";

            // UCE_FDOY
            this.UCE_FDOY.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_FDOY, "UCE_FDOY");
            this.UCE_FDOY.Name = "UCE_FDOY";
            this.UCE_FDOY.Tag = "FDOY";

            // UCE_LDOQ
            this.UCE_LDOQ.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_LDOQ, "UCE_LDOQ");
            this.UCE_LDOQ.Name = "UCE_LDOQ";
            this.UCE_LDOQ.Tag = "LDOQ";

            // UCE_FDOQ
            this.UCE_FDOQ.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_FDOQ, "UCE_FDOQ");
            this.UCE_FDOQ.Name = "UCE_FDOQ";
            this.UCE_FDOQ.Tag = "FDOQ";

            // UCE_LDOM
            this.UCE_LDOM.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_LDOM, "UCE_LDOM");
            this.UCE_LDOM.Name = "UCE_LDOM";
            this.UCE_LDOM.Tag = "LDOM";

            // UCE_FDOM
            this.UCE_FDOM.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_FDOM, "UCE_FDOM");
            this.UCE_FDOM.Name = "UCE_FDOM";
            this.UCE_FDOM.Tag = "FDOM";

            // UCE_LDOW
            this.UCE_LDOW.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_LDOW, "UCE_LDOW");
            this.UCE_LDOW.Name = "UCE_LDOW";
            this.UCE_LDOW.Tag = "LDOW";

            // UCE_FDOW
            this.UCE_FDOW.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_FDOW, "UCE_FDOW");
            this.UCE_FDOW.Name = "UCE_FDOW";
            this.UCE_FDOW.Tag = "FDOW";

            // UCE_SUNDAY
            this.UCE_SUNDAY.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_SUNDAY, "UCE_SUNDAY");
            this.UCE_SUNDAY.Name = "UCE_SUNDAY";
            this.UCE_SUNDAY.Tag = "SUNDAY";

            // UCE_SATURDAY
            this.UCE_SATURDAY.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_SATURDAY, "UCE_SATURDAY");
            this.UCE_SATURDAY.Name = "UCE_SATURDAY";
            this.UCE_SATURDAY.Tag = "SATURDAY";

            // UCE_FRIDAY
            this.UCE_FRIDAY.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_FRIDAY, "UCE_FRIDAY");
            this.UCE_FRIDAY.Name = "UCE_FRIDAY";
            this.UCE_FRIDAY.Tag = "FRIDAY";

            // UCE_THURSDAY
            this.UCE_THURSDAY.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_THURSDAY, "UCE_THURSDAY");
            this.UCE_THURSDAY.Name = "UCE_THURSDAY";
            this.UCE_THURSDAY.Tag = "THURSDAY";

            // UCE_WEDNESDAY
            this.UCE_WEDNESDAY.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_WEDNESDAY, "UCE_WEDNESDAY");
            this.UCE_WEDNESDAY.Name = "UCE_WEDNESDAY";
            this.UCE_WEDNESDAY.Tag = "WEDNESDAY";

            // UCE_TUESDAY
            this.UCE_TUESDAY.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_TUESDAY, "UCE_TUESDAY");
            this.UCE_TUESDAY.Name = "UCE_TUESDAY";
            this.UCE_TUESDAY.Tag = "TUESDAY";

            // UCE_MONDAY
            this.UCE_MONDAY.GlyphInfo = UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_MONDAY, "UCE_MONDAY");
            this.UCE_MONDAY.Name = "UCE_MONDAY";
            this.UCE_MONDAY.Tag = "MONDAY";

            // HistoryDedicatedDaysPanel
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.G_AGGREGATION);
            this.Name = "HistoryDedicatedDaysPanel";
            ((ISupportInitialize)(this.G_AGGREGATION)).EndInit();
            this.G_AGGREGATION.ResumeLayout(false);
            ((ISupportInitialize)(this.UCE_ADDITIONAL_DAY_FILTERS)).EndInit();
            ((ISupportInitialize)(this.UCE_LDOY)).EndInit();
            ((ISupportInitialize)(this.UCE_FDOY)).EndInit();
            ((ISupportInitialize)(this.UCE_LDOQ)).EndInit();
            ((ISupportInitialize)(this.UCE_FDOQ)).EndInit();
            ((ISupportInitialize)(this.UCE_LDOM)).EndInit();
            ((ISupportInitialize)(this.UCE_FDOM)).EndInit();
            ((ISupportInitialize)(this.UCE_LDOW)).EndInit();
            ((ISupportInitialize)(this.UCE_FDOW)).EndInit();
            ((ISupportInitialize)(this.UCE_SUNDAY)).EndInit();
            ((ISupportInitialize)(this.UCE_SATURDAY)).EndInit();
            ((ISupportInitialize)(this.UCE_FRIDAY)).EndInit();
            ((ISupportInitialize)(this.UCE_THURSDAY)).EndInit();
            ((ISupportInitialize)(this.UCE_WEDNESDAY)).EndInit();
            ((ISupportInitialize)(this.UCE_TUESDAY)).EndInit();
            ((ISupportInitialize)(this.UCE_MONDAY)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
