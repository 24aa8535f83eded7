namespace MarketManager.Ui.HeadingsManager
{
    /// <summary>
    /// The first three members take the implicit values 0, 1 and 2. Adding a member above Undefined
    /// shifts nothing, but inserting one among them renumbers the rest. Undefined is pinned to 99
    /// so it stays apart from that range.
    /// </summary>
    public enum QuotelistColumnType
    {
        InstrumentColumn, // Zeile Instrument Name
        ValueColumn,      // Zeile Spaltenwert
        CommentColumn,    // Zeile Kommentar
        Undefined = 99,
        // Kinds of the quote list's own columns (026), and its names for the ones above: a
        // custom column is the comment column whose values are saved as comments.
        MessageColumn = 100,
        HistoryColumn = 101,
        Instrument = InstrumentColumn,
        Value = ValueColumn,
        Standard = ValueColumn,
        Field = ValueColumn,
        Comment = CommentColumn,
        Custom = CommentColumn,
        NoType = Undefined
    }

    /// <summary>
    /// The values are explicit, and undefined is 0, so a default-initialised field reads as
    /// undefined rather than unlocked.
    /// </summary>
    public enum QuotelistColumnLocked
    {
        undefined = 0,
        unlocked = 1,
        locked = 2,
        // Lock modes of the quote list (026): read-only, and locked for the menu or for the menu
        // and editing; its names for the ones above.
        ReadOnly = 3,
        Menu = 4,
        MenuAndEdit = 5,
        Unlocked = unlocked,
        NotLocked = unlocked,
        None = unlocked,
        Locked = locked
    }
}
