/*
 * Asks for the details of one economic release by its release id, using an "ED_Detail" block. When
 * the response block is assigned, the first detail entry becomes an EconoDayDetails holding an
 * assessment table and up to two charts. Details stays null if no response comes, the block type
 * differs, or the detail array is null or empty.
 */
using System;
using System.Collections.Generic;
using GeneratedByXsd = MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  public class EconoDayDetailParameters : RequestParametersBase
  {
    private string releaseId;
    private EconoDayDetails details = null;

    public EconoDayDetailParameters(string id, string releaseId)
      : base(id)
    {
      // Null and empty ids both throw ArgumentNullException.
      if (string.IsNullOrEmpty(releaseId))
      {
        throw new ArgumentNullException("releaseId");
      }
      this.releaseId = releaseId;
    }

    internal GeneratedByXsd.ED_Detail Result
    {
      get
      {
        return responseBlock as GeneratedByXsd.ED_Detail;
      }
    }

    internal override GeneratedByXsd.BlockType ResponseBlock
    {
      get { return base.ResponseBlock; }
      set
      {
        base.ResponseBlock = value;
        GeneratedByXsd.ED_Detail result = this.Result;
        if (result != null)
        {
          // Only the first detail entry is used; any further entries are ignored.
          if (result.detail != null && result.detail.Length > 0)
          {
            GeneratedByXsd.EdReleaseDetail source = result.detail[0];


            EconoDayTable table = new EconoDayTable(result.detail[0].assessment);
            List<EconoDayChart> dayCharts = new List<EconoDayChart>();

            // Charts are added in the order chart1, chart2, and missing ones are left out. The
            // array therefore holds 0, 1 or 2 charts.
            if (source.chart1 != null)
            {
              dayCharts.Add(new EconoDayChart(source.chart1.name, source.chart1.caption, source.chart1.url));
            }

            if (source.chart2 != null)
            {
              dayCharts.Add(new EconoDayChart(source.chart2.name, source.chart2.caption, source.chart2.url));
            }

            // Built only after both charts are checked, so Details never exposes a half-filled
            // object.
            this.details = new EconoDayDetails(source.releaseId, source.highlights, source.consensusNotes, table, dayCharts.ToArray());
          }
        }
      }
    }

    public EconoDayDetails Details
    {
      get
      {
        return this.details;
      }
    }


    protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
    {
      GeneratedByXsd.RequestedBlockType r = new GeneratedByXsd.RequestedBlockType();
      r.key = "ED_Detail";
      r.id = this.Id;
      r.parameter = new GeneratedByXsd.RequestedBlockTypeParameter[] { new GeneratedByXsd.RequestedBlockTypeParameter("releaseId", releaseId) };
      // Must be set before the registration below, because the last registration sends every
      // stored block.
      this.requestedBlock = r;

      // Da für Instrument-Requests evt. noch ein Instrument-Request vorgeschaltet werden muss, wird die Registrierung (und damit der Request) in die Unterklasse hochgeschoben.
      xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
    }

  }
}
