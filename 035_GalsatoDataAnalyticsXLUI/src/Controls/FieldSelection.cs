/*
 * Shows the selectable field definitions from the add-in's helper in two grids and lets the user
 * pick from whichever grid is active: one grid holds only YEAR-type fields with single selection,
 * the other holds all other types with multi-selection. The constructor builds both grids once.
 * Activate then picks the active grid, hides the other and clears the filter box and both
 * selections. Typing in the filter box filters the grid chosen by isHistoricalView, and the list's
 * filtered-result callback redraws that same grid and raises FieldListChangedEventHandler. Callers
 * read the choice through GetSelectedRow or GetSelectedFieldIds and check it with ValidateInput;
 * activeView stays null until Activate runs, so both getters return null before then.
 */
using Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    /// <summary>
    /// Implements IDaxlTreeControl so a host can validate and size it; isHistoricalView and
    /// activeView must point at the same grid, which Activate ensures by setting both together.
    /// </summary>
    public class FieldSelection : UserControl, IDaxlTreeControl
    {
        #region properties

        public bool IsHistoricalView => isHistoricalView;

        /// <summary>
        /// Column positions of the ID and name cells, matching the order in which
        /// InitializeFieldsControl adds columns and AddFieldsToLists adds cells.
        /// </summary>
        public const int INDEX_FIELD_ID = 0;
        public const int INDEX_FIELD_NAME = 1;

        private BasicDataGridListCtrl activeView;

        public BasicDataGridListCtrl ActiveView => activeView;

        public event FieldListChangedEventHandler FieldListChangedEventHandler;
        public event FieldSelectionEventHandler FieldSelectionEventHandler;

        // Translations
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(ConvensysDataRequestParameterPanel));
        /// <summary>
        /// Read once when the control is created; if it is null then, both grids are built without
        /// rows.
        /// </summary>
        private MineNex.Helper.ConvensysHelper cH = ExcelAddin.Instance.ConvensysHelper;
        private ComponentResourceManager res = new ComponentResourceManager(typeof(FieldSelection));
        /// <summary>
        /// Supplies the column header texts and the error messages returned by ValidateInput.
        /// </summary>
        private ComponentResourceManager translations = new ComponentResourceManager(typeof(Translations.Translations));

        /// <summary>
        /// Starts true, so SelectField, filtering and ValidateInput act on the YEAR grid until
        /// Activate is first called.
        /// </summary>
        private bool isHistoricalView = true;

        #endregion

        /// <summary>
        /// The empty initial handler lets these events be raised without a null check.
        /// </summary>
        public event EventHandler DaxlInputChanged = (e, l) => { return; };
        public event EventHandler InputSizeChanged = (e, l) => { return; };

        private delegate List<Data.FieldData> SearchByInfoEventHandler(string information);
        private delegate List<Data.FieldData> SearchByFieldIdEventHandler(int fieldId);
        private delegate List<Data.FieldData> SearchByNameAndInfoEventHandler(string str);
        private delegate List<Data.FieldData> SearchByNameEventHandler(string name);

        private IContainer components;
        private UltraTabPageControl ultraTabPageControl1;
        private UltraPanel panelFieldSelection;
        private UltraTextEditor TB_FIELDNAME;
        /// <summary>
        /// Grid for YEAR-type fields; basicDataGridListCtrlO holds every other type.
        /// </summary>
        public BasicDataGridListCtrl basicDataGridListCtrl;
        public BasicDataGridListCtrl basicDataGridListCtrlO;
        private UltraLabel lbFieldlist;

        public FieldSelection()
        {
            // Must run first, because the two grid controls are created inside
            // InitializeComponent.
            InitializeComponent();
            // The first grid receives only YEAR-type fields and single selection, the second
            // receives all other types and multi-selection.
            InitializeFieldsControl(basicDataGridListCtrl, true);
            InitializeFieldsControl(basicDataGridListCtrlO, false);
        }

        private void InitializeFieldsControl(BasicDataGridListCtrl control, bool showHistoric)
        {
            try
            {
                control.BasicDataGridListImpl = new Controls.BasicList.BasicDataGridListImpl();
                // Column 0 holds the numeric field ID and is the unique key (IndexUniqueKey = 0),
                // so GetSelectedRow and GetSelectedFieldIds read the ID from cell 0 of a selected
                // row.
                control.BasicDataGridListImpl.AddColumn(new BasicDataGridColumn(typeof(int), new BasicListHeader("FIELD_ID", translations.GetString("CONVENSYS_FIELD_HEADER_COL_FIELDID")), DataGridViewAutoSizeColumnMode.DisplayedCells));
                control.BasicDataGridListImpl.AddColumn(new BasicDataGridColumn(new BasicListHeader("FIELD_NAME", translations.GetString("CONVENSYS_FIELD_HEADER_COL_FIELDNAME")), DataGridViewAutoSizeColumnMode.Fill));
                // The third column takes the path cell that AddFieldsToLists adds as the third
                // value of each row.
                control.BasicDataGridListImpl.AddColumn(new BasicDataGridColumn(), true);
                control.BasicDataGridListImpl.IndexUniqueKey = 0;
                if (cH != null)
                {
                    if (cH.FieldDefinitions != null)
                    {
                        // Field and Kennzahlen definitions go into the same grid, and each call
                        // applies the same YEAR split.
                        AddFieldsToLists(ExcelAddin.Instance.ConvensysHelper.FieldDefinitions.Values, control.BasicDataGridListImpl, showHistoric);
                    }
                    if (cH.KennzahlenDefinitions != null)
                    {
                        AddFieldsToLists(ExcelAddin.Instance.ConvensysHelper.KennzahlenDefinitions.Values, control.BasicDataGridListImpl, showHistoric);
                    }
                }
                // Handlers are attached after the rows are loaded; the lists of both grids share
                // OnFilteredList and FieldSelection_CellClick.
                control.BasicDataGridListImpl.OnFilteredList += new OnFilteredListEventHandler(OnFilteredList);
                control.dataGridView.CellClick += new DataGridViewCellEventHandler(FieldSelection_CellClick);
                control.dataGridView.MultiSelect = !showHistoric;
                control.RefreshGrid();
            }
            catch (BasicListConfigurationException e)
            {
                // A configuration error only shows a message box; the grid stays in whatever state
                // the failed step left it.
                MessageBox.Show(e.Message);
            }
        }

        public void Activate(bool activateHistoric)
        {
            // Runs before isHistoricalView changes, so the filter refresh that clearing the text
            // box can trigger still targets the previously active grid.
            ResetMask();
            activeView = activateHistoric ? basicDataGridListCtrl : basicDataGridListCtrlO;
            isHistoricalView = activateHistoric;
            basicDataGridListCtrl.Visible = activateHistoric;
            basicDataGridListCtrlO.Visible = !activateHistoric;
        }

        /// <summary>
        /// Gets the field data at the selected row.
        /// </summary>
        /// <returns>
        /// The field data. For an empty selection, this value is null.
        /// </returns>
        public IBasicListDataRow GetSelectedRow()
        {
            if (activeView != null && activeView.getView().SelectedRows.Count > 0)
            {
                // Only the first selected row counts; its cell 0 value is the unique key used to
                // look up the full row.
                object key = activeView.getView().SelectedRows[0].Cells[0].Value;
                return activeView.BasicDataGridListImpl.GetRow(key);
            }
            return null;
        }

        /// <summary>
        /// Gets all field IDs from the selected fields.
        /// </summary>
        /// <returns>
        /// Returns the field IDs in increasing order. If no row was selected, the return
        /// value is null.
        /// </returns>
        public List<String> GetSelectedFieldIds()
        {
            if (activeView != null && activeView.getView().SelectedRows.Count > 0)
            {
                var fieldIds = new List<String>();
                for (int i = 0; i < activeView.getView().SelectedRows.Count; i++)
                {
                    fieldIds.Add(activeView.getView().SelectedRows[i].Cells[0].Value.ToString());
                }
                // Sorting compares the IDs as strings, not numbers: IDs 9, 10 and 100 come back as
                // "10", "100", "9".
                fieldIds.Sort((l, r) => l.CompareTo(r));
                return fieldIds;
            }
            return null;
        }

        /// <summary>
        /// Select the given field in the field selection. If the field is not available,
        /// the selection stays unchanged.
        /// </summary>
        /// <param name="fieldId">the field to select</param>
        /// <returns>
        /// <c>true</c> if the field could be selected, otherwise <c>false</c>
        /// </returns>
        public bool SelectField(string fieldId)
        {
            // Uses isHistoricalView rather than activeView, so it works even before Activate has
            // been called.
            BasicDataGridListCtrl theView = isHistoricalView ? basicDataGridListCtrl : basicDataGridListCtrlO;
            if (theView.dataGridView.RowCount > 0)
            {
                // FindRowIndex returns -1 when the ID is not found; nothing then changes and false
                // is returned.
                int rowIndex = theView.BasicDataGridListImpl.FindRowIndex(fieldId);
                if (-1 != rowIndex)
                {
                    // Setting the current cell, marking the row selected and scrolling it to the
                    // top make the field both chosen and visible.
                    theView.dataGridView.CurrentCell = theView.dataGridView.Rows[rowIndex].Cells[0];
                    theView.dataGridView.Rows[rowIndex].Selected = true;
                    theView.dataGridView.FirstDisplayedScrollingRowIndex = rowIndex;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one row per selectable definition whose FieldId parses as an int, with cells for
        /// ID, translated name and path. onlyYearValues true keeps only YEAR types and false keeps
        /// every other type, so the two grids never share a row.
        /// </summary>
        private void AddFieldsToLists(IEnumerable<ConvensysFieldMapEntryMessage> fields, BasicDataGridListImpl list, bool onlyYearValues)
        {
            // TryParse overwrites this value, so the sentinel only matters in the check below: an
            // ID text of Int32.MinValue parses but is still skipped, and a failed parse gives 0
            // with parsed false.
            int fieldId = Int32.MinValue;
            if (fields != null)
            {
                foreach (ConvensysFieldMapEntryMessage fieldDefinition in fields)
                {
                    // only selectable field will be shown.
                    if (fieldDefinition.Selectable)
                    {
                        List<IBasicCell> basicCells = new List<IBasicCell>();

                        // Field Id
                        bool parsed = Int32.TryParse(fieldDefinition.FieldId, out fieldId);
                        if (parsed && fieldId != Int32.MinValue)
                        {
                            basicCells.Add(new BasicCell<int>(fieldId));

                            // Translation
                            basicCells.Add(new BasicCell<string>(ExcelAddin.Instance.ConvensysHelper.GetTranslation(fieldDefinition.FieldId)));

                            // Entity type
                            ElementType type = fieldDefinition.Type;

                            // Path
                            basicCells.Add(new BasicCell<string>(fieldDefinition.Path));

                            // The two ifs are exact opposites; for example, a YEAR definition
                            // lands only in the list built with onlyYearValues true.
                            if (onlyYearValues)
                            {
                                if (ElementType.YEAR.Equals(type))
                                        list.AddRow(new BasicListDataRow(basicCells));
                            }
                            if (!onlyYearValues)
                            {
                                if (!ElementType.YEAR.Equals(type))
                                    list.AddRow(new BasicListDataRow(basicCells));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when ValueAttribute is exactly "amount", "percent", "nr" or "qt"; the
        /// comparison is case-sensitive, and null or empty gives false.
        /// </summary>
        private bool IsValidField(ConvensysFieldMapEntryMessage fieldDefinition)
        {
            return !String.IsNullOrEmpty(fieldDefinition.ValueAttribute)
                        && (fieldDefinition.ValueAttribute.Equals("amount") || fieldDefinition.ValueAttribute.Equals("percent")
                                   || fieldDefinition.ValueAttribute.Equals("nr") || fieldDefinition.ValueAttribute.Equals("qt"));
        }

        public void ResetMask()
        {
            // Clearing the text can fire FilterValueChanged, which with an empty filter redraws
            // the grid chosen by isHistoricalView.
            TB_FIELDNAME.Value = "";
            ResetFieldSelections(basicDataGridListCtrl.dataGridView);
            ResetFieldSelections(basicDataGridListCtrlO.dataGridView);
        }

        private void ResetFieldSelections(DataGridView dv)
        {
            if (dv.Rows.Count > 0)
            {
                // Moving the current cell to row 0 and then clearing the selection leaves no row
                // selected and the grid scrolled to the top; an empty grid is left alone because
                // Rows[0] would throw.
                dv.CurrentCell = dv.Rows[0].Cells[0];
                dv.ClearSelection();
                dv.FirstDisplayedScrollingRowIndex = 0;
            }
        }

        public void SelectFirstEntryInActiveList()
        {
            if (activeView != null && activeView.dataGridView != null && activeView.dataGridView.RowCount > 0)
            {
                // Only marks row 0 as selected; it does not move the current cell or scroll.
                activeView.dataGridView.Rows[0].Selected = true;
            }
        }

        /// <summary>
        /// The lists of both grids report here, but the redraw goes to the grid chosen by
        /// isHistoricalView, not to the sender, and listeners then receive that grid.
        /// </summary>
        public void OnFilteredList(object o, FilterListeEventArgs e)
        {
            if (isHistoricalView)
            {
                basicDataGridListCtrl.RefreshGrid(e.FilteredListe);
            }
            else
            {
                basicDataGridListCtrlO.RefreshGrid(e.FilteredListe);
            }
            if (FieldListChangedEventHandler != null)
            {
                FieldListChangedEventHandler(isHistoricalView ? basicDataGridListCtrl : basicDataGridListCtrlO);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public virtual string SettingsSuffix => "_FieldSelection";

        /// <summary>
        /// Filter text is trimmed and upper-cased, so "  sales " filters with "SALES". The list
        /// does the matching over the column indices it reports for the string type. An empty or
        /// blank filter redraws the grid with RefreshGrid() instead.
        /// </summary>
        private void FilterValueChanged(object sender, EventArgs e)
        {
            string filter = TB_FIELDNAME.Text.Trim().ToUpper();
            var theView = isHistoricalView ? basicDataGridListCtrl : basicDataGridListCtrlO;
            if (!"".Equals(filter))
            {
                Type filterType = typeof(string);
                int[] filterIndices = theView.BasicDataGridListImpl.FilterIndices(filterType);
                theView.BasicDataGridListImpl.FilterList(filter, filterType, filterIndices);
            }
            else
            {
                theView.RefreshGrid();
            }
        }

        /// <summary>
        /// Forwards every cell click of either grid to FieldSelectionEventHandler, with the grid
        /// view as sender.
        /// </summary>
        private void FieldSelection_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            if (FieldSelectionEventHandler != null)
            {
                FieldSelectionEventHandler(sender, e);
            }
        }

        #region IDaxlTreeControl

        /// <summary>
        /// Nothing to commit here; the selection stays in the grids and callers read it through the
        /// getters.
        /// </summary>
        public void ApplyChanges()
        {
        }

        /// <summary>
        /// Returns an empty list when the active grid has rows and at least one of them is
        /// selected; an empty grid yields only the no-fields message, because the selection check
        /// is then skipped.
        /// </summary>
        public List<string> ValidateInput()
        {
            var errors = new List<string>();
            if (IsHistoricalView && basicDataGridListCtrl.dataGridView.RowCount == 0 || !IsHistoricalView && basicDataGridListCtrlO.dataGridView.RowCount == 0)
            {
                errors.Add(translations.GetString("CONVENSYS_NO_FIELDS_AVAILABLE"));
            }
            else if (isHistoricalView && basicDataGridListCtrl.dataGridView.SelectedRows.Count == 0 || !isHistoricalView && basicDataGridListCtrlO.dataGridView.SelectedRows.Count == 0)
            {
                errors.Add(translations.GetString("ERROR_NO_FIELD_SELECTED"));
            }
            return errors;
        }

        public bool CanApply => true;
        public bool CanAssume => false;
        public int VisibilityHeight => this.Height;
        public int VisibilityWidth => this.Width;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: both grids get BasicDataGridListImpl = null here and receive their real
        /// lists in the constructor afterwards, and the text box's ValueChanged is wired to
        /// FilterValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FieldSelection));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.panelFieldSelection = new Infragistics.Win.Misc.UltraPanel();
            this.basicDataGridListCtrl = new Galsato.DataAnalyticsXL.UI.Controls.BasicDataGridListCtrl();
            this.basicDataGridListCtrlO = new Galsato.DataAnalyticsXL.UI.Controls.BasicDataGridListCtrl();
            this.TB_FIELDNAME = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lbFieldlist = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelFieldSelection.ClientArea.SuspendLayout();
            this.panelFieldSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.basicDataGridListCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.basicDataGridListCtrlO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TB_FIELDNAME)).BeginInit();
            this.SuspendLayout();
            // 
            // panelFieldSelection
            // 
            resources.ApplyResources(this.panelFieldSelection, "panelFieldSelection");
            // 
            // panelFieldSelection.ClientArea
            // 
            this.panelFieldSelection.ClientArea.Controls.Add(this.basicDataGridListCtrl);
            this.panelFieldSelection.ClientArea.Controls.Add(this.basicDataGridListCtrlO);
            this.panelFieldSelection.ClientArea.Controls.Add(this.TB_FIELDNAME);
            this.panelFieldSelection.ClientArea.Controls.Add(this.lbFieldlist);
            this.panelFieldSelection.Name = "panelFieldSelection";
            this.panelFieldSelection.TabStop = false;
            // 
            // basicDataGridListCtrl
            // 
            this.basicDataGridListCtrl.BasicDataGridListImpl = null;
            this.basicDataGridListCtrl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.basicDataGridListCtrl.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(68)))), ((int)(((byte)(148)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Navy;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.basicDataGridListCtrl.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.basicDataGridListCtrl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Navy;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Gold;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Navy;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.basicDataGridListCtrl.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.basicDataGridListCtrl, "basicDataGridListCtrl");
            this.basicDataGridListCtrl.MultiSelect = false;
            this.basicDataGridListCtrl.Name = "basicDataGridListCtrl";
            this.basicDataGridListCtrl.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(68)))), ((int)(((byte)(148)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.basicDataGridListCtrl.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.basicDataGridListCtrl.RowHeadersVisible = false;
            this.basicDataGridListCtrl.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.basicDataGridListCtrl.TabStop = false;
            // 
            // basicDataGridListCtrlO
            // 
            this.basicDataGridListCtrlO.BasicDataGridListImpl = null;
            this.basicDataGridListCtrlO.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.basicDataGridListCtrlO.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(68)))), ((int)(((byte)(148)))));
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.basicDataGridListCtrlO.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.basicDataGridListCtrlO.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Navy;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.Gold;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.basicDataGridListCtrlO.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.basicDataGridListCtrlO, "basicDataGridListCtrlO");
            this.basicDataGridListCtrlO.Name = "basicDataGridListCtrlO";
            this.basicDataGridListCtrlO.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.Navy;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.basicDataGridListCtrlO.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.basicDataGridListCtrlO.RowHeadersVisible = false;
            this.basicDataGridListCtrlO.TabStop = false;
            // 
            // TB_FIELDNAME
            // 
            appearance1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.TB_FIELDNAME.Appearance = appearance1;
            this.TB_FIELDNAME.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.TB_FIELDNAME, "TB_FIELDNAME");
            this.TB_FIELDNAME.Name = "TB_FIELDNAME";
            this.TB_FIELDNAME.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.TB_FIELDNAME.ValueChanged += new System.EventHandler(this.FilterValueChanged);
            // 
            // lbFieldlist
            // 
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(136)))), ((int)(((byte)(197)))));
            appearance3.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(appearance3, "appearance2");
            this.lbFieldlist.Appearance = appearance3;
            resources.ApplyResources(this.lbFieldlist, "lbFieldlist");
            this.lbFieldlist.InnerBorderPadding = new System.Drawing.Size(5, 0);
            this.lbFieldlist.Name = "lbFieldlist";
            // 
            // ultraTabPageControl1
            // 
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // FieldSelection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelFieldSelection);
            this.Name = "FieldSelection";
            this.panelFieldSelection.ClientArea.ResumeLayout(false);
            this.panelFieldSelection.ClientArea.PerformLayout();
            this.panelFieldSelection.ResumeLayout(false);
            this.panelFieldSelection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.basicDataGridListCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.basicDataGridListCtrlO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TB_FIELDNAME)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
