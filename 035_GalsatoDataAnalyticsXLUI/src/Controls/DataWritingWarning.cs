/*
 * A WinForms user control that shows a bordered group box holding one bold label. Its text, size
 * and layout come from the control's resources, and the code only builds and disposes those
 * controls.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public class DataWritingWarning : UserControl
    {
        private IContainer components;

        public DataWritingWarning()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the components container when it exists.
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataWritingWarning));
            this.ugDummy = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ugDummy)).BeginInit();
            this.ugDummy.SuspendLayout();
            this.SuspendLayout();
            // 
            // ugDummy
            // 
            appearance1.BorderColor = System.Drawing.Color.Black;
            this.ugDummy.Appearance = appearance1;
            appearance2.BorderColor = System.Drawing.Color.Black;
            this.ugDummy.ContentAreaAppearance = appearance2;
            this.ugDummy.Controls.Add(this.ultraLabel1);
            resources.ApplyResources(this.ugDummy, "ugDummy");
            appearance3.BorderColor = System.Drawing.Color.Black;
            this.ugDummy.HeaderAppearance = appearance3;
            this.ugDummy.Name = "ugDummy";
            // 
            // ultraLabel1
            // 
            appearance4.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance4.ImageVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(appearance4, "appearance3");
            this.ultraLabel1.Appearance = appearance4;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // DataWritingWarning
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ugDummy);
            this.Name = "DataWritingWarning";
            ((System.ComponentModel.ISupportInitialize)(this.ugDummy)).EndInit();
            this.ugDummy.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Holds ultraLabel1 and is the only child control.
        /// </summary>
        private Infragistics.Win.Misc.UltraGroupBox ugDummy;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
    }
}
