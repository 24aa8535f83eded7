/*
 * Builds a two-tab time-and-sales settings panel: the first tab hosts a DynamicDialogControl for
 * options and the second a PeriodDialog for the time span. The constructor creates both children
 * after the designer layout and translation, and internal properties hand them to the owner for
 * reading back. AddConfigurationsProperties feeds elements into the options tab. The panel offers
 * OK and Cancel and does nothing on button or check callbacks.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.DynamicDialogs;
using MarketManager.Data;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.Matrix.CrossRateMatrix.Look;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public partial class ConfigurationDialog : UserControl, IConfigDialogControl
    {
        public ConfigurationDialog()
        {
            InitializeComponent();

            // Runs before the period and options controls are added, so it sees only the
            // designer-built controls such as the tab captions.
            Translator.TranslateComponent(this);
            periodDialog1 = new PeriodDialog();
            periodDialog1.Dock = DockStyle.Fill;
            // Page 2 is the time span tab; page 1, filled below, is the general tab.
            ultraTabPageControl2.Controls.Add(periodDialog1);

            dynamicDialogControl1 = new DynamicDialogControl();
            dynamicDialogControl1.Dock = DockStyle.Fill;
            ultraTabPageControl1.Controls.Add(dynamicDialogControl1);
        }

        public int SelectedTabIndex
        {
            set
            {
                // Index 0 selects the general tab and 1 the time span tab; the value is not
                // range-checked here.
                themeTabControl1.SelectedTab = themeTabControl1.Tabs[value];
            }
        }

        internal DynamicDialogControl DynamicDialogControl
        {
            get
            {
                return dynamicDialogControl1;
            }
        }

        internal PeriodDialog PeriodDialog
        {
            get
            {
                return periodDialog1;
            }
        }

        public void AddConfigurationsProperties(params DynamicElement[] elements)
        {
            // Every call adds its elements under the "UNIVERSAL.Optionen" caption key.
            dynamicDialogControl1.AddElements(elements, "UNIVERSAL.Optionen", true, true);
        }

        /// <summary>
        /// Empty: a button click changes nothing in this control.
        /// </summary>
        public void ButtonClicked(string buttonId)
        {
        }

        public System.Collections.Generic.ICollection<MarketManager.Ui.Look.Controls.CustomButtonDefinition> ButtonCollection
        {
            // Always the fixed OK/Cancel set.
            get { return CustomButtonDefinition.Sets.OkCancel; }
        }

        public void CheckChanged(bool isChecked)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The two children are disposed and nulled whether or not disposing is true, and
            // nulling makes a second Dispose skip them; components are released only when
            // disposing.
            if (periodDialog1 != null)
            {
                periodDialog1.Dispose();
                periodDialog1 = null;
            }
            if (dynamicDialogControl1 != null)
            {
                dynamicDialogControl1.Dispose();
                dynamicDialogControl1 = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
