namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// The colour schemes of the UI library's Office 2007 look that the main window chooses
    /// from, in the library's order (Gray has none of its own there).
    /// </summary>
    public enum IGOffice2007ColorSchemes
    {
        Blue,
        Black,
        Silver,
        Gray
    }
}
