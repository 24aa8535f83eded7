/*
 * Writes values as text into a row's cell for a given column. The date, double and long overloads
 * use the column's own format string when one is set, fall back to a per-type default otherwise,
 * and then pass the result to the string overload. Every overload does nothing when the column is
 * null, and the string overload also does nothing when the row has no cell for that column.
 */
using System;
using MarketManager.Data.Fields;
using MarketManager.Ui.Matrix.TimeAndSales;

namespace MarketManager.Ui.Matrix.Octopus
{
    #region CellHelper

    internal class CellHelper
    {
        #region construction

        private CellHelper()
        {
        }
        #endregion

        #region methods    
    
        /// <summary>
        /// A null value is stored as an empty string, so a cell's text is never set to null here.
        /// </summary>
        static public void SetText(Row row, ColumnHeader column, string value)
        {
            if (column != null)
            {
                ValueCell cell = row.GetCellForColumn(column);

                if (cell != null)
                {
                    cell.Text = value ?? String.Empty;
                }
            }
        }

        /// <summary>
        /// Returns null when the column has no ColumnProperty; callers treat a null and an empty
        /// format alike. The column must not be null, which each caller checks first.
        /// </summary>
        static private string GetFormat(ColumnHeader column)
        {
            string result = null;

            var columnProperty = column.ColumnProperty;
            if (columnProperty != null)
            {
                result = columnProperty.Format;
            }

            return result;
        }

        static public void SetText(Row row, ColumnHeader column, DateTime value, DateTimeField.DateTimeDisplayType dateTimeDisplayType)
        {
            if (column != null)
            {
                var format = GetFormat(column);
                string text;
                // A format set on the column takes precedence over the display type passed in by
                // the caller.
                if (! String.IsNullOrEmpty(format))
                {
                    text = DateTimeField.GetString(value, format, false);
                }
                else
                {
                    text = DateTimeField.GetString(value, dateTimeDisplayType);
                }
                
                // Routes through the string overload so the missing-cell and null handling lives
                // in one place.
                SetText(row, column, text);
            }
        }

        static public void SetText(Row row, ColumnHeader column, double value)
        {
            if (column != null)
            {
                var format = GetFormat(column);
                string text;
                if (! String.IsNullOrEmpty(format))
                {
                    // The column's format string overrides the default two-argument rendering used
                    // in the else branch.
                    text = DoubleField.GetString(value, format, false, false);
                }
                else
                {
                    text = DoubleField.GetString(value, 2);
                }

                SetText(row, column, text);
            }
        }

        static public void SetText(Row row, ColumnHeader column, long value)
        {
            if (column != null)
            {
                var format = GetFormat(column);
                string text;
                if (! String.IsNullOrEmpty(format))
                {
                    text = IntegerField.GetString(value, format, false);
                }
                else
                {
                    // Without a column format, the plain IntegerField rendering is used.
                    text = IntegerField.GetString(value);
                }

                SetText(row, column, text);
            }
        }
        #endregion
    }
    #endregion
}
