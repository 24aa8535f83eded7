/*
 * Shows a row of clocks, one prepared per configured city, of which only user-selected ones are
 * added and laid out centred in the available width. Time comes from one of two sources. A 250 ms
 * timer pushes the local system time into every clock. Otherwise, for users with the required
 * permission and a configured instrument, a subscribed date-time field drives the clocks and the
 * timer is stopped. A right-click popup toggles which clocks are shown, and that selection is
 * saved in settings and restored on load. Clocks that do not fit the width stay selected but are
 * hidden until the control grows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Ui.Tools;
using MarketManager.Data;
using System.Windows.Forms;
using MarketManager.Core;
using Infragistics.Shared;
using static MarketManager.Data.DataCore.Permissions;
using MarketManager.Ui.Look;
using System.Drawing;
using MarketManager.Data.Fields;






namespace MarketManager.Ui.Controls
{
    public class ClocksControl : FieldsControl, IToolEventHandler, IDataContextOwner
    {
        #region member definitions

        private const int margin = 3;
        /// <summary>
        /// Height given to each clock when it is added.
        /// </summary>
        private const int clockHeight = 70; 

        /// <summary>
        /// One clock is created per entry here, in the constructor.
        /// </summary>
        List<CityData> cities = CityData.All;

        /// <summary>
        /// Iteration order of this collection decides left-to-right placement, and which selected
        /// clocks win when space runs short.
        /// </summary>
        private SortedTimeZones sortedTimeZones = new SortedTimeZones();

        /// <summary>
        /// Only true after the permission check lets the instrument time source be tried.
        /// </summary>
        private bool userStatus;

        /// <summary>
        /// Not started in the constructor. OnLoad and the fallback paths start it, and FieldRequest
        /// stops it.
        /// </summary>
        private System.Windows.Forms.Timer systemTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Settings value expected as instrument|fieldId with an optional third part |gapSeconds.
        /// </summary>
        private const string settingsKey = "CLOCK_INSTRUMENT";
        private MarketManager.Ui.Look.IContentAppearance contentAppearance;
        private System.Drawing.Color borderColor;
        /// <summary>
        /// Filled from the second part of the settings value. FieldRequest refuses an empty one.
        /// </summary>
        private string timeFieldId = "";

        private System.ComponentModel.IContainer components = null;

        #endregion member definitions

        #region initialize methodes

        /// <summary>
        /// Every clock is created hidden and not yet in Controls. The label holds a translation key
        /// that OnLoad replaces with its translation.
        /// </summary>
        public ClocksControl()
        {
            InitializeComponent();
            
            systemTimer.Interval = 250;
            
            systemTimer.Tick += new EventHandler(systemTimer_Tick);

            foreach (CityData city in this.cities)
            {
                LabeledClock labeledClock = new LabeledClock();
                labeledClock.Clock.MouseUp += new MouseEventHandler(Clock_MouseUp);
                labeledClock.Label.MouseUp += new MouseEventHandler(Label_MouseUp);
                labeledClock.Visible = false;
                labeledClock.Label.Text = city.DisplayNameTranslationKey;
                labeledClock.City = city;

                sortedTimeZones.Add(labeledClock);
            }
        }

        private void Label_MouseUp(object sender, MouseEventArgs e)
        {
            this.CheckMouseClickEvent(e);
        }

        private void Clock_MouseUp(object sender, MouseEventArgs e)
        {
            this.CheckMouseClickEvent(e);
        }

        public System.Drawing.Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; }
        }

        /// <summary>
        /// Fixed width per clock, used both for layout and for the fit count.
        /// </summary>
        private int ClockWidth
        {
            get { return 73; }
        }

        public MarketManager.Ui.Look.IContentAppearance ContentAppearance
        {
            get
            {
                return this.contentAppearance;
            }
            set
            {
                this.contentAppearance = value;
            }
        }
        #endregion initialize methodes

        #region event handling methodes

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            CheckMouseClickEvent(e);
        }

        /// <summary>
        /// Right clicks on the control, a clock or a label open the same popup. This control is
        /// passed as handler, so the menu's dropdown and click events come back to
        /// HandleBeforeToolDropdown and HandleToolClick.
        /// </summary>
        private void CheckMouseClickEvent(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                MainUi.Instance.ShowPopupMenu("PM_CLOCKSCONTROL_MENU", (IToolEventHandler)this);
            }
        }

        /// <summary>
        /// Every clock receives the same local system time, 4 times a second.
        /// </summary>
        private void systemTimer_Tick(object sender, EventArgs e)
        {
            foreach (LabeledClock labeledClock in this.sortedTimeZones)
            {
                labeledClock.Clock.Time = DateTime.Now;
            }
        }
 
        #endregion event handling methodes

        #region clock control methodes

        /// <summary>
        /// Toggles membership: a clock not yet in Controls is added, otherwise it is removed.
        /// Fitting runs before adding, and the selection is always saved at the end.
        /// </summary>
        private void AddOrRemoveClocksToControlsCollection(LabeledClock labeledClock)
        {
            labeledClock.Width = ClockWidth;
            labeledClock.Height = ClocksControl.clockHeight;
                        
            this.CheckIfLabeledClockFitsToClocksControl();

            if (!this.Controls.Contains(labeledClock))
            {
                // The control opens to clock height once a clock is added.
                this.Height = 72;
                this.Controls.Add(labeledClock);

                if (this.contentAppearance != null) 
                {
                    AppearanceUtil.ApplyAppearance(this, this.contentAppearance);
                }

                
            }
            else if (this.Controls.Contains(labeledClock))
            {
                this.Controls.Remove(labeledClock);

                // After a removal, only the first hidden child is shown again, to use the freed
                // space.
                for (int i = 0; i < this.Controls.Count; i++)
				{
                    if (!this.Controls[i].Visible)
                    {
                        this.Controls[i].Visible = true;
                        break;
                    }
                }

                // With no clocks left, the control collapses to zero height.
                if (this.Controls.Count == 0)
                {
                    this.Height = 0;
                }
            }

            this.SaveClockKeys();
        }

        #region clocks locations calculation

        /// <summary>
        /// Centres the visible clocks horizontally and places them side by side, 1 px down.
        /// Example: width 300 with 3 visible clocks gives (300 - 219) / 2 = 40 as the first X.
        /// </summary>
        private void SetClockLocations()
        {            
        	System.Drawing.Point point = new System.Drawing.Point(0, 1);

            int labeledClocksWidth = 0;
            int count = 0;

            foreach (LabeledClock labeledClock in this.sortedTimeZones)
            {
                if (labeledClock.IsVisible)
                {
                    count++;
                }
            }
            
            labeledClocksWidth = this.Width - (count * this.ClockWidth);
            
            labeledClocksWidth /= 2;

            // if below the left border, set the value of the left border
            if (labeledClocksWidth < 0)
            {
                // When the clocks are wider than the control, the start falls back to the
                // control's Left value.
                labeledClocksWidth = this.Left;
            }

            point.X = labeledClocksWidth;

            for (int i = 0; i < this.sortedTimeZones.Count; i++)
            {
                if (this.sortedTimeZones[i].IsVisible)
                {
                    this.sortedTimeZones[i].Location = point;
                    point.X = sortedTimeZones[i].Location.X + sortedTimeZones[i].Width;                    
                }
            }
        }

        #endregion clocks locations calculation

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen borderpen = new Pen(this.borderColor))
            {
                // Shrunk by 1 so the right and bottom border lines land inside the client area.
                Rectangle r = this.DisplayRectangle;
                r.Width--;
                r.Height--;
                e.Graphics.DrawRectangle(borderpen, r);                
            }

        }

        #endregion clock control methodes
                
        #region protected methodes

        /// <summary>
        /// Steps run in this order: permission check, restore saved clocks, translate labels, get
        /// the data context, then pick the time source. An exception is only logged, and whatever
        /// step it hit leaves the rest undone, including starting the timer.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            try
            {
                this.CheckUserStatus();

                this.LoadVisibleClocks();

                foreach (LabeledClock labeledClock in this.sortedTimeZones)
                {
                    labeledClock.Label.Text = Translator.Translation(labeledClock.Label.Text);
                }

                this.DataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);
                this.UseFieldChanged = true;
                
                if (userStatus)
                {
                    this.LoadInstrumentsAndFields();
                }
                else
                {
                    systemTimer.Start();
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex.Message);
                AppUtils.Logger.Info(ex.StackTrace);
            }
        }

        protected override void OnFieldCacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
            base.OnFieldCacheChanged(sender, e);
        }

        /// <summary>
        /// Any valid date-time field update sets the same time on every clock, each in its own
        /// zone.
        /// </summary>
        protected override void OnFieldChanged(Data.Fields.Field field)
        {
            base.OnFieldChanged(field);
            
            try
            {
                if (field.HasValidValue && field.IsDateTimeValue)
                {
                    foreach (LabeledClock lC in this.sortedTimeZones)
                    {
                        lC.Clock.Time = field.DateTimeValue;
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex.Message);
                AppUtils.Logger.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// On the initial data snapshot, the first instrument's time field is read. If it has no
        /// valid value, the subscriptions are cleared and the system timer takes over. With no
        /// instruments, nothing changes.
        /// </summary>
        protected override void OnRecapReceived()
        {
            base.OnRecapReceived();

            try
            {
                FieldLists fieldLists = this.GetFieldLists();
                if (fieldLists.Instruments.Length > 0)
                {
                    Field field = this.FieldServer.FieldCache[fieldLists.Instruments[0], this.timeFieldId];
                    if (field.HasValidValue)
                    {
                        foreach (LabeledClock lC in this.sortedTimeZones)
                        {
                            lC.Clock.Time = field.DateTimeValue;
                        }
                    }
                    else
                    {
                        this.Fields.Clear();
                        systemTimer.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex.Message);
                AppUtils.Logger.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// All children are made visible again, then the fit check decides anew which clocks fit
        /// and repositions them. It is skipped while no clock is shown or the height is zero.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (this.Controls.Count > 0 && this.Height > 0)
            {
                for (int i = 0; i < this.Controls.Count; i++)
                {
                        this.Controls[i].Visible = true;
                }
                
                
                this.CheckIfLabeledClockFitsToClocksControl();
            
                this.Refresh();
            }
            
        }

        #endregion protected methodes 

        #region instrument calculation methodes

        /// <summary>
        /// Without the setting, system time is used. With it, every clock shows the difference
        /// wedge against local time, and the timer is only started if subscribing fails.
        /// </summary>
        private void LoadInstrumentsAndFields()
        {
            bool checkSettings = false;
            string settingsValue = AppUtils.Settings.GetString(ClocksControl.settingsKey, null);

            if (settingsValue == null)
            {
                systemTimer.Start();
                AppUtils.Logger.Info("Clocks sind mit Systemzeit konfiguriert.");
            }
            else
            {
                AppUtils.Logger.Info("Clocks sind mit Instrument '" + settingsValue + "' konfiguriert.");

                foreach (LabeledClock labeledClock in this.sortedTimeZones)
                {
                    labeledClock.Clock.ShowTimeDifference = true;
                    
                }
                    
                checkSettings = CheckInstrumentsAndFields(settingsValue);

                if (!checkSettings)
                {
                    systemTimer.Start();
                }
            }
        }

        /// <summary>
        /// Splits the setting, stores the field ID and, if present, the gap threshold shared by all
        /// clocks. It then asks for the primary instrument. Example: "X|T|30" gives instrument X,
        /// field T, gap 30. With only two parts, the gap keeps its current value.
        /// </summary>
        private bool CheckInstrumentsAndFields(string settingsValue)
        {
            string[] str = new string[2];
            string primaryInstrument;
            bool returnValue;

            try
            {
                if (!settingsValue.Contains("|"))
                {
                    // A value without a separator is not used, and the caller falls back to system
                    // time.
                    return false;
                }

                str = settingsValue.Split('|');

                this.timeFieldId = str[1];

                if (str.Length == 3)
                {
                    Clock.timeGapValue = TryToParseSettingsValue(str[2]);
                }

                primaryInstrument =
                    MainUi.Instance.DataCore.FieldServer.GetPrimaryInstrument(
                    str[0], this.PrimaryInstrumentCallback, out returnValue);

                // A false result makes the caller start the timer. If PrimaryInstrumentCallback
                // runs later, FieldRequest stops the timer again and subscribes.
                if (returnValue)
                {
                    FieldRequest(primaryInstrument);
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex.Message);
                AppUtils.Logger.Info(ex.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// int.TryParse leaves 0 when the text is not a valid integer, so a bad gap means no
        /// threshold.
        /// </summary>
        private int TryToParseSettingsValue(string settingsValue)
        {
            int returnValue = 0;
            int.TryParse(settingsValue, out returnValue);

            return returnValue;
        }

        private void PrimaryInstrumentCallback(string requestedInstrument, string primaryInstrument)
        {
            this.FieldRequest(primaryInstrument);
        }

        /// <summary>
        /// The timer is stopped before subscribing so that field updates alone set the clocks. Any
        /// missing piece starts the timer instead.
        /// </summary>
        private void FieldRequest(string primaryInstrument)
        {
            if ((!string.IsNullOrEmpty(primaryInstrument)) && (!string.IsNullOrEmpty(this.timeFieldId)) && 
                (this.Fields != null))
            {
                systemTimer.Stop();
                this.Fields.Add(primaryInstrument, this.timeFieldId);
            }
            else
            {
                systemTimer.Start();
            }
        }

        #endregion instrument calculation methodes

        #region clocks visual state calculation methodes

        /// <summary>
        /// Calculates if the LabeledClocks has space on the ClocksControl and makes them visible.
        /// </summary>
        private void CheckIfLabeledClockFitsToClocksControl()
        {
        	// Integer division gives how many clocks fit, e.g. 300 / 73 = 4. The first that many
        	// selected clocks, in collection order, are shown and the rest hidden.
        	int count = this.Width / ClockWidth;
            int currentCount = 0;

            foreach (LabeledClock labeledClock in this.sortedTimeZones)
            {
                if (labeledClock.IsVisibleByUserInput && currentCount < count)
                {
                    labeledClock.IsVisibleOnControl = true;
                    currentCount++;
                }
                else
                {
                    labeledClock.IsVisibleOnControl = false;
                }
            }
            this.SetClockLocations();
        }

        #endregion clocks visual state calculation methodes

        #region save, read and set clock keys/values

        /// <summary>
        /// Stores the integer keys of selected clocks as a comma-separated list, e.g. "2,5", or an
        /// empty string when none are selected.
        /// </summary>
        private void SaveClockKeys()
        {
            string enumKeys = "";

            foreach (LabeledClock labeledClock in this.sortedTimeZones)
            {
                if (labeledClock.IsVisibleByUserInput)
                {
                    if (enumKeys == "")
                    {
                        enumKeys = ((int)labeledClock.Key).ToString();
                    }
                    else
                    {
                        enumKeys += "," + ((int)labeledClock.Key).ToString();
                    }
                }
            }

            AppUtils.Settings.Add("VISIBLE_CLOCKS", enumKeys);
            AppUtils.Settings.Save();
        }

        private void LoadVisibleClocks()
        {
            List<string> enumKeys = AppUtils.Settings.GetSettingsList("VISIBLE_CLOCKS", "", ',');

            // An empty saved value yields a single empty entry, so that case is skipped.
            if (enumKeys.Count > 0 && enumKeys[0] != "")
            {
                foreach (string key in enumKeys)
                {
                    foreach (LabeledClock labeledClock in this.sortedTimeZones)
                    {
                        if (key == ((int)labeledClock.Key).ToString())
                        {
                            labeledClock.IsVisibleByUserInput = true;
                            this.AddOrRemoveClocksToControlsCollection(labeledClock);
                            break;
                        }
                    }
                }
                this.CheckIfLabeledClockFitsToClocksControl();
            }
        }

        #endregion save, read and set clock keys/values

        #region user status

        /// <summary>
        /// Finds the clock whose menu key matches the clicked tool, copies the tool's checked state
        /// into its selection, and toggles its membership. It stops at the first match.
        /// </summary>
        private void CheckStateButtonToolKeys(StateButtonTool stateButtonTool)
        {

            foreach (LabeledClock labeledClock in this.sortedTimeZones)
            {
                if (labeledClock.MenuKey == stateButtonTool.Key)
                {
                    labeledClock.IsVisibleByUserInput = stateButtonTool.Checked;
                    this.AddOrRemoveClocksToControlsCollection(labeledClock);
                    return;
                }
            }
        }

        private void CheckUserStatus()
        {
            // Only this permission enables the instrument time source.
            this.userStatus =
                DataCore.Permissions.Instance.IsPermissioned(PermissionableFunction.Ultimativ);
        }

        #endregion user status

        /// <summary>
        /// Set while HandleBeforeToolDropdown syncs checked states, so any HandleToolClick call
        /// raised in that window is ignored.
        /// </summary>
        private bool suppressToolClick = false;

        #region IToolEventHandler Members


        bool IToolEventHandler.IsDisposed
        {
            get { return this.IsDisposed; }
        }

        bool IDataContextOwner.IsDisposed
        {
            get { return this.IsDisposed; }
        }

        /// <summary>
        /// Refitting runs even for tools that are not state buttons.
        /// </summary>
        public void HandleToolClick(MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs e)
        {
            if (!this.suppressToolClick)
            {
                StateButtonTool stateButtonTool = e.Tool as StateButtonTool;

                if (stateButtonTool != null)
                {
                    this.CheckStateButtonToolKeys(stateButtonTool);
                }

                this.CheckIfLabeledClockFitsToClocksControl();
            }
        }

        /// <summary>
        /// Before the menu opens, each state button is set to match its clock's selection. The cast
        /// assumes every clock's menu key exists in this popup.
        /// </summary>
        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
            this.suppressToolClick = true;

            PopupMenuTool popupMenuTool = e.Tool as PopupMenuTool;
            
            foreach (LabeledClock labeledClock in this.sortedTimeZones)
            {
                ((StateButtonTool)popupMenuTool.Tools[labeledClock.MenuKey]).Checked = labeledClock.IsVisibleByUserInput;
            }

            this.suppressToolClick = false;
        }

        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {
        }

        public void HandleToolValueChanged(ToolEventArgs e)
        {        
        }
        #endregion

        #region "Dispose" method

        /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
		protected override void Dispose( bool disposing )
		{
            // Hook calls bracket the base disposal, one before and one after.
            OnBeforeDispose();

			if( disposing )
			{
				if( this.components != null )
				{
					this.components.Dispose();
				}
			}
            base.Dispose( disposing );

            OnAfterDispose();
        }
        #endregion "Dispose" method

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ClocksControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ClocksControl";
            this.Size = new System.Drawing.Size(180, 60);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
