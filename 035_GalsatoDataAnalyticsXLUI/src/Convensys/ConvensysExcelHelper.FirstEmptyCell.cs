/*
 * Walks rightwards along the row of symbolRange, starting one column past it, and returns the
 * first cell whose Value2, read through GetProperty1033, is null.
 */
using Galsato.DataAnalyticsXL.UI.Xls;

namespace Galsato.DataAnalyticsXL.UI.Convensys
{
    public static partial class ConvensysExcelHelper
    {
        /// <summary>
        /// The first empty cell right of the galsatoSymbol cell, in its row.
        /// </summary>
        private static Microsoft.Office.Interop.Excel.Range FindFirstEmptyCellAfterSymbolsCol(Microsoft.Office.Interop.Excel.Range symbolRange)
        {
            int column = symbolRange.Column + 1;
            // For a symbolRange in column 3 the first probe is column 4 of the same row, and each
            // address is built from the column letter and the row number.
            while (GetProperty1033(ExcelAddin.Instance.ExcelApp.Range[ExcelHelper.GetColumnLetter(column) + symbolRange.Row], "Value2") != null)
            {
                column++;
            }
            return ExcelAddin.Instance.ExcelApp.Range[ExcelHelper.GetColumnLetter(column) + symbolRange.Row];
        }
    }
}
