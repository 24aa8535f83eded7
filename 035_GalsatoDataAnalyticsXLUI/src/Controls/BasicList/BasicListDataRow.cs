/*
 * Concrete row type that only stores the given cell list through the base RowData property.
 */
using System.Collections.Generic;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList
{
    internal class BasicListDataRow :ABasicListDataRow
    {

        public BasicListDataRow(List<IBasicCell> rowData)
        {
            RowData = rowData;
        }

        
    }
}
