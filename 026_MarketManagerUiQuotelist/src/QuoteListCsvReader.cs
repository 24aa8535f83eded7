using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MarketManager.Ui.Look.Controls;
using Raldator.Common.Data.Util.IO;
using Raldator.Gdi;
using System.Windows.Forms;
using MarketManager.Core;


namespace MarketManager.Ui.Quotelist
{
    /// <summary>
    /// This class reads csv-File for the Quotelist
    /// </summary>
    public class QuoteListCsvReader : CsvReader
    {
        /// <summary>
        /// cTor
        /// </summary>
        public QuoteListCsvReader()
            : base()
        { }

        /// <summary>
        /// Loads the text of an csv-file to the give list.
        /// </summary>
        /// <param name="fileName">name of the csv file</param>
        /// <param name="texts">list to add the read lines</param>
        /// <param name="encoding">name of the encoding to display the read text</param>
        /// <param name="window">the parent window</param>
        /// <returns>true if the lines were read, 
        /// false if the lines were not read</returns>
        public bool Read(string fileName, List<string> texts, Encoding encoding,
            IWin32Window window)
        {
            bool returnValue = true;

            try
            {
                // A missing file shows a message but still returns true, with texts left
                // unchanged.
                if (File.Exists(fileName))
                {
                    using (StreamReader sr = new StreamReader(fileName, encoding))
                    {
                        while (!sr.EndOfStream)
                        {
                            texts.Add(sr.ReadLine());
                        }
                    }
                }
                else
                {
                    ThemeMessageBox.ShowInformation(window,
                        AppUtils.Translations["QUOTELIST.IMPORT_FILE_NOT_EXISTS"]);
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Beim Lesen der QuoteList-CSV-Datei ist ein Fehler aufgetreten: ");
                ThemeMessageBox.ShowInformation(window,
                    AppUtils.Translations["QUOTELIST.IMPORT_FILE_OPEN_EXCEPTION"]);
                AppUtils.Logger.Info(ex.Message);
                returnValue = false;
                // On a read error, lines already added are removed, so the caller gets either all
                // lines or none.
                texts.Clear();
            }

            return returnValue;
        }



    }
}
