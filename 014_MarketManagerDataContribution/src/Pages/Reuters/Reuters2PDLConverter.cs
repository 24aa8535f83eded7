using System;
using System.Collections.Generic;
using System.Text;


namespace MarketManager.Data.Contribution.Pages.Reuters
{
    /// <summary>
    /// Converts array of cells to a string ready to send to the feed
    /// This representation is an alternative page message for the receiver
    /// It contains additional information such as page ID, page title, page size etc.
    /// It is expected that the receiver is able to process such messages
    /// </summary>
    public class Reuters2PDLConverter
    {
        /// <summary>
        /// Builds one message: a header naming the page as pageId + ".P" with its title, then one
        /// text object per cell, then the closing tags. Values are inserted as they are, with no
        /// escaping of markup characters.
        /// </summary>
        public static string Convert(string pageId, string pageTitle, List<PageCell> cells)
        {
            StringBuilder res_header = new StringBuilder();

            StringBuilder res_body = new StringBuilder();

            res_header.AppendLine("<PDL V=1.000000>");
            res_header.AppendLine("<PH>");
            res_header.AppendLine("<PN>" + pageId + ".P</PN>");
            res_header.AppendLine("<PT>" + pageTitle + "</PT>");
            res_header.AppendLine("</PH>");

            int maxWidth = 0; 
            int maxHeight = 0;

            foreach (PageCell cell in cells)
            {
                // A null cell value is sent as an empty object of width 0 rather than being
                // skipped.
                string value = string.Empty;
                if (cell.Value != null)
                    value = cell.Value.ToString();

                maxHeight = Math.Max(maxHeight, cell.Row + 1);
                // Width is the furthest column reached by any cell's text, not the cell count, so
                // a long value near the right widens the page.
                maxWidth = Math.Max(maxWidth, cell.Column + value.Length);
                
                res_body.Append("<OB O=T");
                res_body.Append(" X=" + cell.Column);
                res_body.Append(" Y=" + cell.Row);
                res_body.Append(" W=" + value.Length);
                res_body.Append(" H=1");
                res_body.Append(" DW=" + value.Length);
                res_body.Append(" DH=1");
                
                res_body.Append(" A=0");

                res_body.AppendLine(" >" + value + "</OB>");
            }

            // page end
            res_body.AppendLine("</PB>");
            res_body.AppendLine("</PDL>");

            // The page size line is appended to the header last because it depends on the extent
            // computed over all cells. For cells at (column 2, row 0, "ABC") and (column 0, row 4,
            // "7") it gives W=5 H=5. With no cells it gives W=0 H=0.
            res_header.AppendLine("<PB W=" + maxWidth + " H=" + maxHeight + ">");

            return res_header.ToString() + res_body.ToString();
            
        }
    }
}
