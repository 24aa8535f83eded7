/*
 * Plain column description that pairs a value type with a header. Constructors that leave out
 * either one default to typeof(string) and a header with empty id and text. ABasicList.AddColumn
 * later checks the type against its allowed set, so a type chosen here can still be rejected
 * there.
 */
using System;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList
{
    public class BasicListColumn : IBasicListColumn
    {
        private Type columnType;
        private IBasicListHeader header;

        public BasicListColumn()
        {
            this.ColumnType = typeof(string);
            this.Header = new BasicListHeader("", "");
        }

        public BasicListColumn(Type columnType)
        {
            this.ColumnType = columnType;
            this.Header = new BasicListHeader("", "");
        }

        public BasicListColumn(IBasicListHeader header)
        {
            this.ColumnType = typeof(string);
            this.Header = header;
        }

        public BasicListColumn(Type columnType, IBasicListHeader header)
        {
            this.ColumnType = columnType;
            this.Header = header;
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
