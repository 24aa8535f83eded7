namespace MarketManager.Ui
{
    /// <summary>
    /// Target section of a report object on the printed page.
    /// </summary>
    public enum ReportSection
    {
        RepeatingHeader,    // Header, der bei jedem Seitenumbruch wiederholt wird
        NoRepeatingHeader,  // Header, der nicht bei jedem Seitenumbruch wiederholt wird
        Detail,
        Normal = Detail, ReportSection_Content = Detail, Page = Detail // the names 027 gives the detail section
    }
}
