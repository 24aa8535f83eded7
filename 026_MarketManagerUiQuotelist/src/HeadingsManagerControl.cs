/*
 * Hosts the table-heading manager: a tab control with a standard "QuoteList" grid (tab 0) and an
 * "other" grid (tab 1) on the left, and a user-heading grid with a name input on the right.
 * InitializeGrids must run before the UnderlyingQuotePanel setter, SelectHeader or a tab change,
 * because all of them index headingsList, which stays empty until then. When a grid raises
 * OnUpdateTable, the panel's columns are rebuilt from that heading, or restored from the column
 * snapshot taken when the panel was set. User-heading inserts, renames and deletes are passed on
 * to the standard grids so their references stay in step. One Painters instance is created on the
 * first ConfigAppearance assignment, shared by all three grids, and disposed here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Core;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using Infragistics.Win.UltraWinTabControl;

namespace MarketManager.Ui.Quotelist
{
    internal partial class HeadingsManagerControl : UserControl, IConfigDialogControl
    {
        #region private object registration

        /// <summary>
        /// Index i holds the grid on tab i (0 = quoteListHeadingsGrid, 1 = otherHeadingsGrid), so
        /// tab indexes can be used directly as list indexes.
        /// </summary>
        private readonly List<StandardHeadingsGrid> headingsList = new List<StandardHeadingsGrid>();
        /// <summary>
        /// Snapshot of the panel's serialized columns, taken when the panel is assigned; used to
        /// restore the table when an update arrives with an empty heading name.
        /// </summary>
        private List<QuotelistColumnProperty> columnProperties;
        private Matrix.Painters painterCollection;
        /// <summary>
        /// Prefix put in front of display names of headings shown in the user grid and input box;
        /// with a prefix P, "Index Liste" becomes "P Index Liste".
        /// </summary>
        private readonly string headerPrefix = AppUtils.Translations["SAVE_HEADER.eigene"] + " ";

        #endregion

        #region properties

        internal QuotePanel UnderlyingQuotePanel
        {
            get { return userHeadingsGrid1.UnderlyingQuotePanel; }
            set
            {
                userHeadingsGrid1.UnderlyingQuotePanel = value;
                // Taken after the panel is handed to the user grid, so later empty-heading updates
                // restore the columns the panel had at this moment.
                columnProperties = userHeadingsGrid1.UnderlyingQuotePanel.GetSerializedColumns();

                // The special panel types select tab 1 with a fixed heading; the two later checks
                // compare full type names as strings.
                if (userHeadingsGrid1.UnderlyingQuotePanel is QuoteIndexPanel)
                {
                    SelectHeader(1, "QuoteIndex", "Index Liste");
                }
                else if (userHeadingsGrid1.UnderlyingQuotePanel.GetType().ToString().Equals("MarketManager.Ui.Quotelist.ArbitragePanel"))
                {
                    SelectHeader(1, "Arbitrage Liste", "Arbitrage Liste");
                }
                else if (userHeadingsGrid1.UnderlyingQuotePanel.GetType().ToString().Equals("MarketManager.Ui.OptionMatrix.UnderlyingArbitrageList"))
                {
                    SelectHeader(1, "Optionen Underlying", "Optionen Underlying");
                }
                else            
                {
                    // When tab 0 is already selected, a direct repaint is done here; otherwise
                    // assigning Tabs[0] raises SelectedTabChanged, which repaints grid 0.
                    if (ultraTabControl1.SelectedTab != null && ultraTabControl1.SelectedTab.Index == 0)
                    {
                        headingsList[1].Grid.PaintWholeControl();
                    }
                    else
                    {
                        ultraTabControl1.SelectedTab = ultraTabControl1.Tabs[0];
                    }

                    // A standard heading name takes precedence; the user heading is only selected
                    // when no standard heading is set.
                    if (!string.IsNullOrEmpty(value.UnderlyingHeader))
                        SelectHeader(0, value.UnderlyingHeader, value.UnderlyingHeader);
                    else if (value.HasUnderlyingUserHeader)
                    {
                        userHeadingsGrid1.SelectHeader(value.UnderlyingUserHeader);
                        userInputControl1.ultraTextEditor1.Text = value.UnderlyingUserHeader;
                    }
                }
            }
        }

        #endregion

        #region public object registration

        public HeadingsManagerControl()
        {
            InitializeComponent();
            Translator.TranslateComponent(this, "SAVE_HEADER.");
            // Each side needs at least 350 pixels; the designer width of 882 fits both plus the
            // 3-pixel splitter.
            splitContainer1.Panel1MinSize = 350;
            splitContainer1.Panel2MinSize = 350;
        }

        #endregion

        #region events

        private void ultraTextEditor1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SaveHeader(userInputControl1.GetUserHeaderName());
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            SaveHeader(userInputControl1.GetUserHeaderName());
        }

        #endregion

        #region public functions

        /// <summary>
        /// Selects the tab, marks and repaints the heading in that tab's grid, then shows the
        /// prefixed display name in both the input box and the user grid; needs headingsList filled
        /// by InitializeGrids.
        /// </summary>
        private void SelectHeader(int selectedTabIndex, string headerName, string displayHeaderName)
        {
            ultraTabControl1.SelectedTab = ultraTabControl1.Tabs[selectedTabIndex];
            headingsList[selectedTabIndex].SelectHeader(headerName);
            headingsList[selectedTabIndex].Grid.PaintWholeControl();
            userInputControl1.ultraTextEditor1.Text = headerPrefix + displayHeaderName;
            userHeadingsGrid1.SelectHeader(headerPrefix + displayHeaderName);
        }

        public void InitializeGrids(bool showSaveHeaderRow)
        {
            // With no save row, the input control collapses to zero height and the user grid moves
            // to the top, keeping its old bottom edge so it takes over the freed space.
            if (!showSaveHeaderRow)
            {
                int userGridBottom = userHeadingsGrid1.Bottom;
                userInputControl1.Height = 0;
                userHeadingsGrid1.Location = new System.Drawing.Point(0, 0);
                userHeadingsGrid1.Height = userGridBottom;
            }
            userHeadingsGrid1.InitializeUserGrid();

            // Handlers are attached before the grids are added to headingsList and initialized, so
            // the user grid is wired up before the standard grids are populated.
            AddEvents();

            headingsList.Add(quoteListHeadingsGrid);
            headingsList.Add(otherHeadingsGrid);

            InitializeStandardHeadings();
        }

        #endregion

        #region private functions

        private void AddEvents()
        {
            // Detaching first means repeated calls leave exactly one subscription per event.
            RemoveEvents();

            userInputControl1.okButton.Click += SaveButton_Click;
            userInputControl1.ultraTextEditor1.KeyUp += ultraTextEditor1_KeyUp;

            userHeadingsGrid1.OnInsertUserHeading += userHeadingsGrid1_OnInsertUserHeading;
            userHeadingsGrid1.OnDeleteUserHeading += userHeadingsGrid1_OnDeleteUserHeading;
            userHeadingsGrid1.OnRenameUserHeading += userHeadingsGrid1_OnRenameUserHeading;
            userHeadingsGrid1.OnUpdateTable += userHeadingsGrid1_OnUpdateTable;

        }

        private void RemoveEvents()
        {
            userInputControl1.okButton.Click -= SaveButton_Click;
            userInputControl1.ultraTextEditor1.KeyUp -= ultraTextEditor1_KeyUp;

            userHeadingsGrid1.OnInsertUserHeading -= userHeadingsGrid1_OnInsertUserHeading;
            userHeadingsGrid1.OnDeleteUserHeading -= userHeadingsGrid1_OnDeleteUserHeading;
            userHeadingsGrid1.OnRenameUserHeading -= userHeadingsGrid1_OnRenameUserHeading;
            userHeadingsGrid1.OnUpdateTable -= userHeadingsGrid1_OnUpdateTable;
        }

        private void InitializeStandardHeadings()
        {
            // Rebuilds both standard grids from their heading groups; it runs again after each
            // user-heading insert.
            quoteListHeadingsGrid.InitializeGrid("QuoteList");
            otherHeadingsGrid.InitializeGrid("Other");

            foreach (StandardHeadingsGrid heading in headingsList)
            {
                // The -=/+= pair keeps a single handler per grid however often this runs.
                heading.OnUpdateTable -= standardHeadingsGrid_OnUpdateTable;
                heading.OnUpdateTable += standardHeadingsGrid_OnUpdateTable;
            }
        }

        /// <summary>
        /// Called by both the Enter key and the OK button, with the name taken from the input
        /// control.
        /// </summary>
        public void SaveHeader(string userHeading)
        {
            userHeadingsGrid1.AddNewHeader(userHeading);
        }

        /// <summary>
        /// A non-empty heading rebuilds columns from a user or standard heading, as the flag says;
        /// an empty one restores the columnProperties snapshot. The user grid's update buttons are
        /// then reset with an empty name.
        /// </summary>
        private void standardHeadingsGrid_OnUpdateTable(string heading, bool userDefined)
        {
            if (UnderlyingQuotePanel != null && !string.IsNullOrEmpty(heading))
            {
                if (userDefined)
                {
                    UnderlyingQuotePanel.CreateColumnsFromUserHeading(heading, true);
                }
                else
                {
                    UnderlyingQuotePanel.CreateColumnsFromHeading(heading, true);
                }
            }
            else if (UnderlyingQuotePanel != null)
            {
                UnderlyingQuotePanel.CreateColumnsFromColumnList(columnProperties, true);
            }
            userHeadingsGrid1.InitUpdateButtons(string.Empty);
        }

        /// <summary>
        /// Same logic as the standard-grid handler, but always treats the heading as user-defined
        /// and afterwards resets only the QuoteList grid's update buttons.
        /// </summary>
        private void userHeadingsGrid1_OnUpdateTable(string heading)
        {
            if (userHeadingsGrid1.UnderlyingQuotePanel != null && !string.IsNullOrEmpty(heading))
            {
                UnderlyingQuotePanel.CreateColumnsFromUserHeading(heading, true);
            }
            else if (UnderlyingQuotePanel != null)
            {
                UnderlyingQuotePanel.CreateColumnsFromColumnList(columnProperties, true);
            }
            quoteListHeadingsGrid.InitUpdateButtons(string.Empty);
        }

        private void userHeadingsGrid1_OnInsertUserHeading(string userHeading)
        {
            userHeadingsGrid1.AddNewRow(userHeading);
            // Re-initializes both standard grids after the row is added to the user grid.
            InitializeStandardHeadings();
        }

        void userHeadingsGrid1_OnRenameUserHeading(string oldUserHeadingName, string newUserHeadingName)
        {
            // The rename goes to the user grid and to both standard grids, so standard entries
            // that refer to the old user name follow the new one.
            userHeadingsGrid1.RenameRow(oldUserHeadingName, newUserHeadingName);
            quoteListHeadingsGrid.RenameUserHeading(oldUserHeadingName, newUserHeadingName);
            otherHeadingsGrid.RenameUserHeading(oldUserHeadingName, newUserHeadingName);
        }

        /// <summary>
        /// Returns true when the heading was deleted and false when the user declined to delete a
        /// heading that a standard grid still uses.
        /// </summary>
        bool userHeadingsGrid1_OnDeleteUserHeading(string userHeading)
        {
            var isUsedAsStandardHeading = false;
            foreach (StandardHeadingsGrid heading in headingsList)
            {
                isUsedAsStandardHeading = heading.IsUserHeadingAsStandard(userHeading);
                // Stops at the first grid that uses the heading, so a later grid returning false
                // cannot clear the flag.
                if (isUsedAsStandardHeading) break;
            }

            if (isUsedAsStandardHeading)
            {
                DialogResult res = ThemeMessageBox.ShowQuery(this, string.Format(AppUtils.Translations["SAVE_HEADER.Tabellenvorlage löschen"], userHeading));
                // Confirming with OK clears the flag, so the delete goes ahead anyway.
                if (res == DialogResult.OK)
                    isUsedAsStandardHeading = false;
            }

            if (!isUsedAsStandardHeading)
            {
                // Removes the heading from the HeadingsManager singleton and from the user grid,
                // then renames it to an empty string in both standard grids to clear their
                // references.
                HeadingsManager.HeadingsManager.Instance.DeleteUserHeadingsByName(userHeading);
                userHeadingsGrid1.DeleteHeader(userHeading);
                quoteListHeadingsGrid.RenameUserHeading(userHeading, "");
                otherHeadingsGrid.RenameUserHeading(userHeading, "");
                return true;
            }

            return false;
        }

        #endregion

        private void buttonOK_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // These handlers are removed and the grids and painters disposed whatever the
            // disposing flag is; only components depends on that flag.
            RemoveEvents();
            foreach (StandardHeadingsGrid grid in headingsList)
            {
                grid.OnUpdateTable -= standardHeadingsGrid_OnUpdateTable;
                grid.Dispose();
            }
            headingsList.Clear();
            if (userHeadingsGrid1 != null)
            {
                userHeadingsGrid1.Dispose();
                userHeadingsGrid1 = null;
            }
            if (painterCollection != null)
            {
                painterCollection.Dispose();
                painterCollection = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IConfigDialogControl Members

        public void ButtonClicked(string buttonId)
        {
        }

        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get
            {
                // A new array holding only the Ok button is built on every read.
                return new []
                {
                    CustomButtonDefinition.Ok
                };
            }
        }


        public void CheckChanged(bool isChecked)
        {
        }

        public IAppearance ConfigAppearance
        {
            set
            {

                AppearanceUtil.ApplyAppearance(this, value);

                quoteListHeadingsGrid.ConfigAppearance = value;
                otherHeadingsGrid.ConfigAppearance = value;
                userHeadingsGrid1.ConfigAppearance = value;
                // The first assignment creates one Painters shared by all three grids; later
                // assignments only update its Appearance, so the grids keep the same instance.
                if (painterCollection == null)
                {
                    painterCollection = new Matrix.Painters(value);

                    quoteListHeadingsGrid.PainterCollection = painterCollection;
                    otherHeadingsGrid.PainterCollection = painterCollection;
                    userHeadingsGrid1.PainterCollection = painterCollection;
                }
                else
                {
                    painterCollection.Appearance = value;
                }
            }
        }

        #endregion

        private void ultraTabControl1_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            // The tab index is used directly as the headingsList index, relying on the order set
            // in InitializeGrids.
            headingsList[ultraTabControl1.SelectedTab.Index].Grid.PaintWholeControl();
        }
    }
}
