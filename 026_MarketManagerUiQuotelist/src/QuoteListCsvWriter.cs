/*
 * Exports a quote panel's grid to a CSV file. The file starts with a line of column titles,
 * followed by one line per value row with each cell's displayed text and one line per text row.
 * Columns appear in their visible order, and the separator comes from the CsvWriter base. Write
 * logs any exception and returns false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Raldator.Common.Data;
using Raldator.Common.Data.Util.IO;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;
using MarketManager.Ui.Quotelist.Columns;

namespace MarketManager.Ui.Quotelist
{
    /// <summary>
    /// This class writes csv-Files for the Quotelist
    /// </summary>
    public class QuoteListCsvWriter : CsvWriter
    {
        public QuoteListCsvWriter()
            : base()
        {
            this.ignoreString = "#";
            // UTF-8 that writes a byte-order mark and throws on invalid characters instead of
            // replacing them.
            this.encoding = new UTF8Encoding(true, true);
        }

        /// <summary>
        /// Writes the given QuotePanel into csv-file
        /// </summary>
        /// <param name="quotePanel">QuotePanel which should be written</param>
        /// <param name="location">location of the new csv file</param>
        /// <returns>true when written, false with exceptions</returns>
        public bool Write(QuotePanel quotePanel, string location,
            DataSeriesDisplayModificationMode displayModificationMode)
        {
            bool returnValue = true;

            try
            {
                // GetDirectoryName gives null or empty for a bare file name, and no directory is
                // then created.
                string directoryName = Path.GetDirectoryName(location);
                // A bare file name gives no directory part, and then no directory is created.
                if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }

                // An existing file at the location is overwritten, not appended to.
                using (StreamWriter streamWriter = new StreamWriter(location, false, encoding))
                {
                    //Columns
                    List<QuoteListColumn> columnList = new List<QuoteListColumn>();

                    foreach (Column column in quotePanel.GridControl.Columns)
                    {
                        columnList.Add(column as QuoteListColumn);
                    }

                    //Die Columns nach Position der Column sortieren
                    columnList.Sort((left, right) =>
                    {
                        return left.VisibleIndex.CompareTo(right.VisibleIndex);
                    });

                    string titleLine = "";
                    foreach (QuoteListColumn quoteListColumn in columnList)
                    {
                        // Each title is followed by the separator, so every line ends with one;
                        // titles A and B with separator "," give "A,B,".
                        titleLine += quoteListColumn.Title + this.separator;
                    }
                    streamWriter.WriteLine(titleLine);

                    //Rows
                    foreach (Row row in quotePanel.GridControl.HeaderRows)
                    {
                        string rowText = "";
                        if (row is QuotelistValueRow)
                        {
                            QuotelistValueRow valueRow = row as QuotelistValueRow;
                            foreach (QuoteListColumn quoteListColumn in columnList)  
                            {
                                // The column's cell viewer supplies the text, so exported values
                                // carry the same formatting as the display.
                                rowText += (quoteListColumn.CellViewerManager as BaseCellViewer).GetCellText(valueRow.Cells[quoteListColumn.Index]) + this.separator;                                
                            }
                            streamWriter.WriteLine(rowText);                                    
                        }

                        if (row is QuotelistTextRow)
                        {
                            // A text row becomes a single field holding its text, followed by one
                            // separator.
                            streamWriter.WriteLine((row as QuotelistTextRow).Text + this.separator);
                        }
                    }
                } 
            }
            catch (Exception ex)
            {
                // Failures anywhere above, including directory creation and opening the file, end
                // up here; the method then returns false.
                AppUtils.Logger.Info("Beim Schreiben der QuoteList-CSV-Datei ist ein Fehler aufgetreten: ");
                AppUtils.Logger.Info(ex.Message);
                returnValue = false;
            }

            return returnValue;
        }
    }
}
