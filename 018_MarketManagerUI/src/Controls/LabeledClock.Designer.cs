namespace MarketManager.Ui.Controls
{
    using System;
    using System.Windows.Forms;

    public class LabeledClock : UserControl
    {
        private CityData cityData;

        bool isVisibleOnControl = false;

        bool isVisibleByUserInput = false;

        public LabeledClock()
        {
            this.InitializeComponent();
        }

        public CityData City
        {
            get
            {
                return this.cityData;
            }
            set
            {
                this.cityData = value;
                this.Clock.TimeZone = City.TimeZone;
            }
        }

        public Cities Key
        {
            get
            {
                return this.cityData.CityId;
            }            
        }

        public string MenuKey
        {
            get
            {
                return this.cityData.ToolsId;
            }
        }

        public bool IsVisibleOnControl
        {
            get
            {
                return this.isVisibleOnControl;
            }
            set
            {
                this.isVisibleOnControl = value;
                this.Visible = IsVisible;
            }
        }

        public bool IsVisibleByUserInput
        {
            get
            {
                return this.isVisibleByUserInput;
            }
            set
            {
                this.isVisibleByUserInput = value;
                this.Visible = IsVisible;
            }
        }

        public bool IsVisible
        {
            get
            {
                if (this.isVisibleByUserInput && this.isVisibleOnControl)
                {
                    return true;                
                }
                return false;
            }
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;    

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabeledClock));
            this.Label = new System.Windows.Forms.Label();
            this.Clock = new Clock();
            this.SuspendLayout();
            // 
            // Label
            // 
            this.Label.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Label.Location = new System.Drawing.Point(0, 60);
            this.Label.Name = "Label";
            this.Label.Size = new System.Drawing.Size(73, 13);
            this.Label.TabIndex = 0;
            this.Label.Text = "label1";
            this.Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Clock
            // 
            this.Clock.BorderColor = System.Drawing.Color.Black;
            this.Clock.DialColor = System.Drawing.Color.White;
            this.Clock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Clock.HourAndMinHand = System.Drawing.Color.Black;
            this.Clock.Location = new System.Drawing.Point(0, 0);
            this.Clock.Name = "Clock";
            this.Clock.RunFastTimeDifference = System.Drawing.Color.IndianRed;
            this.Clock.RunSlowTimeDifference = System.Drawing.Color.GreenYellow;
            this.Clock.SecHand = System.Drawing.Color.Red;
            this.Clock.ShowTimeDifference = false;
            this.Clock.Size = new System.Drawing.Size(73, 57);
            this.Clock.TabIndex = 1;
            this.Clock.TextColor = System.Drawing.Color.Blue;
            this.Clock.Time = new System.DateTime(((long)(0)));
            this.Clock.TimeZone = ((System.TimeZoneInfo)(resources.GetObject("Clock.TimeZone")));
            // 
            // LabeledClock
            // 
            this.Controls.Add(this.Clock);
            this.Controls.Add(this.Label);
            this.Name = "LabeledClock";
            this.Size = new System.Drawing.Size(73, 70);
            this.ResumeLayout(false);

        }

        #endregion

        public Label Label;

        public Clock Clock;
    }
}
