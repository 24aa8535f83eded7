/*
 * A COM-visible contract for an instrument's identifiers and name, a HasData flag, and one
 * IQuotationData record per market.
 */
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
    [Guid("EC9E4ADC-1D20-4E58-824A-07D62C3D175F")]
    [ComVisible(true)]
    public interface IArbitrageData
    {
        bool HasData { get; set; }
        string Isin { get; set; }
        string Name { get; set; }
        string Type { get; set; }
        string Wkn { get; set; }
        IQuotationData[] QuoteData { get; set; }
    }
}
