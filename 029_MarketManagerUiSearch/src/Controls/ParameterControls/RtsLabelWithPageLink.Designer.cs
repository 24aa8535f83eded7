using Infragistics.Win.FormattedLinkLabel;
using MarketManager.Ui.Look;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    internal class RtsLabelWithPageLink : RtsParameterControlBase
    {
        private UltraFormattedLinkLabel ultraLabelText;

        private System.ComponentModel.IContainer components = null;

        public RtsLabelWithPageLink(SearchParameterLabelWithPageLink parentParameter, Data.Metadata.MetadataConsumer instrumentType, RtsBaseSearchSubControl owner, Look.Appearance.SearchConfigAppearance searchConfigAppearance)
            : base(parentParameter, owner, searchConfigAppearance)
        {
            InitializeComponent();
            AppearanceUtil.ApplyAppearance(this.ultraLabelText, configAppearance);
            this.ultraLabelText.Text = Translator.Translation(parentParameter.Name);
        }
        private void ultraLabelText_Click(object sender, EventArgs e)
        {
            GalsatoPageDataObject pageDataObject = new GalsatoPageDataObject();
            pageDataObject.PageToOpen = this.Parameter.Field;

            MainUi.Instance.ShowControl(ControlType.Damag, pageDataObject);
        }

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();

            // Control
            this.ultraLabelText = new UltraFormattedLinkLabel();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RtsLabelWithPageLink";
            this.Size = new System.Drawing.Size(100, 23);

            // ultraLabelText
            this.ultraLabelText.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraLabelText.Location = new System.Drawing.Point(2, 3);
            this.ultraLabelText.Name = "ultraLabelText";
            this.ultraLabelText.Text = "";
            this.ultraLabelText.Click += new System.EventHandler(this.ultraLabelText_Click);
            this.Controls.Add(ultraLabelText);
            this.ResumeLayout(false);
        }
    }
}
