#pragma warning disable 1591
namespace MarketManager.Ui.Controls
{
    #region Using Directives
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinProgressBar;
    using MarketManager.Core;
    #endregion

    public class SplashScreenBase : Form, ISplashScreen
    {
        protected Infragistics.Win.Misc.UltraLabel ulStatus;
        protected Infragistics.Win.Misc.UltraLabel ulVersion;
        protected System.Windows.Forms.PictureBox picSplash;
        protected Infragistics.Win.UltraWinProgressBar.UltraProgressBar ulProgressBar;
        #region Fields
        private System.ComponentModel.IContainer components = null;
        #endregion

        public SplashScreenBase()
        {
            InitializeComponent();
        }

        #region Properties

        public string Version
        {
            get
            {
                return this.ulVersion.Text;
            }
            set
            {
                if (this.IsDisposed)
                {
                    AppUtils.Logger.Info("SplashScreenBase: Aufruf von set_Version nach Dispose.");
                    try
                    {
                        AppUtils.Logger.Info(Environment.StackTrace);
                    }
                    catch
                    {
                        AppUtils.Logger.Info("SplashScreenBase: Fehler beim Zugriff auf StackTrace.");
                    }
                }
                else
                {
                    this.ulVersion.Text = value;
                    Refresh();
                    Application.DoEvents();
                }
            }
        }

        public string Status
        {
            get
            {
                return this.ulStatus.Text.ToString();
            }

            set
            {
                if (this.IsDisposed)
                {
                    AppUtils.Logger.Info("SplashScreenBase: Aufruf von set_Status nach Dispose.");
                    try
                    {
                        AppUtils.Logger.Info(Environment.StackTrace);
                    }
                    catch
                    {
                        AppUtils.Logger.Info("SplashScreenBase: Fehler beim Zugriff auf StackTrace.");
                    }
                }
                else
                {
                    this.ulStatus.Text = value;
                    this.ulProgressBar.PerformStep();
                    Refresh();
                    Application.DoEvents();
                }
            }
        }

        #endregion Properties

        protected override void SetVisibleCore(bool value)
        {
            AppUtils.Logger.Info("SplashScreenBase: SetVisibleCore mit " + value + ".");
            if (this.IsDisposed)
            {
                AppUtils.Logger.Info("SplashScreenBase: SetVisibleCore nach Dispose.");
                try
                {
                    AppUtils.Logger.Info(Environment.StackTrace);
                }
                catch
                {
                    AppUtils.Logger.Info("SplashScreenBase: Fehler beim Zugriff auf StackTrace.");
                }
            }
            base.SetVisibleCore(value);
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            this.ulStatus = new Infragistics.Win.Misc.UltraLabel();
            this.ulVersion = new Infragistics.Win.Misc.UltraLabel();
            this.picSplash = new System.Windows.Forms.PictureBox();
            this.ulProgressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.picSplash)).BeginInit();
            this.SuspendLayout();
            // 
            // ulStatus
            // 
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ulStatus.Appearance = appearance8;
            this.ulStatus.BorderStyleOuter = UIElementBorderStyle.None;
            this.ulStatus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ulStatus.Location = new System.Drawing.Point(16, 250);
            this.ulStatus.Name = "ulStatus";
            this.ulStatus.Size = new System.Drawing.Size(300, 20);
            this.ulStatus.TabIndex = 1;
            this.ulStatus.WrapText = false;
            // 
            // ulVersion
            // 
            appearance2.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ulVersion.Appearance = appearance2;
            this.ulVersion.BorderStyleOuter = UIElementBorderStyle.None;
            this.ulVersion.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ulVersion.Location = new System.Drawing.Point(16, 230);
            this.ulVersion.Name = "ulVersion";
            this.ulVersion.Size = new System.Drawing.Size(300, 20);
            this.ulVersion.TabIndex = 0;
            this.ulVersion.WrapText = false;
            // 
            // picSplash
            // 
            this.picSplash.BackColor = System.Drawing.Color.White;
            this.picSplash.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picSplash.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picSplash.ImageLocation = String.Empty;
            this.picSplash.Location = new System.Drawing.Point(0, 0);
            this.picSplash.Name = "picSplash";
            this.picSplash.Size = new System.Drawing.Size(408, 320);
            this.picSplash.TabIndex = 5;
            this.picSplash.TabStop = false;
            // 
            // ulProgressBar
            // 
            appearance18.BackGradientAlignment = GradientAlignment.Client;
            appearance18.BackGradientStyle = GradientStyle.None;
            appearance18.BackHatchStyle = BackHatchStyle.None;
            this.ulProgressBar.Appearance = appearance18;
            appearance20.BackGradientAlignment = GradientAlignment.Client;
            appearance20.BackGradientStyle = GradientStyle.None;
            appearance20.BackHatchStyle = BackHatchStyle.None;
            this.ulProgressBar.FillAppearance = appearance20;
            this.ulProgressBar.Location = new System.Drawing.Point(16, 304);
            this.ulProgressBar.Maximum = 80;
            this.ulProgressBar.Name = "ulProgressBar";
            this.ulProgressBar.Size = new System.Drawing.Size(380, 10);
            this.ulProgressBar.TabIndex = 6;
            this.ulProgressBar.Text = "[Formatted]";
            this.ulProgressBar.TextVisible = false;
            // 
            // SplashScreenBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(408, 320);
            this.Controls.Add(this.ulProgressBar);
            this.Controls.Add(this.ulStatus);
            this.Controls.Add(this.ulVersion);
            this.Controls.Add(this.picSplash);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SplashScreenBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashScreenBase";
            ((System.ComponentModel.ISupportInitialize)(this.picSplash)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        void MarketManager.Ui.Controls.ISplashScreen.Show()
        {
            base.Show();
        }

        void MarketManager.Ui.Controls.ISplashScreen.Close()
        {
            this.Close();
        }
    }
}
#pragma warning restore 1591
