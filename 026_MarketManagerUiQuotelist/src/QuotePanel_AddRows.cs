using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Extension;
using MarketManager.Ui.Quotelist.Rows;
using System;
using System.Collections.Generic;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist
{
    public partial class QuotePanel
    {
        /// <summary>
        /// Fügt ein oder mehrere Zeilen in die Quotelist ein.
        /// </summary>
        /// <param name="rowList"></param>
        /// <param name="rowIndex"></param>
        protected internal void AddRows(List<Row> rowList, int rowIndex)
        {
            // Both grids stay in init mode until every row is added, so layout runs once at the
            // end instead of once per row.
            this.gridControl.BeginInit();
            this.headerGrid.BeginInit();

            // -1 means append after the last existing row.
            if (rowIndex == -1)
            {
                rowIndex = this.gridControl.HeaderRows.Count;
            }

            // Field add and remove stay suspended for the whole batch and are resumed before
            // EndInit; every path through the loop reaches the resume because exceptions are
            // caught per row.
            this.Fields.SuspendAddRemove();


            foreach (var row in rowList)
            {
                try
                {
                    // A multi-instrument row expands into one value row per non-empty instrument,
                    // each inserted after the previous one, so they keep the order of the list.
                    if (row is MultiQLValueRow)
                    {
                        var mi = (row as MultiQLValueRow).MultiInstruments;
                        rowIndex--;

                        foreach (string instrument in mi)
                        {
                            if (!String.IsNullOrEmpty(instrument))
                            {
                                // dabei bitte mit FieldSubscribing ausschalten
                                QuotelistValueRow tmpRow = this.AddNewRow(false, ++rowIndex);
                                tmpRow.Instrument = instrument;
                                AssignRowCellFields(tmpRow);
                            }
                        }
                    }
                    else if (row is QuotelistValueRow)
                    {
                        string instrument = (row as QuotelistValueRow).Instrument;

                        // A value row is always inserted, but only a non-empty instrument gets its
                        // cells assigned and subscribed; an empty one stays a blank row.
                        var newRow = this.AddNewRow(false, rowIndex);
                        // dabei bitte mit FieldSubscribing ausschalten

                        if (!String.IsNullOrEmpty(instrument))
                        {
                            // wenn es aber ein ValueRow ist soll auch das Instrument zugeordnet werden
                            newRow.Instrument = instrument;

                            // zuordnen und abonnieren der row
                            AssignRowCellFields(newRow);
                        }
                    }

                    else if (row is QuotelistTextRow)
                    {
                        // die Texte auch einfügen
                        QuotelistTextRow newRow = InsertTextRow(false, rowIndex);
                        newRow.Initialize(row as QuotelistTextRow);
                    }
                    else if (row is QuotelistSpacerRow)
                    {
                        //die Spacer auch einfügen
                        QuotelistSpacerRow newRow = InsertSpacerRow(false, rowIndex);
                    }
                }
                catch (Exception ex)
                {
                    // bei fehlern soll nur informiert aber mit der  Verarbeitung fortgefahrgen werden
                    // QLs sollen deserialisert werden auch wenn die Titel nicht mehr passen oder der Titel nicht mehr existiert..
                    AppUtils.Logger.Info(ex);
                }

                // The index advances once per source row, even when that row failed; an expanded
                // row advances it once per inserted row.
                rowIndex++;
            }

            this.Fields.ResumeAddRemove();

            this.gridControl.EndInit();
            this.headerGrid.EndInit();

            // Runs after EndInit so the height is computed from the final row count.
            SetControlHeightAndPosition();
        }


        // Using the headerelements we can deserialize either header or footer
        protected void HeaderAndFooterDeserialize(Serialize.HeaderAndFooterElement headerElement, Serialize.HeaderAndFooterElement footerElement)
        {
            // Header and footer are restored only when text rows are allowed; otherwise both are
            // left as they are.
            if (null != headerElement && canTextRowBeEnabled)
            {

                DeserializeHeaderOrFooter(headerElement, headerControl);

                // The fixed header copies the appearance that was just deserialized, so it must
                // come after DeserializeHeaderOrFooter.
                headerControlFix.UserAppearanceSettings = headerControl.UserAppearanceSettings;

                isHeaderPresent = headerElement.Visible;

                // An invisible header keeps its control but collapses it to zero height, so layout
                // code can still reference it.
                if (!isHeaderPresent)
                {
                    this.headerControl.Height = 0;
                }
                else
                {
                    // The control and its splitter are added to Controls together; the splitter
                    // belongs to the control added just before it.
                    this.Controls.Add(this.headerControl);
                    this.Controls.Add(this.topSplitter);
                    this.headerControl.Visible = true;
                    // Optimize Header

                    if (IsParentDZIndexList)
                    {
                        this.headerControl.OptimizeSize();
                    }
                }
            }

            if (null != footerElement && canTextRowBeEnabled)
            {
                DeserializeHeaderOrFooter(footerElement, footerControl);

                isFooterPresent = footerElement.Visible;
                if (!isFooterPresent)
                {
                    this.footerControl.Height = 0;
                }
                else
                {
                    this.Controls.Add(this.footerControl);
                    this.Controls.Add(this.bottomSplitter);
                    this.footerControl.Visible = true;

                    // Optimize Footer
                    if (IsParentDZIndexList)
                    {
                        this.footerControl.OptimizeSize();
                    }
                }
            }
        }
    }
}
