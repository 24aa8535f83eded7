namespace MarketManager.Data.Search
{
    /// <summary>
    /// Differs from News.Terms.Operator; qualify the namespace when both are imported.
    /// </summary>
    public enum Operator
    {
        Unknown,

        LowerThan,

        GreaterThan,

        LowerEquals,

        GreaterEquals,

        Equals
    }

    /// <summary>
    /// Unknown = 1, YearCountFuture = 2 and GreaterThanNull = 4, so 3 is unused and 0 has no name.
    /// The members after it continue from 5.
    /// </summary>
    public enum SearchField
    {
        Unknown = 1,
        YearCountFuture,
        GreaterThanNull = 4,
        EqualsValue,
        StartEndSingleSelect,
        MonthCount,
        StartEndDateFormat,
        SingleSelectPari,
        SingleSelectAmerican,
        SingleSelectDateFormat,
        SingleSelectCallPut,
        YearCountPast,
        OnlyDZBANK,
        OnlyWGZBANK,
        EqualsValuePIB,
        WebSimCategory,
        DateTimeNowPlus200Years,
        InvertBoolValue
    }

    /// <summary>
    /// Starts at 1, so Day1 = 2 and RtsAnaTecn = 29; 0 has no name.
    /// </summary>
    public enum InputValue
    {
        Unknown = 1,
        Day1,
        Day2,
        Day3,
        Week1,
        Week2,
        Week3,
        Month1,
        Month2,
        Month3,
        Month6,
        Year1,
        Year2,
        Year3,
        Year4,
        OverPari,
        UnderPari,
        Pari,
        Call,
        Put,
        IsAmerican,
        Today,
        Yesterday,
        IsEurope,
        RtsAnaFond,
        RtsStrategie,
        RtsFatEff,
        RtsTradIntra,
        RtsAnaTecn
    }
}
