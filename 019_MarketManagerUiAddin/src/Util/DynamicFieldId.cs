namespace Galsato.DataAnalyticsXL.Util
{
    /// <summary>
    /// Field ids of the market server's dynamic fields that the RTD server builds topics from. The
    /// historic value of a date is the field "100999 yyyyMMdd mode" of 013's historic field
    /// provider (HistoricFieldUtils.DynamicFieldIdPrefix).
    /// </summary>
    public enum DynamicFieldId
    {
        High = 100999
    }
}
