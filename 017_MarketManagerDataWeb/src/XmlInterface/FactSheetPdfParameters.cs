/*
 * Describes a request for an instrument's fact sheet as a PDF. OnAddParameters adds the web zone
 * and the historic chart period to the base parameters. When a response block is assigned, the
 * setter turns the response's relative request path into an absolute download address that Url
 * exposes. Url stays null until a response with a non-empty request path arrives and both the host
 * address and the combined address can be built.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  public class FactSheetPdfParameters :
    InstrumentRequestParameters<PDF_Factsheet>
  {
    #region contants
    private static readonly string traceClassId = typeof(FactSheetPdfParameters).Name;
    #endregion

    #region private fields
    /// <summary>
    /// Defaults to one day and is sent with every request as the historicChartPeriod parameter.
    /// </summary>
    private Period historicChartPeriod = new Period(TimeUnit.Day, 1);
    private string url = null;
    #endregion

    #region constructors
    public FactSheetPdfParameters(string id, string instrument)
      : base(id, instrument, "PDF_Factsheet", null)
    {
    }
    #endregion

    #region internal properties
    internal override MarketManager.Data.Web.XmlInterface.GeneratedByXsd.BlockType ResponseBlock
    {
      get
      {
        return base.ResponseBlock;
      }
      set
      {
        base.ResponseBlock = value;
        // Cleared first so that a new response which yields no address never leaves the previous
        // one in place.
        url = null;
        if (Result != null)
        {
          if (!string.IsNullOrEmpty(Result.request) && AppUtils.UrlManager != null)
          {
            string serverUrl = AppUtils.UrlManager.GetUrl("XML_INTERFACE_HOST");
            // The trailing slash keeps the last segment of the host path when the request is
            // resolved against it; without it, a host path ending in '/base' would lose 'base'.
            if (!serverUrl.EndsWith(@"/"))
              serverUrl += @"/";
            Uri serverUri;
            if (Uri.TryCreate(serverUrl, UriKind.Absolute, out serverUri))
            {
              // Leading slashes are removed because a rooted relative path would replace the whole
              // path of the base address instead of being appended to it.
              string pdfFactsheetRequest = Result.request.TrimStart(new char[] {'/'});
              Uri factsheetUri;
              if (Uri.TryCreate(serverUri, pdfFactsheetRequest, out factsheetUri))
                url = factsheetUri.AbsoluteUri;
              else
                AppUtils.Logger.Error("Uri konnte nicht erstellt werden für '" + serverUri.AbsoluteUri + "' und '" + Result.request + "'.");
            }
            else
              AppUtils.Logger.Error("Basis-Uri konnte nicht erstellt werden für '" + serverUrl + "'.");
          }
        }
      }
    }
    #endregion

    #region public properties
    public MarketManager.Data.Common.Period HistoricChartPeriod
    {
      get { return historicChartPeriod; }
      set { historicChartPeriod = value; }
    }

    public string Url
    {
      get
      {
        return url;
      }
    }
    #endregion

    #region protected methods
    protected override void OnAddParameters(List<RequestedBlockTypeParameter> parameters)
    {
      base.OnAddParameters(parameters);
      parameters.Add(new RequestedBlockTypeParameter("zone", "web"));
      // The period's unit and value are mapped by TimeSeriesParameters.GetAggregation, and the
      // result is sent inside one generic 'parameter' entry after the 'historicChartPeriod='
      // prefix.
      parameters.Add(new RequestedBlockTypeParameter("parameter", "historicChartPeriod=" + TimeSeriesParameters.GetAggregation(historicChartPeriod.Type, historicChartPeriod.Value)));
    }
    #endregion
  }
}
