using Galsato.DataAnalyticsXL.UI.Translations;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    partial class ChainNameInput
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChainNameInput));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ugChain = new Infragistics.Win.Misc.UltraGroupBox();
            this.tbChainName = new MarketManager.Ui.Look.Controls.ThemeTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.ugChain)).BeginInit();
            this.ugChain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbChainName)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance1, "appearance1");
            this.ultraLabel1.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ugChain
            // 
            appearance2.BorderColor = System.Drawing.Color.Black;
            appearance2.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.ugChain.ContentAreaAppearance = appearance2;
            this.ugChain.Controls.Add(this.tbChainName);
            this.ugChain.Controls.Add(this.ultraLabel1);
            resources.ApplyResources(this.ugChain, "ugChain");
            appearance3.FontData.BoldAsString = resources.GetString("resource.BoldAsString1");
            this.ugChain.HeaderAppearance = appearance3;
            this.ugChain.Name = "ugChain";
            // 
            // tbChainName
            // 
            appearance4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            appearance4.BorderColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.tbChainName.Appearance = appearance4;
            this.tbChainName.BorderStyle = Infragistics.Win.UIElementBorderStyle.RoundedFlat;
            this.tbChainName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbChainName.IsError = false;
            resources.ApplyResources(this.tbChainName, "tbChainName");
            this.tbChainName.Name = "tbChainName";
            this.tbChainName.Nullable = false;
            this.tbChainName.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.tbChainName.ValueChanged += new System.EventHandler(this.tbChainName_ValueChanged);
            // 
            // ChainNameInput
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ugChain);
            this.Name = "ChainNameInput";
            this.Load += new System.EventHandler(this.ChainNameInput_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ugChain)).EndInit();
            this.ugChain.ResumeLayout(false);
            this.ugChain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbChainName)).EndInit();
            this.ResumeLayout(false);

        }

        public delegate void InputStateChanged(object sender, System.EventArgs eventArgs);

        public event InputStateChanged OnInputStateChanged;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraGroupBox ugChain;
        public MarketManager.Ui.Look.Controls.ThemeTextEditor tbChainName;

        System.ComponentModel.ComponentResourceManager translations = new System.ComponentModel.ComponentResourceManager(typeof(Translations.Translations));
    }
}
