namespace MarketManager.Ui.galsatoCms
{
    /// <summary>
    /// Stand-in: the kinds of PDF document of the larger program's PDF viewer, which no file of
    /// the first commit holds; MainForm only passes a value on.
    /// </summary>
    public enum PdfType
    {
    }
}
