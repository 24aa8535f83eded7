/*
 * Extends the field cache with its own metadata dictionary and three extra field types that are
 * created only when the base factory returns null. Recap simulation, adding change lists and
 * copying fields between instruments are handed to UiThreadHelper's BeginInvoke whenever a helper
 * instance exists, and run directly on the calling thread otherwise. Queued work runs through the
 * delegates stored in the constructor, which reach the base implementations. FireChanged raises
 * the base change notification at once, on the caller's thread.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data;
using static MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RSC_Finder;

namespace MarketManager.Data.Fields
{
  internal class ExtendedFieldCache : FieldCache
  {
    /// <summary>
    /// The signatures match the base members, so each stored delegate takes its BeginInvoke
    /// argument array in the same order as the parameters.
    /// </summary>
    private delegate void AddDelegate(List<FieldCacheChange> changes, FieldCacheChangeType changeType);
    private delegate void CopyFieldsDelegate(string sourceInstrument, string targetInstrument);
    private delegate void SimulateRecapDelegate0(string instrument, bool ignoreEmpty);
    private delegate void SimulateRecapDelegate1(string instrument, EventHandler<FieldCacheChangedEventArgs> callback, bool ignoreEmpty);

    private AddDelegate addDelegate;
    private CopyFieldsDelegate copyFieldsDelegate;
    private SimulateRecapDelegate0 simulateRecapDelegate0;
    private SimulateRecapDelegate1 simulateRecapDelegate1;

    /// <summary>
    /// Delegates are bound once to the base implementations so queued calls skip these overrides
    /// and cannot re-dispatch forever. The recap ones call the base through a lambda: Mono's
    /// Control.BeginInvoke invokes a delegate bound to base.SimulateRecap virtually, i.e. the override.
    /// </summary>
    public ExtendedFieldCache(System.Globalization.NumberFormatInfo numberFormatInfo, System.Globalization.DateTimeFormatInfo dateTimeFormatInfo, System.Globalization.NumberFormatInfo systemNumberFormatInfo, System.Globalization.DateTimeFormatInfo systemDateTimeFormatInfo)
      : base(numberFormatInfo, dateTimeFormatInfo, systemNumberFormatInfo, systemDateTimeFormatInfo)
    {
      addDelegate = base.Add;
      copyFieldsDelegate = base.CopyFields;
      simulateRecapDelegate0 = (instrument, ignoreEmpty) => base.SimulateRecap(instrument, ignoreEmpty);
      simulateRecapDelegate1 = (instrument, callback, ignoreEmpty) => base.SimulateRecap(instrument, callback, ignoreEmpty);
    }

    protected override FieldMetaDataDict CreateMetaDataDict()
    {
      return new ExtendedFieldMetaDataDict();
    }

    /// <summary>
    /// The base factory gets the first chance; the extended types are tried only when it returns
    /// null, and any value type not matched below still yields null.
    /// </summary>
    protected override Field CreateField(FieldMetaData metaData, string instrument, Type valueType)
    {
      Field field = base.CreateField(metaData, instrument, valueType);
      if (field == null)
      {
        if (valueType == typeof(Dictionary<Recommendation, int>))
        {
          return new AggregatedRecommendationsField(metaData, instrument);
        }
        if (valueType == typeof(Web.XmlInterface.GeneratedByXsd.ReportType[]))
        {
          return new NewCertificateEmissionsReportsField(metaData, instrument);
        }
        // The chain field needs both the provider and the id to match, with a value type of either
        // string[] or null.
        if ((valueType == typeof(string[])) || (valueType == null))
        {
          if (metaData.ProviderId == "Reuters" && metaData.Id == "104001")
          {
            return new ReutersChainField(metaData, instrument);
          }
        }
      }
      return field;
    }

    /// <summary>
    /// There is no InvokeRequired check here, so a caller already on the UI thread also goes
    /// through BeginInvoke rather than the direct base call.
    /// </summary>
    public override void SimulateRecap(string instrument, bool ignoreEmpty)
    {
      if (UiThreadHelper.HasInstance)
      {
        UiThreadHelper.Instance.BeginInvoke(simulateRecapDelegate0, new object[] { instrument, ignoreEmpty });
      }
      else
      {
        base.SimulateRecap(instrument, ignoreEmpty);
      }
    }

    public override void SimulateRecap(string instrument, EventHandler<FieldCacheChangedEventArgs> callback, bool ignoreEmpty)
    {
      if (UiThreadHelper.HasInstance)
      {
        UiThreadHelper.Instance.BeginInvoke(simulateRecapDelegate1, new object[] { instrument, callback, ignoreEmpty });
      }
      else
      {
        base.SimulateRecap(instrument, callback, ignoreEmpty);
      }
    }

    /// <summary>
    /// The queued array holds the caller's list reference itself, so anything added to that list
    /// before the UI thread runs base.Add is included.
    /// </summary>
    internal void AddInternal(List<FieldCacheChange> changes, FieldCacheChangeType changeType)
    {
      if (UiThreadHelper.HasInstance)
      {
        UiThreadHelper.Instance.BeginInvoke(addDelegate, new object[] { changes, changeType });
      }
      else
      {
        base.Add(changes, changeType);
      }
    }
    /// <summary>
    /// This routes the same way as AddInternal: it is queued whenever a helper instance exists and
    /// called directly otherwise.
    /// </summary>
    internal void CopyFieldsInternal(string sourceInstrument, string targetInstrument)
    {
      if (UiThreadHelper.HasInstance)
      {
        UiThreadHelper.Instance.BeginInvoke(copyFieldsDelegate, new object[] { sourceInstrument, targetInstrument });
      }
      else
      {
        base.CopyFields(sourceInstrument, targetInstrument);
      }
    }
    /// <summary>
    /// No marshalling is done here, so handlers run on whatever thread calls this.
    /// </summary>
    internal void FireChanged(FieldCacheChangedEventArgs e)
    {
      base.OnChangedInternal(e);
    }
  }
}
