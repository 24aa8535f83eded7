namespace MarketManager.Data.Contribution.Controls
{
    partial class ContributionStatePanel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.PictureBox IAvailable;
        private System.Windows.Forms.Label L_AVAILABLE;
        private System.Windows.Forms.PictureBox IUnavailable;
        private System.Windows.Forms.PictureBox IStopped;
        private System.Windows.Forms.PictureBox IInitialising;
        private System.Windows.Forms.Label L_UNAVAILABLE;
        private System.Windows.Forms.Label L_INITIALISING;
        private System.Windows.Forms.Label L_ERROR_STOP;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label L_SINGLE_VALUE_ERROR;
        private System.Windows.Forms.PictureBox ISingleValueError;
        private System.Windows.Forms.Label L_FIELD_PROCESSING_FOR_INSTRUMENT;
        private System.Windows.Forms.PictureBox IInstrumentError;
        private System.Windows.Forms.Label L_INSTRUMENT_REQUEST_ERROR;
        private System.Windows.Forms.PictureBox IQuoteRequestError;
        private System.Windows.Forms.Label L_INSTRUMENT_CONTRIBUTION_ERROR;
        private System.Windows.Forms.PictureBox IContributeError;
        private System.Windows.Forms.Label L_INITIAL_STOP;
        private System.Windows.Forms.PictureBox IInitialStop;
        private System.Windows.Forms.Label L_USER_STOP;
        private System.Windows.Forms.PictureBox IUserStop;
        private Infragistics.Win.Misc.UltraGroupBox G_AGGREGATION;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private ContributionMessagePanel ContributionMessagePanel1;
        private Infragistics.Win.Misc.UltraButton B_STOP;
        private Infragistics.Win.Misc.UltraButton B_START;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContributionStatePanel));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.L_ERROR_STOP = new System.Windows.Forms.Label();
            this.L_INITIALISING = new System.Windows.Forms.Label();
            this.L_UNAVAILABLE = new System.Windows.Forms.Label();
            this.IStopped = new System.Windows.Forms.PictureBox();
            this.IInitialising = new System.Windows.Forms.PictureBox();
            this.L_AVAILABLE = new System.Windows.Forms.Label();
            this.IUnavailable = new System.Windows.Forms.PictureBox();
            this.IAvailable = new System.Windows.Forms.PictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.L_SINGLE_VALUE_ERROR = new System.Windows.Forms.Label();
            this.ISingleValueError = new System.Windows.Forms.PictureBox();
            this.L_FIELD_PROCESSING_FOR_INSTRUMENT = new System.Windows.Forms.Label();
            this.IInstrumentError = new System.Windows.Forms.PictureBox();
            this.L_INSTRUMENT_REQUEST_ERROR = new System.Windows.Forms.Label();
            this.IQuoteRequestError = new System.Windows.Forms.PictureBox();
            this.L_INSTRUMENT_CONTRIBUTION_ERROR = new System.Windows.Forms.Label();
            this.IContributeError = new System.Windows.Forms.PictureBox();
            this.L_INITIAL_STOP = new System.Windows.Forms.Label();
            this.IInitialStop = new System.Windows.Forms.PictureBox();
            this.L_USER_STOP = new System.Windows.Forms.Label();
            this.IUserStop = new System.Windows.Forms.PictureBox();
            this.G_AGGREGATION = new Infragistics.Win.Misc.UltraGroupBox();
            this.B_STOP = new Infragistics.Win.Misc.UltraButton();
            this.B_START = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ContributionMessagePanel1 = new ContributionMessagePanel();
            ((System.ComponentModel.ISupportInitialize)(this.IStopped)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IInitialising)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IUnavailable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IAvailable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ISingleValueError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IInstrumentError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IQuoteRequestError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IContributeError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IInitialStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IUserStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.G_AGGREGATION)).BeginInit();
            this.G_AGGREGATION.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // L_ERROR_STOP
            // 
            resources.ApplyResources(this.L_ERROR_STOP, "L_ERROR_STOP");
            this.L_ERROR_STOP.Name = "L_ERROR_STOP";
            // 
            // L_INITIALISING
            // 
            resources.ApplyResources(this.L_INITIALISING, "L_INITIALISING");
            this.L_INITIALISING.Name = "L_INITIALISING";
            // 
            // L_UNAVAILABLE
            // 
            resources.ApplyResources(this.L_UNAVAILABLE, "L_UNAVAILABLE");
            this.L_UNAVAILABLE.Name = "L_UNAVAILABLE";
            // 
            // IStopped
            // 
            resources.ApplyResources(this.IStopped, "IStopped");
            this.IStopped.Name = "IStopped";
            this.IStopped.TabStop = false;
            // 
            // IInitialising
            // 
            resources.ApplyResources(this.IInitialising, "IInitialising");
            this.IInitialising.Name = "IInitialising";
            this.IInitialising.TabStop = false;
            // 
            // L_AVAILABLE
            // 
            resources.ApplyResources(this.L_AVAILABLE, "L_AVAILABLE");
            this.L_AVAILABLE.Name = "L_AVAILABLE";
            // 
            // IUnavailable
            // 
            resources.ApplyResources(this.IUnavailable, "IUnavailable");
            this.IUnavailable.Name = "IUnavailable";
            this.IUnavailable.TabStop = false;
            // 
            // IAvailable
            // 
            resources.ApplyResources(this.IAvailable, "IAvailable");
            this.IAvailable.Name = "IAvailable";
            this.IAvailable.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "green");
            this.imageList1.Images.SetKeyName(1, "gray");
            this.imageList1.Images.SetKeyName(2, "red");
            this.imageList1.Images.SetKeyName(3, "blue");
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // L_SINGLE_VALUE_ERROR
            // 
            resources.ApplyResources(this.L_SINGLE_VALUE_ERROR, "L_SINGLE_VALUE_ERROR");
            this.L_SINGLE_VALUE_ERROR.Name = "L_SINGLE_VALUE_ERROR";
            // 
            // ISingleValueError
            // 
            resources.ApplyResources(this.ISingleValueError, "ISingleValueError");
            this.ISingleValueError.Name = "ISingleValueError";
            this.ISingleValueError.TabStop = false;
            // 
            // L_FIELD_PROCESSING_FOR_INSTRUMENT
            // 
            resources.ApplyResources(this.L_FIELD_PROCESSING_FOR_INSTRUMENT, "L_FIELD_PROCESSING_FOR_INSTRUMENT");
            this.L_FIELD_PROCESSING_FOR_INSTRUMENT.Name = "L_FIELD_PROCESSING_FOR_INSTRUMENT";
            // 
            // IInstrumentError
            // 
            resources.ApplyResources(this.IInstrumentError, "IInstrumentError");
            this.IInstrumentError.Name = "IInstrumentError";
            this.IInstrumentError.TabStop = false;
            // 
            // L_INSTRUMENT_REQUEST_ERROR
            // 
            resources.ApplyResources(this.L_INSTRUMENT_REQUEST_ERROR, "L_INSTRUMENT_REQUEST_ERROR");
            this.L_INSTRUMENT_REQUEST_ERROR.Name = "L_INSTRUMENT_REQUEST_ERROR";
            // 
            // IQuoteRequestError
            // 
            resources.ApplyResources(this.IQuoteRequestError, "IQuoteRequestError");
            this.IQuoteRequestError.Name = "IQuoteRequestError";
            this.IQuoteRequestError.TabStop = false;
            // 
            // L_INSTRUMENT_CONTRIBUTION_ERROR
            // 
            resources.ApplyResources(this.L_INSTRUMENT_CONTRIBUTION_ERROR, "L_INSTRUMENT_CONTRIBUTION_ERROR");
            this.L_INSTRUMENT_CONTRIBUTION_ERROR.Name = "L_INSTRUMENT_CONTRIBUTION_ERROR";
            // 
            // IContributeError
            // 
            resources.ApplyResources(this.IContributeError, "IContributeError");
            this.IContributeError.Name = "IContributeError";
            this.IContributeError.TabStop = false;
            // 
            // L_INITIAL_STOP
            // 
            resources.ApplyResources(this.L_INITIAL_STOP, "L_INITIAL_STOP");
            this.L_INITIAL_STOP.Name = "L_INITIAL_STOP";
            // 
            // IInitialStop
            // 
            resources.ApplyResources(this.IInitialStop, "IInitialStop");
            this.IInitialStop.Name = "IInitialStop";
            this.IInitialStop.TabStop = false;
            // 
            // L_USER_STOP
            // 
            resources.ApplyResources(this.L_USER_STOP, "L_USER_STOP");
            this.L_USER_STOP.Name = "L_USER_STOP";
            // 
            // IUserStop
            // 
            resources.ApplyResources(this.IUserStop, "IUserStop");
            this.IUserStop.Name = "IUserStop";
            this.IUserStop.TabStop = false;
            // 
            // G_AGGREGATION
            // 
            resources.ApplyResources(this.G_AGGREGATION, "G_AGGREGATION");
            this.G_AGGREGATION.Controls.Add(this.B_STOP);
            this.G_AGGREGATION.Controls.Add(this.B_START);
            this.G_AGGREGATION.Controls.Add(this.L_USER_STOP);
            this.G_AGGREGATION.Controls.Add(this.L_AVAILABLE);
            this.G_AGGREGATION.Controls.Add(this.IAvailable);
            this.G_AGGREGATION.Controls.Add(this.L_SINGLE_VALUE_ERROR);
            this.G_AGGREGATION.Controls.Add(this.IUserStop);
            this.G_AGGREGATION.Controls.Add(this.ISingleValueError);
            this.G_AGGREGATION.Controls.Add(this.IUnavailable);
            this.G_AGGREGATION.Controls.Add(this.IInstrumentError);
            this.G_AGGREGATION.Controls.Add(this.L_INITIAL_STOP);
            this.G_AGGREGATION.Controls.Add(this.label5);
            this.G_AGGREGATION.Controls.Add(this.L_FIELD_PROCESSING_FOR_INSTRUMENT);
            this.G_AGGREGATION.Controls.Add(this.IInitialStop);
            this.G_AGGREGATION.Controls.Add(this.L_ERROR_STOP);
            this.G_AGGREGATION.Controls.Add(this.IInitialising);
            this.G_AGGREGATION.Controls.Add(this.IQuoteRequestError);
            this.G_AGGREGATION.Controls.Add(this.L_INSTRUMENT_CONTRIBUTION_ERROR);
            this.G_AGGREGATION.Controls.Add(this.L_INITIALISING);
            this.G_AGGREGATION.Controls.Add(this.IStopped);
            this.G_AGGREGATION.Controls.Add(this.L_INSTRUMENT_REQUEST_ERROR);
            this.G_AGGREGATION.Controls.Add(this.IContributeError);
            this.G_AGGREGATION.Controls.Add(this.L_UNAVAILABLE);
            this.G_AGGREGATION.MinimumSize = new System.Drawing.Size(442, 272);
            this.G_AGGREGATION.Name = "G_AGGREGATION";
            this.G_AGGREGATION.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
            // 
            // B_STOP
            // 
            appearance1.BackColor = System.Drawing.Color.FromArgb(255, 192, 192);
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(192, 0, 0);
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.B_STOP.Appearance = appearance1;
            this.B_STOP.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2010Button;
            resources.ApplyResources(this.B_STOP, "B_STOP");
            this.B_STOP.Name = "B_STOP";
            this.B_STOP.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.B_STOP.Click += new System.EventHandler(this.B_STOP_Click_1);
            // 
            // B_START
            // 
            appearance2.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(0, 192, 0);
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.B_START.Appearance = appearance2;
            this.B_START.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2010Button;
            resources.ApplyResources(this.B_START, "B_START");
            this.B_START.Name = "B_START";
            this.B_START.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.B_START.Click += new System.EventHandler(this.B_START_Click_1);
            // 
            // ultraGroupBox2
            // 
            resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
            this.ultraGroupBox2.Controls.Add(this.ContributionMessagePanel1);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
            // 
            // ContributionMessagePanel1
            // 
            this.ContributionMessagePanel1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.ContributionMessagePanel1, "ContributionMessagePanel1");
            this.ContributionMessagePanel1.Name = "ContributionMessagePanel1";
            // 
            // ContributionStatePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ultraGroupBox2);
            this.Controls.Add(this.G_AGGREGATION);
            this.Name = "ContributionStatePanel";
            ((System.ComponentModel.ISupportInitialize)(this.IStopped)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IInitialising)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IUnavailable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IAvailable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ISingleValueError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IInstrumentError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IQuoteRequestError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IContributeError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IInitialStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IUserStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.G_AGGREGATION)).EndInit();
            this.G_AGGREGATION.ResumeLayout(false);
            this.G_AGGREGATION.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
