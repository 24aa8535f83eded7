namespace MarketManager.Ui.Search
{
    partial class RtsMainSearchControlTabContent
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.pnlParameters = new System.Windows.Forms.Panel();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.ulbHeader = new Infragistics.Win.Misc.UltraLabel();
            this.splitter = new Infragistics.Win.Misc.UltraSplitter();
            this.ulbResult = new UltraAutoSizingLabel(this.components);
            this.egbResult = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.gbpResult = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.egbResult)).BeginInit();
            this.egbResult.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlParameters
            // 
            this.pnlParameters.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlParameters.Location = new System.Drawing.Point(0, 32);
            this.pnlParameters.Name = "pnlParameters";
            this.pnlParameters.Size = new System.Drawing.Size(250, 389);
            this.pnlParameters.TabIndex = 6;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.ulbHeader);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(690, 32);
            this.pnlHeader.TabIndex = 5;
            // 
            // ulbHeader
            // 
            appearance16.TextHAlignAsString = "Right";
            this.ulbHeader.Appearance = appearance16;
            this.ulbHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ulbHeader.Location = new System.Drawing.Point(23, 11);
            this.ulbHeader.Name = "ulbHeader";
            this.ulbHeader.Size = new System.Drawing.Size(150, 21);
            this.ulbHeader.TabIndex = 0;
            this.ulbHeader.Text = "ISIN / WKN / Name:";
            this.ulbHeader.Visible = false;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(250, 32);
            this.splitter.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.splitter.CollapseUIType = Infragistics.Win.Misc.CollapseUIType.None;
            this.splitter.UseAppStyling = false;
            this.splitter.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.splitter.MinSize = 250;
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 389);
            this.splitter.TabIndex = 9;
            this.splitter.TabStop = false;
            // 
            // ulbResult
            // 
            appearance3.BackColor = System.Drawing.Color.White;
            appearance3.ForeColor = System.Drawing.Color.Black;
            appearance3.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ulbResult.Appearance = appearance3;
            this.ulbResult.AutoSizingMode = true;
            this.ulbResult.BackColorInternal = System.Drawing.Color.White;
            this.ulbResult.Base64ImageData = null;
            this.ulbResult.Dock = System.Windows.Forms.DockStyle.Top;
            this.ulbResult.Location = new System.Drawing.Point(253, 32);
            this.ulbResult.Name = "ulbResult";
            this.ulbResult.Padding = new System.Drawing.Size(2, 2);
            this.ulbResult.ShowBorder = false;
            this.ulbResult.Size = new System.Drawing.Size(437, 18);
            this.ulbResult.TabIndex = 10;
            this.ulbResult.Text = "ultraLabelResultInfos";
            this.ulbResult.UseMnemonic = false;
            // 
            // egbResult
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            this.egbResult.Appearance = appearance1;
            this.egbResult.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.ExpandCollapse;
            this.egbResult.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.HeaderLine;
            this.egbResult.Controls.Add(this.gbpResult);
            this.egbResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.egbResult.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.egbResult.Location = new System.Drawing.Point(253, 50);
            this.egbResult.Name = "egbResult";
            this.egbResult.Size = new System.Drawing.Size(437, 371);
            this.egbResult.TabIndex = 11;
            this.egbResult.Text = "Suchergebnisse";
            this.egbResult.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
            // 
            // gbpResult
            // 
            this.gbpResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbpResult.Location = new System.Drawing.Point(1, 18);
            this.gbpResult.Name = "gbpResult";
            this.gbpResult.Size = new System.Drawing.Size(435, 352);
            this.gbpResult.TabIndex = 0;
            // 
            // RtsMainSearchControlTabContent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.egbResult);
            this.Controls.Add(this.ulbResult);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.pnlParameters);
            this.Controls.Add(this.pnlHeader);
            this.Name = "RtsMainSearchControlTabContent";
            this.Size = new System.Drawing.Size(690, 421);
            this.pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.egbResult)).EndInit();
            this.egbResult.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private MarketManager.Ui.Search.Look.Appearance.SearchConfigAppearance searchConfigAppearance;
        private System.Windows.Forms.Panel pnlParameters;
        private System.Windows.Forms.Panel pnlHeader;
        private Infragistics.Win.Misc.UltraLabel ulbHeader;
        private Infragistics.Win.Misc.UltraSplitter splitter;
        private UltraAutoSizingLabel ulbResult;
        private Ui.Look.Controls.ThemeGroupBox egbResult;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel gbpResult;
    }
}
