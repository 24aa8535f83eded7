/*
 * Grid-view column that also works as a list column, so the same object can be added to a
 * DataGridView and to ABasicList.Columns. It keeps its own value type and header alongside the
 * DataGridViewColumn's HeaderText, which these constructors do not set.
 */
using System;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList;

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces
{
    public class BasicDataGridColumn : DataGridViewColumn, IBasicDataGridColumn, IBasicListColumn
    {
       

        private Type columnType;

        private IBasicListHeader header;

        public BasicDataGridColumn()
        {
            this.ColumnType = typeof(string);
            this.Header = new BasicListHeader("", "");
            // Constructors without a size mode set DataGridViewAutoSizeColumnMode.None, so the
            // column width does not adjust itself, whatever the grid's auto-size setting is.
            this.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        }

        public BasicDataGridColumn(Type columnType)
        {
            this.ColumnType = columnType;
            this.Header = new BasicListHeader("", "");
            this.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        }

        public BasicDataGridColumn(IBasicListHeader header)
        {
            this.ColumnType = typeof(string);
            this.Header = header;
            this.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        }

        public BasicDataGridColumn(Type columnType, IBasicListHeader header)
        {
            this.ColumnType = columnType;
            this.Header = header;
            this.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        }

        /// <summary>
        /// Overloads that take a size mode pass it straight to AutoSizeMode; a type or header left
        /// out defaults to typeof(string) and an empty header, as in the other constructors.
        /// </summary>
        public BasicDataGridColumn(Type columnType, DataGridViewAutoSizeColumnMode sizeMode)
        {
            this.ColumnType = columnType;
            this.Header = new BasicListHeader("", "");
            this.AutoSizeMode = sizeMode;
        }

        public BasicDataGridColumn(Type columnType, IBasicListHeader header, DataGridViewAutoSizeColumnMode sizeMode)
        {
            this.ColumnType = columnType;
            this.Header = header;
            this.AutoSizeMode = sizeMode;
        }

        public BasicDataGridColumn(IBasicListHeader header, DataGridViewAutoSizeColumnMode sizeMode)
        {
            this.ColumnType = typeof(string);
            this.Header = header;
            this.AutoSizeMode = sizeMode;
        }

       

        public Type ColumnType
        {
            get { return columnType; }
            set { columnType = value; }
        }


        public IBasicListHeader Header
        {
            get { return header; }
            set { header = value; }
        }
    }
}
