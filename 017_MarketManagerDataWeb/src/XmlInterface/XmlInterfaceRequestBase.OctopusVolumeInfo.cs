/*
 * Requests historic volume aggregation for one instrument. CreateRequestedBlock builds an
 * "MSC_HistoricData" block with one-minute aggregation over one period and then calls the base.
 * When the response is assigned and its items are a VolumeAggregationTimeseries, FillRecords turns
 * each element into an OctopusVolumeInfoRecord and stores them newest first. Otherwise Records
 * stays null and a warning is logged.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Common;
using GeneratedByXsd = MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  public class OctopusVolumeInfoParameters : InstrumentRequestParametersBase
  {
    private const string traceClassId = "OctopusVolumeInfoParameters";
    private OctopusVolumeInfoRecord[] records = null;

    public OctopusVolumeInfoParameters(string id, string instrument)
      : base(id, instrument)
    {
    }

    private string TraceInstanceId
    {
      get { return this.Instrument; }
    }

    public GeneratedByXsd.MSC_HistoricData Result
    {
      get
      {
        return responseBlock as GeneratedByXsd.MSC_HistoricData;
      }
    }

    internal override GeneratedByXsd.BlockType ResponseBlock
    {
      get { return base.ResponseBlock; }
      set
      {
        base.ResponseBlock = value;
        GeneratedByXsd.MSC_HistoricData result = this.Result;
        if (result != null)
        {
          // The type test is false for null, which is why null is checked separately next to give
          // a specific warning.
          if (result.items is GeneratedByXsd.VolumeAggregationTimeseries)
          {
            FillRecords((GeneratedByXsd.VolumeAggregationTimeseries)result.items);
          }
          else if (result.items == null)
          {
            AppUtils.Logger.Warn("Result.Items ist null.");
          }
          else
          {
            AppUtils.Logger.Warn("Result.Items ist keine VolumeAggregationTimeseries.");
          }
        }
      }
    }

    public OctopusVolumeInfoRecord[] Records
    {
      get { return this.records; }
    }
    #region helpers

    protected override void CreateRequestedBlock(string instrument, MarketManager.Data.Common.SecType secType)
    {
      // input block
      GeneratedByXsd.RequestedBlockType r = new GeneratedByXsd.RequestedBlockType();

      r.key = "MSC_HistoricData";
      r.id = this.Id;

      List<GeneratedByXsd.RequestedBlockTypeParameter> parameter = new List<GeneratedByXsd.RequestedBlockTypeParameter>();
      parameter.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbol", instrument));
      // Tells the service that the symbol is given as a vwdcode.
      parameter.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbolStrategy", "vwdcode"));

      // The aggregation and period strings come from TimeSeriesParameters, with a count of 1 in
      // each unit.
      string aggregation = TimeSeriesParameters.GetAggregation(TimeUnit.Min, 1);
      parameter.Add(new GeneratedByXsd.RequestedBlockTypeParameter("aggregation", aggregation));

      string period = TimeSeriesParameters.GetAggregation(TimeUnit.Period, 1);
      parameter.Add(new GeneratedByXsd.RequestedBlockTypeParameter("period", period));

      parameter.Add(new GeneratedByXsd.RequestedBlockTypeParameter("type", "VOLUME_AGGREGATION"));

      r.parameter = parameter.ToArray();

      this.requestedBlock = r;

      // The base runs last, with requestedBlock already set.
      base.CreateRequestedBlock(instrument, secType);
    }

    /// <summary>
    /// Orders by Date ascending; equal dates compare as 0.
    /// </summary>
    private static int Compare(OctopusVolumeInfoRecord lhs, OctopusVolumeInfoRecord rhs)
    {
      return (DateTime.Compare(lhs.Date, rhs.Date));
    }

    private void FillRecords(GeneratedByXsd.VolumeAggregationTimeseries timeSeries)
    {
      if (timeSeries != null && timeSeries.item != null)
      {
        List<OctopusVolumeInfoRecord> workingList = new List<OctopusVolumeInfoRecord>();
        // records is assigned only after every element converts. If a conversion throws, the
        // partial list is discarded and records keeps its earlier value.
        try
        {
          foreach (GeneratedByXsd.VolumeAggregationTimeseriesElement element in timeSeries.item)
          {
            workingList.Add(new OctopusVolumeInfoRecord(element));
          }

          // Sorting ascending and then reversing gives newest first. For example, dates on the
          // 1st, 3rd and 2nd sort to 1, 2, 3 and end as 3, 2, 1. Records with equal dates may come
          // out in any order, because List.Sort is not stable.
          workingList.Sort(Compare);
          workingList.Reverse();

          this.records = workingList.ToArray();
        }
        catch(Exception ex)
        {
          AppUtils.Logger.Error(string.Format("Fehler in FillRecords. Exception: {0}", ex));
        }
      }
      else
      {
        AppUtils.Logger.Warn("timeSeries oder timeSeries.item ist null in FillRecords.");
      }
    }
    #endregion helpers
  }
}
