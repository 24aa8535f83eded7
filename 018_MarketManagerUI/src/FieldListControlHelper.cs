/*
 * Ties a text-input control to a grid list that is filtered as the user types, with the grid shown
 * either directly or inside a popup form. Each text change rebuilds the grid's table from the full
 * table, keeping rows where any column contains the typed text regardless of case, then selects an
 * exact match and shows the popup. Keys from the source control and the grid go to one handler:
 * Return and Escape raise OnValueChanged, and Up and Down move the selection. The init flag is set
 * while the popup is being shown, so the hide logic in popupContainer_VisibleChanged ignores that
 * moment.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Data;

namespace MarketManager.Ui
{
    public class FieldListControlHelper : IDisposable
    {
        private Control sourceControl;
        private FieldListGridControl gridControl;
        private PopupForm popupContainer;
        private bool isPopup = false;
        /// <summary>
        /// When true and in popup mode, the popup's visibility, focus and double-click events are
        /// hooked, so hiding the popup also hides the source control.
        /// </summary>
        private bool withHide = false;
        /// <summary>
        /// Full unfiltered table: SetDataSource filters from it and HasValue searches it.
        /// </summary>
        private DataTable allData = new DataTable();
        private int userInputColumnIndex = 1;
        public event HandleValueChanged OnValueChanged;
        public event DataSourceChangedHandler OnDataSourceChanged;
        /// <summary>
        /// True only while a popup is being shown, so that popupContainer_VisibleChanged does not
        /// hide the source control during that step.
        /// </summary>
        private bool init = false;

        /// <summary>
        /// In popup mode a PopupForm is created that hosts the grid and is anchored to the source
        /// control. Without withHide, the popup's visibility, focus and double-click events stay
        /// unhooked.
        /// </summary>
        public FieldListControlHelper(Control sourceControl, FieldListGridControl gridControl, bool isPopup, bool withHide)
        {
            this.sourceControl = sourceControl;
            this.gridControl = gridControl;
            this.isPopup = isPopup;
            this.withHide = withHide;

            this.gridControl.KeyDown += Grid_KeyDown;
            this.gridControl.OnFocusChange += gridControl_OnFocusChange;
            this.sourceControl.TextChanged += sourceControl_TextChanged;
            this.sourceControl.KeyDown += sourceControl_KeyDown;
            this.sourceControl.MouseWheel += sourceControl_MouseWheel;
            if (isPopup)
            {
                popupContainer = new PopupForm();
                if (withHide)
                {
                    popupContainer.VisibleChanged += popupContainer_VisibleChanged;
                    popupContainer.GotFocus += popupContainer_GotFocus;
                    popupContainer.DoubleClick += popupContainer_DoubleClick;
                }
                popupContainer.SourceControl = sourceControl;
                popupContainer.PopupControl = gridControl;
            }

        }

        /// <summary>
        /// Focus goes back to the source control whenever the grid reports a focus change, so
        /// typing keeps reaching the filter.
        /// </summary>
        void gridControl_OnFocusChange(object sender, EventArgs e)
        {
            sourceControl.Focus();
        }

        /// <summary>
        /// A double-click is handled as Return, so it commits the selected row.
        /// </summary>
        void popupContainer_DoubleClick(object sender, EventArgs e)
        {
            HandleKeyDown(sender, new KeyEventArgs(Keys.Return));
        }

        /// <summary>
        /// Wheel input on the source control scrolls the list: through the popup's hosted control
        /// (the grid set in the constructor), or straight to the grid when there is no popup.
        /// </summary>
        void sourceControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (popupContainer != null)
            {
                (popupContainer.PopupControl as IPopupControl).HandleMouseWheel(e);
            }
            else
            {
                gridControl.HandleMouseWheel(e);
            }
        }

        void popupContainer_GotFocus(object sender, EventArgs e)
        {
            sourceControl.Focus();
        }

        public DataTable DataTable
        {
            get
            {
                return allData;
            }
            set
            {
                allData = value;
            }
        }

        public int UserInputColumnIndex
        {
            get
            {
                return userInputColumnIndex;
            }
            set
            {
                userInputColumnIndex = value;
            }
        }

        public Control SourceControl
        {
            get
            {
                return sourceControl;
            }
            // The three handlers move from the old control to the new one, so the old control no
            // longer drives this helper and no handler is attached twice.
            set
            {
                if (sourceControl != null)
                {
                    sourceControl.TextChanged -= sourceControl_TextChanged;
                    sourceControl.KeyDown -= sourceControl_KeyDown;
                    sourceControl.MouseWheel -= sourceControl_MouseWheel;
                }
                sourceControl = value;
                if (sourceControl != null)
                {
                    sourceControl.TextChanged += sourceControl_TextChanged;
                    sourceControl.KeyDown += sourceControl_KeyDown;
                    sourceControl.MouseWheel += sourceControl_MouseWheel;
                    if (popupContainer != null)
                    {
                        popupContainer.SourceControl = sourceControl;
                    }
                }
            }
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            HandleKeyDown(sender, e);
        }

        /// <summary>
        /// Shared by both controls and by popup double-click. Up and Down change SelectedRowIndex
        /// by one, and every other key is ignored.
        /// </summary>
        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    SendValueChanged(true);
                    break;
                case Keys.Escape:
                    SendValueChanged(false);
                    break;
                case Keys.Down:
                    gridControl.SelectedRowIndex++;
                    break;
                case Keys.Up:
                    gridControl.SelectedRowIndex--;
                    break;
            }
        }

        private void sourceControl_KeyDown(object sender, KeyEventArgs e)
        {
            HandleKeyDown(sender, e);
        }

        /// <summary>
        /// Every text change refilters the grid. In popup mode it also shows the popup with init
        /// set, so the visibility change does not hide the source control.
        /// </summary>
        private void sourceControl_TextChanged(object sender, EventArgs e)
        {
            SetDataSource();
            if (isPopup)
            {
                init = true;
                popupContainer.ShowPopup();
                init = false;
            }
        }

        /// <summary>
        /// Runs only when withHide is set. Any hide of the popup outside a show, such as the one in
        /// SendValueChanged, also hides the source control.
        /// </summary>
        private void popupContainer_VisibleChanged(object sender, EventArgs e)
        {
            if (!popupContainer.Visible && !init)
            {
                sourceControl.Visible = false;
            }
        }

        public void ApplyAppearance(MarketManager.Ui.Look.IAppearance appearance)
        {
            MarketManager.Ui.Look.AppearanceUtil.ApplyAppearance(sourceControl, appearance);
            if (popupContainer != null)
            {
                MarketManager.Ui.Look.AppearanceUtil.ApplyAppearance(popupContainer, appearance);
            }
            else
            {
                Ui.Look.AppearanceUtil.ApplyAppearance(gridControl, appearance);
            }
        }

        /// <summary>
        /// Reads the position from the popup form, which exists only when the helper was built with
        /// isPopup.
        /// </summary>
        public Point GetPopupFormLocation()
        {
            return popupContainer.GetPosition();
        }

        /// <summary>
        /// Does nothing outside popup mode. Otherwise it shows the popup, makes the source control
        /// visible, and returns focus to it.
        /// </summary>
        public void ShowPopup()
        {
            if (isPopup)
            {
                init = true;
                popupContainer.ShowPopup();
                popupContainer.SetSourceControlToVisible();
                init = false;
                sourceControl.Focus();
            }
        }

        /// <summary>
        /// Nothing happens without a subscriber. Return with no selected row exits early and leaves
        /// the popup open. Escape sends three nulls. Either raise then hides the popup.
        /// </summary>
        private void SendValueChanged(bool change)
        {
            if (OnValueChanged != null)
            {
                if (change && (gridControl.SelectedRowIndex >= 0))
                {
                    string userInput = gridControl.SelectedText;
                    // userText defaults to the displayed text, but uses the value when the value
                    // contains the typed text; this check is case-sensitive, unlike the filter.
                    // For example, typing "AB" with value "ABC" and text "Alpha" gives "ABC".
                    if (gridControl.SelectedValue.Contains(sourceControl.Text))
                    {
                        userInput = gridControl.SelectedValue;
                    }
                    OnValueChanged(gridControl.SelectedValue, gridControl.SelectedText, userInput);
                }
                else if (!change)
                {
                    OnValueChanged(null, null, null);
                }
                else
                {
                    return;
                }
                if (isPopup && popupContainer != null)
                {
                    popupContainer.Hide();
                }
            }
        }

        /// <summary>
        /// Places the source control over the given control by copying its location and size. If
        /// the text changes, this raises TextChanged, which filters the list.
        /// </summary>
        public void ShowSourceControl(Control control, string text)
        {
            sourceControl.Location = control.Location;
            sourceControl.Visible = true;
            sourceControl.Size = control.Size;
            sourceControl.BringToFront();
            sourceControl.Text = text;
        }

        /// <summary>
        /// Builds a new table with the same column captions and types. A row is copied at most once
        /// when any column's string form contains the upper-cased text. An empty text keeps every
        /// row, because every string contains "". For example, "ab" keeps the row ("X1","Abc")
        /// through its second column.
        /// </summary>
        public virtual void SetDataSource()
        {
            string text = sourceControl.Text.ToUpper();
            DataTable data = new DataTable();
            foreach (var col in allData.Columns)
            {
                data.Columns.Add(((DataColumn)col).Caption, ((DataColumn)col).DataType);
            }
            foreach (DataRow row in allData.Rows)
            {
                bool has = false;
                foreach (var col in allData.Columns)
                {
                    // The has flag stops a row from being added once per matching column when
                    // several columns match.
                    if (row[(DataColumn)col].ToString().ToUpper().Contains(text) && !has)
                    {
                        data.Rows.Add(row.ItemArray);
                        has = true;
                    }
                }
            }
            this.gridControl.DataSource = data;
            // Subscribers are told only after the grid already holds the filtered table.
            if(OnDataSourceChanged!=null)
            {
                OnDataSourceChanged(gridControl);
            }
            // Selects an exact match without scrolling it to the top.
            this.SelectRow(text, false);
        }

        /// <summary>
        /// A null or empty search returns and leaves the current selection as it was. Otherwise the
        /// first row, in grid order, with any cell equal to the search text regardless of case gets
        /// selected. If nothing matches, -1 is assigned.
        /// </summary>
        public void SelectRow(string searchText, bool selectedRowAsFirstRow)
        {
            if (string.IsNullOrEmpty(searchText))
                return;
            searchText = searchText.ToUpper();
            int index = -1;
            foreach (UltraGridRow row in gridControl.Rows)
            {
                foreach (UltraGridColumn col in gridControl.Columns)
                {
                    if (row.Cells[col].Value.ToString().ToUpper() == searchText)
                    {
                        index = row.Index;
                        break;
                    }
                }
                if (index > -1)
                {
                    break;
                }
            }

            gridControl.SelectedRowIndex = index;
            if (selectedRowAsFirstRow)
            {
                gridControl.SetRowAsFirstVisibleRow(index);
            }
        }

        /// <summary>
        /// Searches the full table rather than the filtered grid, using a case-insensitive
        /// substring test, and returns true at the first hit. An empty search string returns true
        /// as soon as the table has a row and a column.
        /// </summary>
        public bool HasValue(string searchStr)
        {
            string text = searchStr.ToUpper();
            foreach (DataRow row in allData.Rows)
            {
                foreach (var col in allData.Columns)
                {
                    if (row[(DataColumn)col] != null && row[(DataColumn)col].ToString().ToUpper().Contains(text))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Detaches every handler this class added and disposes only the popup form it created.
        /// Before that, the popup's links to the source control and grid are cleared. Neither the
        /// source control nor the grid is disposed here.
        /// </summary>
        public void Dispose()
        {
            if (sourceControl != null)
            {
                sourceControl.TextChanged -= sourceControl_TextChanged;
                sourceControl.KeyDown -= sourceControl_KeyDown;
                sourceControl.MouseWheel -= sourceControl_MouseWheel;
            }
            if (gridControl != null)
            {
                gridControl.KeyDown -= Grid_KeyDown;
                gridControl.OnFocusChange -= gridControl_OnFocusChange;
            }
            if (popupContainer != null)
            {
                popupContainer.VisibleChanged -= popupContainer_VisibleChanged;
                popupContainer.GotFocus -= popupContainer_GotFocus;
                popupContainer.DoubleClick -= popupContainer_DoubleClick;
                popupContainer.SourceControl = null;
                popupContainer.PopupControl = null;
                popupContainer.Dispose();
                popupContainer = null;
            }
        }

        /// <summary>
        /// fieldId receives the grid's SelectedValue and text its SelectedText; userText is chosen
        /// in SendValueChanged. All three are null on Escape.
        /// </summary>
        public delegate void HandleValueChanged(string fieldId, string text, string userText);

        /// <summary>
        /// Receives the grid just after its DataSource has been replaced by SetDataSource.
        /// </summary>
        public delegate void DataSourceChangedHandler(FieldListGridControl gridControl);
    }

}
