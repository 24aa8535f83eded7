/*
 * Builds a column-visibility dialog with one tab per table and one check box per column, and
 * reports the user's choices back to the caller. AddTable creates a tab, fills a scrolling panel
 * with check boxes, keeps each column object in its box's Tag, and grows the control to fit. The
 * shared CheckedChanged handler stops the user from clearing every box on a page.
 * GetChangesForTable compares each box with its column's Visible value, while GetColumnsForTable
 * writes the box state back into those same column objects. Call GetChangesForTable first, because
 * afterwards every entry compares equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Scrolling;
using Infragistics.Win.UltraWinTabControl;
using System.Windows.Forms;
using Raldator.Gdi;
using System.Drawing;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.ColumnConfiguration
{
    /// <summary>
    /// Records one kind of column change: visibility, index or name. Each constructor stores the
    /// values only when old and new differ; otherwise ChangeType is None and the fields keep their
    /// defaults. Only ChangeType and NewVisible can be read from outside.
    /// </summary>
    public class ColumnPropertyChange
    {

        private int oldIndex;
        private int newIndex;
        private bool oldVisible;
        private bool newVisible;
        private string oldName;
        private string newName;

        private ColumnPropertiesChangeType changeType;

        public ColumnPropertiesChangeType ChangeType
        {
            get { return changeType; }
        }
	

        public bool NewVisible
        {
            get { return newVisible; }
        }
	
        /// <summary>
        /// The argument types pick the constructor. (3, 1) gives IndexChanged, while (2, 2) gives
        /// None and leaves both indices at 0.
        /// </summary>
        public ColumnPropertyChange(int newIndex, int oldIndex)
        {
            if (newIndex != oldIndex)
            {
                changeType = ColumnPropertiesChangeType.IndexChanged;
                this.newIndex = newIndex;
                this.oldIndex = oldIndex;
            }
            else
            {
                changeType = ColumnPropertiesChangeType.None;
            }
        }

        public ColumnPropertyChange(bool newVisible, bool oldVisible)
        {
            if (newVisible != oldVisible)
            {
                changeType = ColumnPropertiesChangeType.VisibleChanged;
                this.newVisible = newVisible;
                this.oldVisible = oldVisible;
            }
            else
            {
                changeType = ColumnPropertiesChangeType.None;
            }
        }

        /// <summary>
        /// String == compares by value, so two equal names, or two nulls, give None.
        /// </summary>
        public ColumnPropertyChange(string newName, string oldName)
        {
            if (newName != oldName)
            {
                changeType = ColumnPropertiesChangeType.NameChanged;
                this.newName = newName;
                this.oldName = oldName;
            }
            else
            {
                changeType = ColumnPropertiesChangeType.None;
            }
        }
    }

    public class ColumnConfigurationControl : UserControl, IConfigDialogControl
    {
        /// <summary>
        /// Upper limit in pixels for the height that AddTable may give this control.
        /// </summary>
        private const int maxHeight = 500;

        private ThemeTabControl ultraTabControl1;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl ultraTabPageControl2;
        private System.ComponentModel.IContainer components = null;

        public ColumnConfigurationControl(int tabs)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fügt eine Tabelle hinzu
        /// </summary>
        /// <param name="tabName">Der Name der Tabelle, wie er angezeigt werden soll</param>
        /// <param name="columns">Die Spalten, die angezeigt werden können</param>
        public void AddTable(string tabName, IColumnVisibleProperty[] columns)
        {
            // The tab's key is tabName, and both Get methods look the tab up by that key. Setting
            // Text from Key makes the header show the name.
            UltraTab newTab = this.ultraTabControl1.Tabs.Add(tabName);
            newTab.Text = newTab.Key;

            // Each check box is placed at top, and top then moves down by the box height plus 3.
            // With 20-pixel boxes and three columns, the tops are 5, 28 and 51, and top ends at
            // 74.
            int top = 5;
            int maxWidth = 0;

            ScrollableUltraPanel scrollablePanel = new ScrollableUltraPanel();
            scrollablePanel.AutoScroll = true;

            // The graphics object is used only to measure header and check box text. The using
            // block disposes it once sizing is done.
            using (GdiGraphics graphics = new GdiGraphics(System.Drawing.Graphics.FromHwnd(this.Handle), true, this.Size))
            {

                UltraCheckEditor newEditor;
                foreach (var column in columns)
                {
                    newEditor = new UltraCheckEditor();
                    // Breite, Anpassung, Text setzen
                    newEditor.Width = this.Width - 10;
                    newEditor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    newEditor.Text = column.ColumnName;
                    newEditor.Checked = column.Visible;
                    newEditor.CheckedChanged += editor_CheckedChanged;
                    // Tracks the widest label plus 20 pixels, which later becomes the minimum
                    // control width.
                    maxWidth = Math.Max(maxWidth, graphics.MeasureString(newEditor.Text).Width + 20);

                    // Location setzen
                    newEditor.Location = new Point(5, top);
                    // The Tag holds the column object itself, so the Get methods update and return
                    // the caller's own instances.
                    newEditor.Tag = column;

                    // für den nächsten Loop
                    top += newEditor.Height + 3;

                    scrollablePanel.ClientArea.Controls.Add(newEditor);
                }
                scrollablePanel.Dock = DockStyle.Fill;
                newTab.TabPage.Controls.Add(scrollablePanel);


                // Größe der neuen Tab setzen
                top += 40;

                // The height only ever grows, and never past maxHeight. From the example above, 74
                // + 40 = 114 leaves a 214-pixel control unchanged, while 700 is capped to 500 and
                // the panel scrolls the rest.
                if (this.Height < top)
                {
                    this.Height = Math.Min(top, maxHeight);
                }

                // den darf das ScrollableEtc. nicht doppelt machen
                newTab.TabPage.AutoScroll = false;


                // Adds up all tab header widths plus 12 each, then takes the larger of that total
                // and the widest label. The control widens to this value but is never narrowed.
                int tabWitdh = 0;
                foreach (var tab in ultraTabControl1.Tabs)
                {
                    tabWitdh += graphics.MeasureString(tab.Text).Width + 12;
                }
                tabWitdh = Math.Max(tabWitdh, maxWidth);


                if (this.Width < tabWitdh)
                {
                    this.Width = tabWitdh;
                }
            }
        }

        /// <summary>
        /// Runs after the box has changed. Checking a box returns at once, because the sender
        /// itself is now checked. Clearing the last checked box finds no checked box, so it is
        /// checked again. That re-check raises the event once more, and this time the handler
        /// returns early.
        /// </summary>
        private void editor_CheckedChanged(object sender, EventArgs e)
        {
            // beim Deselektieren eines Controls darf nicht alles deselektiert sein

            Control page = (sender as UltraCheckEditor).Parent;
            if (page != null)
            {
                foreach (var ctrl in page.Controls)
                {
                    if (ctrl is UltraCheckEditor && (ctrl as UltraCheckEditor).Checked)
                    {
                        // es existiert also mind. ein anderes Control, welches ausgewählt ist
                        return;
                    }
                }

                // es ist also kein anderes Control ausgewählt, -> also lassen wir dieses ausgewählt
                (sender as UltraCheckEditor).Checked = true;
            }
        }

        /// <summary>
        /// Wechselt zu einer bestimmten Tabelle
        /// </summary>
        /// <param name="tabIndex">Der Index der Tabelle</param>
        public void SetActiveTab(int tabIndex)
        {
            // An index at or past the tab count is only logged, and the current selection stays as
            // it is.
            if (tabIndex < this.ultraTabControl1.Tabs.Count)
            {
                this.ultraTabControl1.SelectedTab = this.ultraTabControl1.Tabs[tabIndex];
            }
            else
            {
                MarketManager.Core.AppUtils.Logger.Info("Falscher Index beim Aktivieren der Tabreiter in MM.Ui.ColumnConfigurationControl");
            }
        }

        /// <summary>
        /// Gibt die Spalten für eine bestimmte Tabelle zurück.
        /// </summary>
        /// <param name="tabName">Der Name der Tabelle</param>
        /// <returns>Die eingestellten Spalten für diese Tabelle</returns>
        public List<IColumnVisibleProperty> GetColumnsForTable(string tabName)
        {
            List<IColumnVisibleProperty> columns = new List<IColumnVisibleProperty>();

            // Tab für die Spalten holen
            UltraTab tab = ultraTabControl1.Tabs[tabName];
            // Expects the scrolling panel to be the first control on the tab page, as AddTable
            // adds it.
            var scrollablePanel = (ScrollableUltraPanel)tab.TabPage.Controls[0];

            foreach (var ctrl in scrollablePanel.ClientArea.Controls)
            {
                if (ctrl is UltraCheckEditor)
                {
                    IColumnVisibleProperty column = (ctrl as UltraCheckEditor).Tag as IColumnVisibleProperty;
                    // Changes the caller's column object. Once this runs, its Visible matches the
                    // box.
                    column.Visible = (ctrl as UltraCheckEditor).Checked;

                    columns.Add(column);
                }
            }


            return columns;
        }

        /// <summary>
        /// Gibt die Änderungen für eine bestimmte Tabelle zurück.
        /// </summary>
        /// <param name="tabName">Der Name der Tabelle</param>
        /// <returns>Die Änderungen für diese Tabelle</returns>
        /// <remarks>Da in dieser Schnittstelle nur einzelne Spaltenstände (siehe IColumnVisibleProperty) 
        /// zurückgegeben werden können, kann es auch pro Spalte <b>mehrere</b> Änderungseinträge geben.</remarks>
        public Dictionary<object, List<ColumnPropertyChange>> GetChangesForTable(string tabName)
        {
	        
            // Keys are the column objects, and each key gets a one-item list holding only a
            // visibility change. Unchanged columns are still included, with ChangeType None. The
            // same column object passed twice to AddTable makes Dictionary.Add throw.
            Dictionary<object, List<ColumnPropertyChange>> returnValues = new Dictionary<object, List<ColumnPropertyChange>>();

            // Tab für die Spalten holen
            UltraTab tab = ultraTabControl1.Tabs[tabName];
            var scrollablePanel = (ScrollableUltraPanel)tab.TabPage.Controls[0];

            foreach (var ctrl in scrollablePanel.ClientArea.Controls)
            {
 
                if (ctrl is UltraCheckEditor)
                {
                    IColumnVisibleProperty column = (ctrl as UltraCheckEditor).Tag as IColumnVisibleProperty;
                    
                    List<ColumnPropertyChange> changes = new List<ColumnPropertyChange>();
                    // The new value comes first and the old one second. A box that is checked for
                    // a column whose Visible is false gives VisibleChanged with NewVisible true.
                    changes.Add(new ColumnPropertyChange((ctrl as UltraCheckEditor).Checked, column.Visible));
                    returnValues.Add(column, changes);
                }
            }


            return returnValues;
        }

        /// <summary>
        /// Detaches the check box handler from editors found directly on each tab page, then
        /// disposes the designer components and the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            foreach (UltraTab tab in this.ultraTabControl1.Tabs)
            {
                foreach (Control ctrl in tab.TabPage.Controls)
                {
                    if (ctrl is UltraCheckEditor)
                    {
                        (ctrl as UltraCheckEditor).CheckedChanged -= editor_CheckedChanged;
                    }
                }
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IConfigDialogControl Member

        /// <summary>
        /// No button handling is done here. The dialog offers the shared OK/Cancel set, and the
        /// check state is read through the Get methods instead.
        /// </summary>
        public void ButtonClicked(string buttonId)
        {
        }

        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get { return CustomButtonDefinition.Sets.OkCancel; }
        }

        public void CheckChanged(bool isChecked)
        {
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            this.ultraTabControl1 = new ThemeTabControl();
            this.ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
            this.ultraTabPageControl2 = new UltraTabPageControl();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Dock = DockStyle.Fill;
            this.ultraTabControl1.Location = new Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new Size(253, 214);
            this.ultraTabControl1.TabIndex = 0;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new Point(1, 20);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new Size(249, 191);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Location = new Point(1, 23);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new Size(249, 188);
            // 
            // ColumnConfigurationControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ultraTabControl1);
            this.Name = "ColumnConfigurationControl";
            this.Size = new Size(253, 214);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
