namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// Object status codes of a back end, mapped to request statuses by MarketTalkUtils.
    /// </summary>
    public enum EnumMTObjectStatus
    {
        MTOBJSTS_SUCCESS = 0,
        MTOBJSTS_INVALID_CMD,
        MTOBJSTS_LOGON_REQUIRED,
        MTOBJSTS_NOT_FOUND,
        MTOBJSTS_NOT_SUPPORTED,
        MTOBJSTS_MAX_RSRC_EXCEED,
        MTOBJSTS_ALREADY_EXISTS,
        MTOBJSTS_NOT_INUSE,
        MTOBJSTS_INTERNAL_ERR,
        MTOBJSTS_PERMISSION_ERR,
        MTOBJSTS_SHIFT_CONNECT_ERR,
        MTOBJSTS_SHIFT_REG_ERR,
        MTOBJSTS_SHIFT_TIMEOUT,
        MTOBJSTS_THROTTLE_ERR,
        MTOBJSTS_PERMISSIONED_SYMBOL_ERROR,
        MTOBJSTS_PERMISSIONED_EXCHANGE_ERROR,
        MTOBJSTS_PERMISSIONED_SECTYPE_ERROR
    }
}
