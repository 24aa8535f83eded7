/*
 * Looks up a table column by field id. An instance wraps the id and exposes a predicate that
 * compares each column's FieldId with it, and GetColumn passes that predicate to the table's
 * column list Find.
 */
using System;
using MarketManager.Ui.Matrix.TimeAndSales;
using System.Windows.Forms;

namespace MarketManager.Ui.Matrix.Octopus
{
    #region ColumnHelper

    internal class ColumnHelper
    {
        #region construction

        public readonly string Id;

        public ColumnHelper(string id)
        {
            // An empty id is rejected as well as null, although both raise ArgumentNullException.
            if (String.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            this.Id = id;
        }
        #endregion

        #region properties

        public Predicate<MarketManager.Ui.Matrix.TimeAndSales.ColumnHeader> Predicate
        {
            get
            {
                // The method group becomes a Predicate delegate bound to this instance's Id.
                return this.IsMatch;
            }
        }

        #endregion

        #region methods

        #region public

        public bool IsMatch(MarketManager.Ui.Matrix.TimeAndSales.ColumnHeader column)
        {
            // Uses ordinal string equality; the column passed in must not be null.
            return column.FieldId == this.Id;
        }

        public static MarketManager.Ui.Matrix.TimeAndSales.ColumnHeader GetColumn(TableManagement table, string id)
        {
            // Builds a helper for each lookup and returns the first column whose FieldId equals
            // the id.
            return table.Columns.Find(new ColumnHelper(id).Predicate);
        }
        #endregion
        #endregion    
    }
    #endregion
}
