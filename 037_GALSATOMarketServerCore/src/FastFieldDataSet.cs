namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// The rest of FastFieldDataSet: fills the data buffer from raw message bytes.
    /// </summary>
    public partial class FastFieldDataSet
    {
        public unsafe bool SetData(byte* pSrc, int nLen)
        {
            DataLength = 0;
            AdjustDataBufferSz(nLen);
            for (int i = 0; i < nLen; i++)
                Data[i] = pSrc[i];
            DataLength = nLen;
            return true;
        }
    }
}
