namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// Message types the server end point parses apart from MTProtocol's: a list-symbol request
    /// always goes out uncompressed. Its number lies outside MTProtocol's request, response and
    /// server ranges.
    /// </summary>
    public enum VMT
    {
        PARSE_MSG_LIST_SYMBOL_REQUEST = 39
    }
}
