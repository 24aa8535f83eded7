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
        Undefined = 99
    }

    /// <summary>
    /// The values are explicit, and undefined is 0, so a default-initialised field reads as
    /// undefined rather than unlocked.
    /// </summary>
    public enum QuotelistColumnLocked
    {
        undefined = 0,
        unlocked = 1,
        locked = 2
    }
}
