/*
 * Abstract base for a list row that just holds its list of cells. The list reference is stored as
 * given, and the hash code stays the object's own, which ABasicList.ContainsRowData compares.
 */
using System.Collections.Generic;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList
{
    internal abstract class ABasicListDataRow : IBasicListDataRow
    {
        private List<IBasicCell> rowData;

        public List<IBasicCell> RowData
        {
            get { return rowData; }
            set { rowData = value; }
        }

        protected ABasicListDataRow()
        {

        }

        public ABasicListDataRow(List<IBasicCell> rowData)
        {
            RowData = rowData;
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


    }
}
