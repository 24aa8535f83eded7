/*
 * Declares three enums for search settings. Operator has ten distinct values, 0 to 9, plus alias
 * names that share those values. Parsing any alias text therefore yields a base value, and turning
 * a value back into text can give any name that has that value. SearchField and InputValue number
 * their members implicitly after their explicit starts, so inserting or removing a member shifts
 * every later number.
 */
namespace MarketManager.Data.Search
{
    /// <summary>
    /// Differs from News.Terms.Operator; qualify the namespace when both are imported.
    /// </summary>
    public enum Operator
    {
        /// <summary>
        /// Unknown is 0, the value of an unset Operator.
        /// </summary>
        Unknown,

        LowerThan,

        GreaterThan,

        LowerEquals,

        GreaterEquals,

        Equals,

        NotEqual,
        In,
        FullTextCompare,
        UnstemmedTrimmed,
        // Names under which the search (029) writes the comparisons above.
        Contains = Equals, Equal = Equals, EQ = Equals, eq = Equals, GW = Equals,
        /// <summary>
        /// Every alias adds a name, not a value: Enum.Parse of "GT" and of "Greater" both return
        /// GreaterThan, which is 2.
        /// </summary>
        Greater = GreaterThan, GT = GreaterThan,
        GE = GreaterEquals, GreaterOrEq = GreaterEquals, GreaterThanOrEqual = GreaterEquals, MoreOrEqual = GreaterEquals,
        Smaller = LowerThan, LT = LowerThan,
        SmallerEquals = LowerEquals, LE = LowerEquals, LessOrEqual = LowerEquals, LowerThanOrEqual = LowerEquals, SmallerOrEq = LowerEquals,
        LessThan = LowerThan, LessThanOrEqual = LowerEquals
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
        InvertBoolValue,
        All,
        ValoremPercentage,
        /// <summary>
        /// The upper-case members continue the count, so ALTER is 22 and WPK is 39.
        /// </summary>
        ALTER, ANALYSTENKOMMENTARE, ANLAGEHORIZONT, BND_KONVERTIBEL, CREATIONDATE, DOCUMENTDATE, DOCUMENTDATE_TODAY_OR_NEW,
        Doctype, EINSTIEGSRATIO, ERSTELLT_FILTER, FONDSTOPF, FONDSVORGABEN, HEADQUARTER, MIN_ALTER, TRADING_KIND,
        UND_AKTIVIERT, VERURSACHUNG, WPK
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
        RtsAnaTecn,
        /// <summary>
        /// Continues from 29, so ANA_FOND is 30 and ZUKÜNFTIGE_NUR_MORGEN is 58. CALL (32) and PUT
        /// (37) are values separate from Call (19) and Put (20).
        /// </summary>
        ANA_FOND, ANA_TECN, CALL, EINE_WOCHE, EIN_TAG, FAT_EFF, NICHT_NULL, PUT, SEIT_2_JAHREN, SEIT_2_TAGEN,
        SEIT_3_JAHREN, SEIT_3_MONATEN, SEIT_3_TAGEN, SEIT_3_WOCHEN, SEIT_4_JAHREN, SEIT_6_MONATEN, SEIT_EINEM_JAHR,
        SEIT_EINEM_MONAT, SEIT_EINER_WOCHE, SEIT_GESTERN, SEIT_ZWEI_MONATEN, SEIT_ZWEI_WOCHEN, STRATEGIE, TRAD_INTRA,
        ZUK, ZWISCHEN_0_UND_10, ZWISCHEN_MINUS10_UND_0, ZUKÜNFTIGE_TERMINE, ZUKÜNFTIGE_NUR_MORGEN
    }
}
