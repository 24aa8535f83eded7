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
        Normal = Detail, ReportSection_Content = Detail, Page = Detail, // the names 027 gives the detail section
        Center = Detail,                // 023's times-and-sales title
        Header = NoRepeatingHeader,     // 026's listing title, once below the report title
        PageHeader = RepeatingHeader    // 030's header and pager text, on every page
    }
}
