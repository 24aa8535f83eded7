using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Serialize;
using System;
using System.Drawing;

namespace MarketManager.Ui.Quotelist
{
    public partial class QuotePanel
    {
        /// <summary>
        /// Restores one saved row. A row element may carry a value, text and spacer part, and each
        /// present part adds its own row at the end of the list.
        /// </summary>
        protected void AddRowFromRowElement(RowElement rowElement)
        {
            // The Graphics object is needed only to lay out text rows; the finally block disposes
            // it whatever path is taken.
            Graphics gx = CreateGraphics();

            try
            {
                if (rowElement.ValueRowElement != null)
                {
                    QuotelistValueRow row = null;
                    row = AddNewRow(false, null, rowElement.ValueRowElement.Instrument);

                    // Comments are written only when the value row was created and has at least
                    // one comment; the cell is looked up by the comment's field name.
                    if (rowElement.ValueRowElement.CommentList != null && rowElement.ValueRowElement.CommentList.Count > 0 && row != null)
                    {
                        foreach (Comment comment in rowElement.ValueRowElement.CommentList)
                        {
                            // von den CommentColumns wurden alle nicht verwendeten Spalten beim Deserialisieren entfernt, 
                            // d.h. jetzt kommen auch nur wirklich verwendete vor. Also braucht beim Zuordnen nicht nochmals unterschieden werden.	
                            row.Cells[comment.FieldName].Value = comment.Text;
                        }
                    }
                }

                // Text rows are skipped entirely when the panel does not allow them, so their
                // saved content is dropped.
                if (rowElement.TextRowElement != null && canTextRowBeEnabled)
                {
                    QuotelistTextRow textRow = InsertTextRow(false, -1);

                    //die Texte auch einfügen
                    textRow.Initialize(rowElement.TextRowElement, gx, contentAppearance as ITableTextRowAppearance);
                }

                if (rowElement.SpacerRowElement != null)
                {
                    //die Spacer auch einfügen
                    InsertSpacerRow(false, -1);
                }
            }
            catch (Exception ex)
            {
                // bei fehlern soll nur informiert aber mit der  Verarbeitung fortgefahrgen werden
                // QLs sollen deserialisert werden auch wenn die Titel nicht mehr passen oder der Titel nicht mehr existiert..
                AppUtils.Logger.Info(ex);
            }
            finally
            {
                // Any exception above is logged and swallowed, so one bad row never stops the rest
                // of the list from loading.
                if (gx != null) gx.Dispose();
            }
        }
    }
}
