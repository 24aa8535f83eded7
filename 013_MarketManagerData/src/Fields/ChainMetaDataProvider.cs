using MarketManager.Core;
using System.Collections.Generic;
using System.Linq;

namespace MarketManager.Data.Fields
{
  using Common;

  /// <summary>
  /// Serves chain metadata values per instrument from a flat store, keyed by chain instrument and
  /// filled through AddMetaData.
  /// </summary>
  internal class ChainMetaDataProvider : FieldProviderByField
  {
    private class DataStorage : List<DataStorageValue>
    {
      public bool ToBeDeleted { get; set; }
      public int CurrentRequests { get; set; }

      /// <summary>
      /// A storage marked for deletion is kept while any request still uses it and removed when the
      /// last one goes.
      /// </summary>
      public bool IsUsed { get { return CurrentRequests > 0; } }
    }

    internal struct DataStorageValue
    {
      public string Instrument { get; set; }
      public object MetaData { get; set; }

      public DataStorageValue(string instrument, object metaData)
      {
        this.Instrument = instrument;
        this.MetaData = metaData;
      }
    }

    public const string ProviderId = "chainMetaDataProvider";

    /// <summary>
    /// Gets the ID of the field provider.
    /// </summary>
    public override string Id => ProviderId;

    //Ein Lock, um SourceData unabhängig vom Provider Lock zu schützen.
    private object dataStorageLock = new object();

    //Äquivalent zu SourceData, jedoch nur für MetaData vorgesehen und flacher gehalten.
    private Dictionary<string, DataStorage> metaDataDictionary = new Dictionary<string, DataStorage>();

    /// <summary>
    /// Constructor with FieldServer parameter.
    /// </summary>
    public ChainMetaDataProvider(FieldServer fieldServer)
      : base(fieldServer)
    {
    }

    /// <summary>
    /// Gets invoked when an instrument gets registered.
    /// </summary>
    protected override void OnFieldAdded(FieldRequest request)
    {
      string instrument = ChainUtils.GetChainInstrumentFromMetaDataField(request.FieldId);

      lock (dataStorageLock)
      {
        //Ist ein Wert für den spezifischen Chain-Request aus dem Provider vorhanden.
        //Falls die ChainMetaData noch nicht geladen wurden und das erwartete FieldMetaData-Objekt noch nicht vorhanden ist,
        //kann auch kein Wert geschickt werden, da es dann keinen gültigen Wert und vor allem keine Gültigkeit des Wertes gibt.
        if (metaDataDictionary.TryGetValue(instrument, out DataStorage values) && values.Any(p => p.Instrument == request.Instrument))
        {
          DataStorageValue dataStorageValue = values.First(p => p.Instrument == request.Instrument);
          values.CurrentRequests++;
          FieldCache.FieldCacheChange fieldChange = new FieldCache.FieldCacheChange(request.Instrument, request.FieldId, dataStorageValue.MetaData, Field.DataQuality.Realtime, Field.DataMode.Unknown);
          FieldCache.Add(fieldChange, FieldCache.FieldCacheChangeType.Recap);
        }
        else
        {
          fieldServer.OnInstrumentUnavailable(new FieldServer.InstrumentUnavailableEventArgs(request.Instrument, request.FieldId, UnavailabilityReason.NotFound));
        }
        // The pending recap is cleared on both paths so the request never waits for data.
        RemovePendingRecap(request.Instrument, request.FieldId);
      }
    }

    /// <summary>
    /// Gets invoked when an instrument gets removed.
    /// </summary>
    protected override void OnFieldRemoved(FieldRequest request)
    {
      string instrument = ChainUtils.GetChainInstrumentFromMetaDataField(request.FieldId);

      lock (dataStorageLock)
      {
        if (metaDataDictionary.TryGetValue(instrument, out DataStorage values))
        {
          // The count is decremented even for requests that were reported as not found and never
          // incremented, so it can go negative.
          values.CurrentRequests--;
          if (values.ToBeDeleted && !values.IsUsed)
          {
            metaDataDictionary.Remove(instrument);
          }
        }
      }

      RemovePendingRecap(request.Instrument, request.FieldId);
      RemoveFromCache(request.Instrument, request.FieldId);
    }

    protected internal override bool IsMsApiDependent(string instrument, string fieldId) => false;

    internal string AddMetaData(string chainInstrument, ChainUtils.ChainType chainType, FieldDataType fieldDataType, List<DataStorageValue> values)
    {
      string metaDataFieldId = ChainUtils.GetMetaDataFieldId(chainInstrument, chainType);

      //Prüft die Existenz des Metadata Objektes. Wenn es nicht vorhanden ist, dann das Erzeugen des Metadata Objekt.
      if (FieldCache.MetaData.TryGetValue(metaDataFieldId, out FieldMetaData metaData) == false)
      {
        metaData = new FieldMetaData(metaDataFieldId, Id, metaDataFieldId, string.Empty, metaDataFieldId, fieldDataType, false, false);
        FieldCache.MetaData.Add(metaData);
      }

      //Da das FieldMetaData immer an dem gleichen Konstrukt gleich ist, kann für ein Chain-Instrument
      //das Konstrukt auch immer am Chain-Instrumentnamen in dem Provider gespeichert werden.
      lock (dataStorageLock)
      {
        // Replacing the storage resets CurrentRequests to zero and clears any deletion mark for
        // the chain instrument.
        var metaDataDictionaryDataStorage = new DataStorage();
        metaDataDictionaryDataStorage.AddRange(values);
        metaDataDictionaryDataStorage.ToBeDeleted = false;

        metaDataDictionary[chainInstrument] = metaDataDictionaryDataStorage;
      }

      return metaDataFieldId;
    }

    internal void RemoveMetaData(string chainInstrument)
    {
     lock (dataStorageLock)
      {
        if (metaDataDictionary.TryGetValue(chainInstrument, out DataStorage storage))
        {
          // Removal is deferred while requests are active; OnFieldRemoved finishes it.
          storage.ToBeDeleted = true;
          if (!storage.IsUsed)
          {
            metaDataDictionary.Remove(chainInstrument);
          }
        }
        else
        {
          AppUtils.Logger.Info("ChainMetaDataProvider: Tried to remove MetaData for unknown Chain Instrument.");
        }
      }
    }

  }
}
