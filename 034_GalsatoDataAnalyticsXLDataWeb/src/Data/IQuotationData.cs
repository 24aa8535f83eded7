/*
 * A read-only COM contract naming one market quotation by currency, market name and two codes.
 */
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
    [Guid("9CCF3095-336B-421E-8120-B17A514B927C")]
    [ComVisible(true)]
    public interface IQuotationData
    {
        string Currency { get; }
        string MarketName { get; }
        string MarketCode { get; }
        string GalsatoCode { get; }
    }
}
