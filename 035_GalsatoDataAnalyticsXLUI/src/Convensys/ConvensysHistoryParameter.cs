namespace Galsato.DataAnalyticsXL.UI.Convensys
{
    /// <summary>
    /// The positions of galsatoConvHistory's arguments (fromYear, toYear, fieldId, period, sort,
    /// insertName, insertIsin, insertLastPrice, clearRow, shortFormula).
    /// </summary>
    public enum ConvensysHistoryParameter
    {
        YearFrom,
        YearTo,
        KeyDataId,
        Period,
        Sort,
        InsertName,
        InsertIsin,
        InsertLastPrice,
        ClearRow,
        ShortFormula
    }
}
