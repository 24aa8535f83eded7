/*
 * Shows eight request counters in a three-column grid. Row headers sit in column 0, outstanding
 * counts in column 1 and failed counts in column 2. Rows 1 to 4 hold historical, intraday, index
 * composition and interest rate requests, and row 0 holds the column headers. Each public setter
 * writes one count into its label and repaints that label at once. Texts, sizes and appearances
 * come from the class resources inside InitializeComponent, which the constructor runs so that the
 * labels exist before any setter uses them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Galsato.DataAnalyticsXL.UI.Controls.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public class RequestStatusPanel : UserControl, IRequestStatusControl
    {
        public RequestStatusPanel()
        {
            InitializeComponent();
        }

        
        private void RequestStatusPanel_Load(object sender, EventArgs e)
        {
        
        }

        /// <summary>
        /// The count is shown in its plain ToString form, so 0 reads "0" and a negative count keeps
        /// its minus sign. Refresh repaints synchronously, so the new number appears even if the
        /// caller keeps the UI thread busy afterwards.
        /// </summary>
        public void SetOutStandingHistoricalRequests(int count)
        {
            L_OUTSTANDING_HISTORICAL.Text = count.ToString();

            L_OUTSTANDING_HISTORICAL.Refresh();
        }

        public void SetOutStandingIntradayRequests(int count)
        {
            L_OUTSTANDING_INTRADAY.Text = count.ToString();

            L_OUTSTANDING_INTRADAY.Refresh();
        }

        /// <summary>
        /// Failed historical requests go to column 2, row 1. The other setters follow the same
        /// write-then-refresh pattern for their own cell.
        /// </summary>
        public void SetFailedHistoricalRequests(int count)
        {
            L_FAILED_HISTORY.Text = count.ToString();
            
            L_FAILED_HISTORY.Refresh();
        }

        public void SetFailedIntradayRequests(int count)
        {
            L_FAILED_INTRADAY.Text = count.ToString();

            L_FAILED_INTRADAY.Refresh();
        }

	       public void SetOutStandingIndexCompositionRequests(int count)
        {
            L_OUTSTANDING_INDEX_COMPOSITION.Text = count.ToString();

            L_OUTSTANDING_INDEX_COMPOSITION.Refresh();
        }

        public void SetOutStandingInterestRateRequests(int count)
        {
            L_OUTSTANDING_INTEREST_RATE.Text = count.ToString();

            L_OUTSTANDING_INTEREST_RATE.Refresh();
        }

        public void SetFailedIndexCompositionRequests(int count)
        {
            L_FAILED_INDEX_COMPOSITION.Text = count.ToString();

            L_FAILED_INDEX_COMPOSITION.Refresh();
        }

        public void SetFailedInterestRateRequests(int count)
        {
            L_FAILED_INTEREST_RATE.Text = count.ToString();

            L_FAILED_INTEREST_RATE.Refresh();
        }

        #region Component Designer generated code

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

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The L_ labels receive the counts written by the setters. ultraLabel1, 3, 5 and 8 are the
        /// column-0 row headers, and ultraLabel2 and 4 are the row-0 column headers.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel TABLE_PANEL;
        private Infragistics.Win.Misc.UltraLabel L_OUTSTANDING_HISTORICAL;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel L_OUTSTANDING_INTRADAY;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel L_FAILED_HISTORY;
        private Infragistics.Win.Misc.UltraLabel L_FAILED_INTRADAY;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.Misc.UltraLabel L_FAILED_INDEX_COMPOSITION;
        private Infragistics.Win.Misc.UltraLabel L_OUTSTANDING_INDEX_COMPOSITION;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.Misc.UltraLabel L_FAILED_INTEREST_RATE;
        private Infragistics.Win.Misc.UltraLabel L_OUTSTANDING_INTEREST_RATE;


        #endregion Component Designer generated code

        /// <summary>
        /// Layout is suspended on the grid and the panel while the children are added and their
        /// resources applied, then resumed so the grid is arranged in one pass. Each ApplyResources
        /// call reads a control's properties from the resources under the given key.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RequestStatusPanel));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            this.TABLE_PANEL = new System.Windows.Forms.TableLayoutPanel();
            this.L_FAILED_INTEREST_RATE = new Infragistics.Win.Misc.UltraLabel();
            this.L_OUTSTANDING_INTEREST_RATE = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.L_FAILED_INDEX_COMPOSITION = new Infragistics.Win.Misc.UltraLabel();
            this.L_OUTSTANDING_INDEX_COMPOSITION = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.L_FAILED_INTRADAY = new Infragistics.Win.Misc.UltraLabel();
            this.L_FAILED_HISTORY = new Infragistics.Win.Misc.UltraLabel();
            this.L_OUTSTANDING_HISTORICAL = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.L_OUTSTANDING_INTRADAY = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.TABLE_PANEL.SuspendLayout();
            this.SuspendLayout();
            // 
            // TABLE_PANEL
            // 
            resources.ApplyResources(this.TABLE_PANEL, "TABLE_PANEL");
            this.TABLE_PANEL.Controls.Add(this.L_FAILED_INTEREST_RATE, 2, 4);
            this.TABLE_PANEL.Controls.Add(this.L_OUTSTANDING_INTEREST_RATE, 1, 4);
            this.TABLE_PANEL.Controls.Add(this.ultraLabel8, 0, 4);
            this.TABLE_PANEL.Controls.Add(this.L_FAILED_INDEX_COMPOSITION, 2, 3);
            this.TABLE_PANEL.Controls.Add(this.L_OUTSTANDING_INDEX_COMPOSITION, 1, 3);
            this.TABLE_PANEL.Controls.Add(this.ultraLabel5, 0, 3);
            this.TABLE_PANEL.Controls.Add(this.L_FAILED_INTRADAY, 2, 2);
            this.TABLE_PANEL.Controls.Add(this.L_FAILED_HISTORY, 2, 1);
            this.TABLE_PANEL.Controls.Add(this.L_OUTSTANDING_HISTORICAL, 1, 1);
            this.TABLE_PANEL.Controls.Add(this.ultraLabel3, 0, 2);
            this.TABLE_PANEL.Controls.Add(this.ultraLabel1, 0, 1);
            this.TABLE_PANEL.Controls.Add(this.L_OUTSTANDING_INTRADAY, 1, 2);
            this.TABLE_PANEL.Controls.Add(this.ultraLabel2, 1, 0);
            this.TABLE_PANEL.Controls.Add(this.ultraLabel4, 2, 0);
            this.TABLE_PANEL.Name = "TABLE_PANEL";
            // 
            // L_FAILED_INTEREST_RATE
            // 
            resources.ApplyResources(appearance1, "appearance1");
            this.L_FAILED_INTEREST_RATE.Appearance = appearance1;
            resources.ApplyResources(this.L_FAILED_INTEREST_RATE, "L_FAILED_INTEREST_RATE");
            this.L_FAILED_INTEREST_RATE.Name = "L_FAILED_INTEREST_RATE";
            // 
            // L_OUTSTANDING_INTEREST_RATE
            // 
            resources.ApplyResources(appearance2, "appearance2");
            this.L_OUTSTANDING_INTEREST_RATE.Appearance = appearance2;
            resources.ApplyResources(this.L_OUTSTANDING_INTEREST_RATE, "L_OUTSTANDING_INTEREST_RATE");
            this.L_OUTSTANDING_INTEREST_RATE.Name = "L_OUTSTANDING_INTEREST_RATE";
            // 
            // ultraLabel8
            // 
            resources.ApplyResources(appearance3, "appearance3");
            this.ultraLabel8.Appearance = appearance3;
            resources.ApplyResources(this.ultraLabel8, "ultraLabel8");
            this.ultraLabel8.Name = "ultraLabel8";
            // 
            // L_FAILED_INDEX_COMPOSITION
            // 
            resources.ApplyResources(appearance4, "appearance4");
            this.L_FAILED_INDEX_COMPOSITION.Appearance = appearance4;
            resources.ApplyResources(this.L_FAILED_INDEX_COMPOSITION, "L_FAILED_INDEX_COMPOSITION");
            this.L_FAILED_INDEX_COMPOSITION.Name = "L_FAILED_INDEX_COMPOSITION";
            // 
            // L_OUTSTANDING_INDEX_COMPOSITION
            // 
            resources.ApplyResources(appearance5, "appearance5");
            this.L_OUTSTANDING_INDEX_COMPOSITION.Appearance = appearance5;
            resources.ApplyResources(this.L_OUTSTANDING_INDEX_COMPOSITION, "L_OUTSTANDING_INDEX_COMPOSITION");
            this.L_OUTSTANDING_INDEX_COMPOSITION.Name = "L_OUTSTANDING_INDEX_COMPOSITION";
            // 
            // ultraLabel5
            // 
            resources.ApplyResources(appearance6, "appearance6");
            this.ultraLabel5.Appearance = appearance6;
            resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
            this.ultraLabel5.Name = "ultraLabel5";
            // 
            // L_FAILED_INTRADAY
            // 
            resources.ApplyResources(appearance7, "appearance7");
            this.L_FAILED_INTRADAY.Appearance = appearance7;
            resources.ApplyResources(this.L_FAILED_INTRADAY, "L_FAILED_INTRADAY");
            this.L_FAILED_INTRADAY.Name = "L_FAILED_INTRADAY";
            // 
            // L_FAILED_HISTORY
            // 
            resources.ApplyResources(appearance8, "appearance8");
            this.L_FAILED_HISTORY.Appearance = appearance8;
            resources.ApplyResources(this.L_FAILED_HISTORY, "L_FAILED_HISTORY");
            this.L_FAILED_HISTORY.Name = "L_FAILED_HISTORY";
            // 
            // L_OUTSTANDING_HISTORICAL
            // 
            resources.ApplyResources(appearance9, "appearance9");
            this.L_OUTSTANDING_HISTORICAL.Appearance = appearance9;
            resources.ApplyResources(this.L_OUTSTANDING_HISTORICAL, "L_OUTSTANDING_HISTORICAL");
            this.L_OUTSTANDING_HISTORICAL.Name = "L_OUTSTANDING_HISTORICAL";
            // 
            // ultraLabel3
            // 
            resources.ApplyResources(appearance10, "appearance10");
            this.ultraLabel3.Appearance = appearance10;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance11, "appearance11");
            this.ultraLabel1.Appearance = appearance11;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // L_OUTSTANDING_INTRADAY
            // 
            resources.ApplyResources(appearance12, "appearance12");
            this.L_OUTSTANDING_INTRADAY.Appearance = appearance12;
            resources.ApplyResources(this.L_OUTSTANDING_INTRADAY, "L_OUTSTANDING_INTRADAY");
            this.L_OUTSTANDING_INTRADAY.Name = "L_OUTSTANDING_INTRADAY";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(appearance13, "appearance13");
            this.ultraLabel2.Appearance = appearance13;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // ultraLabel4
            // 
            resources.ApplyResources(appearance14, "appearance14");
            this.ultraLabel4.Appearance = appearance14;
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // RequestStatusPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.TABLE_PANEL);
            this.Name = "RequestStatusPanel";
            this.Load += new System.EventHandler(this.RequestStatusPanel_Load);
            this.TABLE_PANEL.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
