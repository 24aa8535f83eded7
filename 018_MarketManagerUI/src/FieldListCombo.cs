using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui {
    public class FieldListCombo : UserControl {

        #region Members

        private FieldListGridControl gridControl = new FieldListGridControl();
        private UltraTextEditor textEditor = new UltraTextEditor();

        private FieldListControlHelper popupFieldIdHelper;

        private string text;
        private String value = "";
        private bool newInit = true;
        private bool isPopup;
        private bool withHide;
        private bool initVisible = false;
        private ColumnIdsHelper columnIdsHelper;

        private const int maxDropDownItems = 20;

        public const string FieldIdColumnKey = "ID";
        public const string FieldNameColumnKey = "FIELDNAME";
        public const string FieldDescriptionColumnKey = "DESCRIPTION";
        public const string FieldMetaDataColumnKey = "MAPITEM";

        #endregion

        #region Properties

        public DataTable DataTable {
            get {
                return popupFieldIdHelper.DataTable;
            }
            set {
                popupFieldIdHelper.DataTable = value;
            }
        }

        public FieldListGridControl GridControl {
            get {
                return gridControl;
            }
        }
        #endregion

        #region Construction

        public FieldListCombo() : this(false, false, "FIELDNAME;ID", "ID;1") {
        }

        public FieldListCombo(bool isPopup, bool withHide, string columnIds, string sortedColumn) {

            this.isPopup = isPopup;
            this.withHide = withHide;

            SetColumnInfos(columnIds, sortedColumn);

            newInit = true;

            gridControl.AutoFitStyle = this.isPopup ? AutoFitStyle.None : AutoFitStyle.ResizeAllColumns;

            gridControl.ValueColumnKey = FieldIdColumnKey;
            gridControl.DisplayColumnKey = FieldNameColumnKey;

            if (!isPopup) {
                textEditor.Dock = DockStyle.Top;
                gridControl.Dock = DockStyle.Fill;

                Controls.Add(gridControl);
                Controls.Add(textEditor);
            }

            popupFieldIdHelper = new FieldListControlHelper(textEditor, gridControl, this.isPopup, withHide);
            popupFieldIdHelper.OnValueChanged += popupFieldIdHelper_OnValueChanged;

            popupFieldIdHelper.SourceControl.VisibleChanged += SourceControl_VisibleChanged;

            popupFieldIdHelper.OnDataSourceChanged += popupFieldIdHelper_OnDataSourceChanged;
        }

        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);

            if (popupFieldIdHelper != null && isPopup) {
                popupFieldIdHelper.SourceControl.Parent = this;
                popupFieldIdHelper.SourceControl.Size = this.Size;
                popupFieldIdHelper.SourceControl.Location = new Point(0, 0);
            }
            if (!isPopup && gridControl.Columns.Count > 0) {
                gridControl.SetColumnWidth(FieldIdColumnKey, 50);
                gridControl.SetColumnWidth(FieldNameColumnKey, gridControl.Width - 19 - 50);
                
                
            }
        }

        #region Events

        private void SourceControl_VisibleChanged(object sender, EventArgs e) {
            if (!popupFieldIdHelper.SourceControl.Visible && !initVisible) {
                this.OnLeave(e);
            }
        }

        private void popupFieldIdHelper_OnValueChanged(string value1, string text1, string userText) {
            if (value1 != null) {
                value = value1;
                text = text1;
            }
            else {
                value = null;
                text = null;
            }
            this.OnLeave(new EventArgs());
        }

        #endregion

        private void popupFieldIdHelper_OnDataSourceChanged(FieldListGridControl gridControl) {
            if (newInit) {
                newInit = false;

                foreach (var col in this.gridControl.Columns) {
                    col.Header.Caption = AppUtils.Translations[col.Key];
                }

                //Positionen und Sichtbarkeit
                columnIdsHelper.InitColumns(this.gridControl.Columns);

                // MetaData-Column verstecken
                this.gridControl.Columns[FieldMetaDataColumnKey].Hidden = true;

                this.gridControl.Columns[FieldIdColumnKey].SortComparer = new FieldIdComparer(null);

                List<UltraGridColumn> toolTippedColumns = new List<UltraGridColumn>();
                foreach (var col in this.gridControl.Columns) {
                    if (!col.Hidden) {
                        toolTippedColumns.Add(col);
                    }
                }

                this.gridControl.SetToolTippedColumns(toolTippedColumns.ToArray());
            }
        }

        public void SetColumnInfos(string columnIds, string sortedColumn) {
            columnIdsHelper = new ColumnIdsHelper(columnIds, sortedColumn);
        }

        public void ApplyAppearance(IAppearance appearance) {
            popupFieldIdHelper.ApplyAppearance(appearance);
        }

        public void SetFieldList(List<String> fields) {
            this.DataTable = GetTable(fields != null ? fields.ToArray() : null);
        }

        public DataTable GetTable(String[] fields) {
            DataTable table = new DataTable();
            table.Columns.Add(FieldIdColumnKey);
            table.Columns.Add(FieldNameColumnKey);
            table.Columns.Add(FieldDescriptionColumnKey);
            table.Columns.Add(FieldMetaDataColumnKey, typeof(FieldMetaData));

            for (int i = 0; i < table.Columns.Count; i++) {
                table.Columns[i].ReadOnly = true;
            }

            List<FieldMetaData> list = GetVisibleToUserFieldMetaData(fields);

            foreach (var md in list) {
                table.Rows.Add(md.Id, md.Name, md.Description, md);
            }
            return table;
        }

        public bool TryValueAndText(out string value1, out string text1) {
            value1 = value;
            text1 = text;
            return !string.IsNullOrEmpty(value);
        }

        public void SetDataSource() {
            popupFieldIdHelper.SetDataSource();
        }

        public UltraGridCell GetCellFromPoint(Point point) {
            return gridControl.GetCellFromPoint(point);
        }

        public void ShowPopup() {
            initVisible = true;
            popupFieldIdHelper.ShowPopup();
            initVisible = false;
        }

        public void SelectField(String fieldId) {
            popupFieldIdHelper.SelectRow(fieldId, true);
        }

        public String GetText() {
            return text;
        }

        public int GetSourceControlHeight() {
            return popupFieldIdHelper.SourceControl.Height;
        }

        public bool HasValue(String searchString) {
            return popupFieldIdHelper.HasValue(searchString);
        }

        public Point GetPopupFormLocation() {
            return popupFieldIdHelper.GetPopupFormLocation();
        }

        public void InitSettings(string columnIdsKey, string sortColumnKey) {
            if (this.gridControl != null && this.gridControl.Columns != null) {
                AppUtils.Settings[columnIdsKey] = columnIdsHelper.GetColumnsKey(this.gridControl.Columns);
                AppUtils.Settings[sortColumnKey] = columnIdsHelper.GetSortColumnString(this.gridControl.Columns);
            }
        }

        #region Props

        public FieldMetaDataList SelectedFieldMetaDatas {
            get {
                FieldMetaDataList selectedStIt = new FieldMetaDataList();

                foreach (int index in gridControl.SelectedRowIds) {

                    object obj = gridControl.Grid.Rows[index].Cells[FieldMetaDataColumnKey].Value;
                    if (obj is FieldMetaData) {
                        selectedStIt.Add(obj as FieldMetaData);
                    }
                }
                return selectedStIt;
            }
        }

        public override string Text {
            get {
                return this.textEditor.Text;
            }

            set {
                this.textEditor.Text = value;
            }
        }
        #endregion

        #region Helper

        public static List<FieldMetaData> GetVisibleToUserFieldMetaData() {
            return GetVisibleToUserFieldMetaData(null);
        }

        public static List<FieldMetaData> GetVisibleToUserFieldMetaData(String[] fieldIds) {
            List<FieldMetaData> list = new List<FieldMetaData>();

            foreach (var metaData in MainUi.Instance.DataCore.FieldServer.FieldCache.MetaData) {

                if (fieldIds == null || Array.IndexOf(fieldIds, metaData.Id) > -1) {

                    if (metaData != null && metaData.Id != null && metaData.Id.Length > 0 && metaData.VisibleToUser && !String.IsNullOrEmpty(metaData.Name)) {

                        list.Add(metaData);
                    }
                    else {
#if DEBUG
                        System.Diagnostics.Debug.WriteLine("this.metaData.VisibleToUser: " + (metaData != null ? metaData.VisibleToUser + " Name: " + metaData.Name : "metaData==null"));
#endif
                    }
                } else {
#if DEBUG
                    System.Diagnostics.Debug.WriteLine("nicht gefunden: " + (metaData != null ? metaData.Id : "") + "___" + (metaData != null ? metaData.Name : ""));
#endif
                }
            }
            if (fieldIds != null) {
                foreach (var fieldId in fieldIds) {
                    bool fidFoundInMetaData = false;
                    foreach (var fm in MainUi.Instance.DataCore.GetFieldMetaData()) {
                        if (fm.Id == fieldId) {
                            fidFoundInMetaData = true;
                            break;
                        }
                    }
                    if (fidFoundInMetaData == false) {
                        AppUtils.Logger.Info("Field gibt es nicht in MetaData: " + fieldId);
                    }
                }
            }

            return list;
        }

        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing) {

            if (popupFieldIdHelper != null) {
                popupFieldIdHelper.OnValueChanged -= popupFieldIdHelper_OnValueChanged;
                popupFieldIdHelper.SourceControl.VisibleChanged -= SourceControl_VisibleChanged;
                popupFieldIdHelper.OnDataSourceChanged -= popupFieldIdHelper_OnDataSourceChanged;

                popupFieldIdHelper.Dispose();
                popupFieldIdHelper = null;
            }
            if (gridControl != null) {
                gridControl.Dispose();
                gridControl = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Delegates


        public delegate void CloseComboHandler(bool resumeValue);

        #endregion

        #endregion
    }
}
