/*
 * Combines a quick-search control and an all-fields viewer in one split view for the add-in's tree
 * dialogs. The search sits in the top panel. The viewer sits inside a collapsible group box in the
 * bottom panel, below an instrument text box. Pressing Enter in that box passes the upper-cased
 * instrument text to the viewer. Collapsing the group box pushes the splitter near the bottom, and
 * expanding it restores the last splitter position the user set.
 */
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui;
using MarketManager.Ui.AllFields;
using MarketManager.Ui.Search;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    [ComVisible(false)]
    public class SearchAllFieldsControl : UserControl, IDaxlTreeControl
    {
        private readonly QuickSearchControl quickSearch;
        private readonly AllFieldsWindow allFields;
        private IContainer components;
        private SplitContainer MainSplitContainer;
        private Panel P_INSTRUMENT;
        private UltraLabel L_INSTRUMENT;
        private UltraTextEditor TE_INSTRUMENT;
        private Panel P_ALLFIELDS;
        private UltraLabel L_DESCRIPTION;
        private UltraExpandableGroupBox expGbAllFields;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        /// <summary>
        /// Remembered splitter distance, restored when the group box is expanded; starts at 350
        /// until the user moves the splitter.
        /// </summary>
        private int lastSplitterPosition = 350;

        public event EventHandler DaxlInputChanged = delegate { };

        public event EventHandler InputSizeChanged = delegate { };

        public SearchAllFieldsControl()
        {
            // Must run first: MainSplitContainer and P_ALLFIELDS are created there before the
            // child controls are added to them.
            InitializeComponent();

            quickSearch = new QuickSearchControl();
            quickSearch.Dock = DockStyle.Fill;
            quickSearch.Location = new System.Drawing.Point(0, 0);
            MainSplitContainer.Panel1.Controls.Add(quickSearch);

            allFields = new AllFieldsWindow();
            allFields.Dock = DockStyle.Fill;
            allFields.Location = new System.Drawing.Point(0, 0);
            this.P_ALLFIELDS.Controls.Add(allFields);
        }

        private void TE_INSTRUMENT_KeyDown(object sender, KeyEventArgs e)
        {
            // Empty text is ignored, so Enter on a blank box leaves the viewer's current
            // instrument unchanged.
            if (e.KeyCode == Keys.Return && !string.IsNullOrEmpty(TE_INSTRUMENT.Text))
            {
                allFields.Instrument = TE_INSTRUMENT.Text;
            }
        }

        public void ApplyChanges()
        {
        }

        /// <summary>
        /// Validate input
        /// </summary>
        /// <returns></returns>
        public List<string> ValidateInput()
        {
            // No checks are done, so an empty list means the input always counts as valid.
            return new List<string>();
        }

        /// <summary>
        /// Can apply the input
        /// </summary>
        public bool CanApply => false;

        /// <summary>
        /// Can assume the input
        /// </summary>
        public bool CanAssume => false;

        /// <summary>
        /// Visibility height
        /// </summary>
        public int VisibilityHeight => 680;

        /// <summary>
        /// Visibility width
        /// </summary>
        public int VisibilityWidth => 900;

        private void ultraExpandableGroupBox1_ExpandedStateChanged(object sender, EventArgs e)
        {
            // The handler is detached while the distance is set in code, so the collapsed position
            // is not saved as lastSplitterPosition. For example, a height of 680 collapses to 660
            // and expanding still restores the earlier value.
            this.MainSplitContainer.SplitterMoved -= new SplitterEventHandler(MainSplitContainer_SplitterMoved);
            if (this.expGbAllFields.Expanded)
            {
                this.MainSplitContainer.SplitterDistance = lastSplitterPosition;
            }
            else
            {
                this.MainSplitContainer.SplitterDistance = this.MainSplitContainer.Height - 20;
            }
            this.MainSplitContainer.SplitterMoved += new SplitterEventHandler(MainSplitContainer_SplitterMoved);
        }

        private void MainSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Only splitter moves made by the user reach this point while the group box is
            // expanded or collapsed, because the expand handler detaches it during its own change.
            this.lastSplitterPosition = this.MainSplitContainer.SplitterDistance;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchAllFieldsControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.MainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.expGbAllFields = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.P_ALLFIELDS = new System.Windows.Forms.Panel();
            this.P_INSTRUMENT = new System.Windows.Forms.Panel();
            this.L_DESCRIPTION = new Infragistics.Win.Misc.UltraLabel();
            this.TE_INSTRUMENT = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.L_INSTRUMENT = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.MainSplitContainer)).BeginInit();
            this.MainSplitContainer.Panel2.SuspendLayout();
            this.MainSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expGbAllFields)).BeginInit();
            this.expGbAllFields.SuspendLayout();
            this.ultraExpandableGroupBoxPanel1.SuspendLayout();
            this.P_INSTRUMENT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TE_INSTRUMENT)).BeginInit();
            this.SuspendLayout();
            // 
            // MainSplitContainer
            // 
            this.MainSplitContainer.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.MainSplitContainer, "MainSplitContainer");
            this.MainSplitContainer.Name = "MainSplitContainer";
            // 
            // MainSplitContainer.Panel1
            // 
            this.MainSplitContainer.Panel1.BackColor = System.Drawing.Color.White;
            // 
            // MainSplitContainer.Panel2
            // 
            this.MainSplitContainer.Panel2.Controls.Add(this.expGbAllFields);
            this.MainSplitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.MainSplitContainer_SplitterMoved);
            // 
            // expGbAllFields
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BorderColor = System.Drawing.Color.Black;
            appearance1.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.expGbAllFields.Appearance = appearance1;
            this.expGbAllFields.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Header;
            appearance2.BackColor = System.Drawing.Color.White;
            this.expGbAllFields.ContentAreaAppearance = appearance2;
            this.expGbAllFields.Controls.Add(this.ultraExpandableGroupBoxPanel1);
            resources.ApplyResources(this.expGbAllFields, "expGbAllFields");
            this.expGbAllFields.ExpandedSize = new System.Drawing.Size(556, 305);
            this.expGbAllFields.ExpansionIndicator = Infragistics.Win.Misc.GroupBoxExpansionIndicator.CheckBox;
            this.expGbAllFields.Name = "expGbAllFields";
            this.expGbAllFields.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Standard;
            this.expGbAllFields.ExpandedStateChanged += new System.EventHandler(this.ultraExpandableGroupBox1_ExpandedStateChanged);
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.P_ALLFIELDS);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.P_INSTRUMENT);
            resources.ApplyResources(this.ultraExpandableGroupBoxPanel1, "ultraExpandableGroupBoxPanel1");
            this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            // 
            // P_ALLFIELDS
            // 
            this.P_ALLFIELDS.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.P_ALLFIELDS, "P_ALLFIELDS");
            this.P_ALLFIELDS.Name = "P_ALLFIELDS";
            // 
            // P_INSTRUMENT
            // 
            this.P_INSTRUMENT.BackColor = System.Drawing.Color.White;
            this.P_INSTRUMENT.Controls.Add(this.L_DESCRIPTION);
            this.P_INSTRUMENT.Controls.Add(this.TE_INSTRUMENT);
            this.P_INSTRUMENT.Controls.Add(this.L_INSTRUMENT);
            resources.ApplyResources(this.P_INSTRUMENT, "P_INSTRUMENT");
            this.P_INSTRUMENT.Name = "P_INSTRUMENT";
            // 
            // L_DESCRIPTION
            // 
            resources.ApplyResources(appearance3, "appearance3");
            this.L_DESCRIPTION.Appearance = appearance3;
            resources.ApplyResources(this.L_DESCRIPTION, "L_DESCRIPTION");
            this.L_DESCRIPTION.Name = "L_DESCRIPTION";
            // 
            // TE_INSTRUMENT
            // 
            this.TE_INSTRUMENT.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.TE_INSTRUMENT.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.TE_INSTRUMENT, "TE_INSTRUMENT");
            this.TE_INSTRUMENT.Name = "TE_INSTRUMENT";
            this.TE_INSTRUMENT.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.TE_INSTRUMENT.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TE_INSTRUMENT_KeyDown);
            // 
            // L_INSTRUMENT
            // 
            resources.ApplyResources(appearance4, "appearance4");
            this.L_INSTRUMENT.Appearance = appearance4;
            resources.ApplyResources(this.L_INSTRUMENT, "L_INSTRUMENT");
            this.L_INSTRUMENT.Name = "L_INSTRUMENT";
            // 
            // SearchAllFieldsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.MainSplitContainer);
            this.DoubleBuffered = true;
            this.Name = "SearchAllFieldsControl";
            this.MainSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainSplitContainer)).EndInit();
            this.MainSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expGbAllFields)).EndInit();
            this.expGbAllFields.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            this.P_INSTRUMENT.ResumeLayout(false);
            this.P_INSTRUMENT.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TE_INSTRUMENT)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
