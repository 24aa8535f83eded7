/*
 * Outcomes of checking a search parameter's value.
 */
namespace MarketManager.Ui.Search
{
    internal enum SearchParameterValueValidation
    {
        Empty = 0,
        Valid,
        MissingFieldSelection,
        UnknownSelection,
        RangeIncomplete,
        RangeInversion,
        RangeBoundaryConflictLower,
        RangeBoundaryConflictHigher,
        Broken,
        /// <summary>
        /// Values run in sequence rather than as bit flags, so combined conflicts get their own
        /// members instead of OR-ing two values.
        /// </summary>
        RangeBoundaryConflictLowerAndMissingFieldSelection,
        RangeBoundaryConflictHigherAndMissingFieldSelection
    }
}
