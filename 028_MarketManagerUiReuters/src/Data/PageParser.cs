/*
 * Splits page text into lines, and each line into plain-text and link fragments. A link runs from
 * the latest '<' to the next '>' inclusive. Null or empty input yields null rather than an empty
 * PageText.
 */
using System.IO;

namespace MarketManager.Ui.Reuters.Data
{
    class PageParser
    {
        public static PageText ParsePageText(string page)
        {
            PageText pageText = null;
            if(!string.IsNullOrEmpty(page))
            {
                pageText = new PageText();
                using (StringReader sr = new StringReader(page))
                {
                    string line;
                    while((line = sr.ReadLine()) != null)
                    {
                        pageText.Add(ParsePageLine(line));
                    }
                }
            }
            return pageText;
        }

        private static PageLine ParsePageLine(string line)
        {
            PageLine pageLine = new PageLine();
            // Start of the plain text still pending since the end of the previous link.
            int lastLinkStart = 0;
            int? linkStart = null;
            for(int charIdx = 0; charIdx < line.Length; charIdx++)
            {
                // A later '<' restarts the link, so an earlier unclosed '<' stays in plain text;
                // for "a<b<c>d" the fragments are "a<b", "<c>" and "d".
                if(line[charIdx] == '<')
                {
                    linkStart = charIdx;
                }

                // A '>' with no open '<' is left in the plain text.
                if(line[charIdx] == '>' && linkStart != null)
                {
                    int linkLength = charIdx - (int) linkStart + 1;
                    string link = line.Substring((int) linkStart, linkLength);

                    // links with no content are taskbar undo buttons and should be ignored
                    if(link.Trim().Length > 0)
                    {
                        // Plain text between the previous link and this one; it is skipped when
                        // the two links are adjacent.
                        int textLength = (int) (linkStart - lastLinkStart);
                        if(textLength > 0)
                        {
                            pageLine.Add(new PageLineFragment(line.Substring(lastLinkStart, textLength), false));
                        }
                        lastLinkStart = charIdx + 1;

                        pageLine.Add(new PageLineFragment(line.Substring((int) linkStart, linkLength), true));
                        linkStart = null;
                    }
                }
            }

            // Any text after the last link, including an unclosed '<', becomes the final plain
            // fragment.
            if(lastLinkStart < line.Length)
            {
                pageLine.Add(new PageLineFragment(line.Substring(lastLinkStart), false));
            }

            return pageLine;
        }
    }
}
