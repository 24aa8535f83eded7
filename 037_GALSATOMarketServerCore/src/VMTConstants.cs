namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// Layout of the 10-byte header in front of a compressed block: STX at 0, the marker byte 1
    /// at 1, the payload length at 2 and its CRC-32 at 6 (as MarketTalkParserRing reads it).
    /// </summary>
    public class VMTConstants
    {
        public const byte VMT_COMPMESSAGE_STX = ASCII.bASCII_STX;
        public const byte VMT_COMPMESSAGE_ZLIB = 1;
        public const int VMT_COMPMESSAGE_LENGTH = 2;
        public const int VMT_COMPMESSAGE_CRC = 6;
    }
}
