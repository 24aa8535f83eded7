/*
 * Lays out one search tab: a parameters panel docked left, a header panel on top, a splitter, then
 * a result label and an expandable result group box that fill the rest. Read-only properties hand
 * out the designer-created child controls so callers can fill them in place. Setting
 * SearchConfigAppearance pushes one appearance onto the control and each child.
 */
using System.Windows.Forms;
using Infragistics.Win.Misc;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search
{
    public partial class RtsMainSearchControlTabContent : UserControl
    {
        #region construction
        public RtsMainSearchControlTabContent()
        {
            this.InitializeComponent();
        }
        #endregion
        #region public properties
        /// <summary>
        /// Returns the designer-created instance itself, so changes made through it show up
        /// directly in the tab.
        /// </summary>
        public UltraAutoSizingLabel ResultLabel
        {
            get { return this.ulbResult; }
        }

        public UltraExpandableGroupBoxPanel ResultPanel
        {
            get { return this.gbpResult; }
        }

        public MarketManager.Ui.Look.Controls.ThemeGroupBox ResultGroupBox
        {
            get { return this.egbResult; }
        }

        public Panel ParametersPanel
        {
            get { return this.pnlParameters; }
        }

        public UltraLabel HeaderLabel
        {
            get { return this.ulbHeader; }
        }

        public Panel HeaderPanel
        {
            get { return this.pnlHeader; }
        }

        public UltraSplitter Splitter
        {
            get { return this.splitter; }
        }

        /// <summary>
        /// Reads null until a value is assigned, because InitializeComponent never sets this field.
        /// </summary>
        public SearchConfigAppearance SearchConfigAppearance
        {
            get
            {
                return this.searchConfigAppearance;
            }
            set
            {
                // The field is stored first, so the getter returns the new value even while the
                // calls below run.
                this.searchConfigAppearance = value;
                AppearanceUtil.ApplyAppearance(this, this.searchConfigAppearance, false);
                AppearanceUtil.ApplyAppearance(this.gbpResult, this.searchConfigAppearance, false);
                AppearanceUtil.ApplyAppearance(this.egbResult, this.searchConfigAppearance, false);
                // The parameters panel is the only call here that passes true as the last
                // argument.
                AppearanceUtil.ApplyAppearance(this.pnlParameters, this.searchConfigAppearance, true);
                AppearanceUtil.ApplyAppearance(this.pnlHeader, this.searchConfigAppearance, false);
                AppearanceUtil.ApplyAppearance(this.ulbHeader, this.searchConfigAppearance, false);
                AppearanceUtil.ApplyAppearance(this.splitter, this.searchConfigAppearance, false);
                AppearanceUtil.ApplyAppearance(this.ulbResult, this.searchConfigAppearance, false);
            }
        }
        #endregion
    }
}
