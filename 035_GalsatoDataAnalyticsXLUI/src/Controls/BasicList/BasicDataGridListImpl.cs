/*
 * List variant for grid display that adds a delete-column index and overrides FilterIndices so
 * that it walks the columns as BasicDataGridColumn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList
{
    public class BasicDataGridListImpl :BasicListImpl
    {
        private Type DEFAULT_COLUMN_TYPE = typeof(string);

        private int indexDeleteColumn = -1;

        public int IndexDeleteColumn
        {
            get { return indexDeleteColumn; }
            set 
            {
                if (indexDeleteColumn > this.ColumnCount()) throw new BasicListConfigurationException("Index for delete column out of range.");
                indexDeleteColumn = value;                
            }
        }

        public BasicDataGridListImpl()
        {

        } 
        /// <summary>
        /// Returns the positions of columns whose ColumnType equals t exactly; columns (string,
        /// int, string) with t = string give {0, 2}. Each column is cast to BasicDataGridColumn
        /// during the loop.
        /// </summary>
        public override int[] FilterIndices(Type t)
        {
            List<int> indicies = new List<int>();
            int index = 0;
            foreach(BasicDataGridColumn column in this.Columns)
            {
                if(column.ColumnType.Equals(t))
                {
                    indicies.Add(index);
                }
                index++;
            }
            return indicies.ToArray();
        }
    }
}
