namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// Splits one framed message, STX header [GS body] ETX, into its header and body. A message
    /// from MarketTalkBuilder may lack the closing ETX.
    /// </summary>
    public partial class MarketTalk
    {
        protected bool ParseMessageBytes(byte[] abMsg, int nStart, int nLen)
        {
            int nEnd = nStart + nLen;
            int nIdx = nStart;
            if (nIdx < nEnd && abMsg[nIdx] == ASCII.bASCII_STX)
                nIdx++;
            if (nEnd > nIdx && abMsg[nEnd - 1] == ASCII.bASCII_ETX)
                nEnd--;

            int nHeaderEnd = nIdx;
            while (nHeaderEnd < nEnd && abMsg[nHeaderEnd] != ASCII.bASCII_GS && abMsg[nHeaderEnd] != ASCII.bASCII_SI)
                nHeaderEnd++;

            Header = new MarketTalkHeader();
            if (nHeaderEnd > nIdx)
                Header.SetData(abMsg, nIdx, nHeaderEnd - nIdx);

            int nBodyStart = (nHeaderEnd < nEnd && abMsg[nHeaderEnd] == ASCII.bASCII_GS) ? nHeaderEnd + 1 : nHeaderEnd;
            Body = (nBodyStart < nEnd) ? new MarketTalkBody(abMsg, nBodyStart, nEnd - nBodyStart) : new MarketTalkBody();

            m_fValid = true;
            return PreParseMessageFields();
        }
    }
}
