/*
 * Loads lookup tables that translate coded values into display text, and serves fields whose
 * values are those translations of other fields. The constructor fills the table store from a
 * local data file, a mappings XML file, fixed translation keys and an asynchronous exchange-names
 * download whose callbacks read the file later. InitializeMetaData declares each mapped field with
 * its source field id and table, and drops any whose source is unknown. When a mapped field is
 * requested, OnFieldAdded subscribes its source field. fieldCache_BeforeChanged then looks each
 * new source value up in the matching table and adds the resulting mapped fields to the same
 * change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.XPath;

using GALSATO.MarketServer.Core;

using MarketManager.Core;
using static MarketManager.Core.Settings;
using MarketManager.Core.Util.Text;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.Web;
using MarketManager.Data.Xml.Schemes;

using XmlSerializationHelper = MarketManager.Core.Xml.XmlSerializationHelper;

namespace MarketManager.Data.Fields
{
  #region DictionaryProvider

  /// <summary>
  /// Field provider that answers each requested field by subscribing a source field and translating
  /// its value through a table from dictionaries.
  /// </summary>
  internal class DictionaryProvider : FieldProviderByField
  {
    /// <summary>
    /// Runs the asynchronous downloads started by ReadData(DictionaryFile), taken from the DataCore
    /// passed to the constructor.
    /// </summary>
    private WebRequestServer webRequestServer;
    /// <summary>
    /// Table store: for each DictionaryId, a map from the coded source value to its display text.
    /// Entries come from the data file, the mappings XML, the Set...Mappings methods and the
    /// download callbacks, each added with Add, so any id can be registered only once.
    /// </summary>
    private Dictionary<DictionaryId, Dictionary<string, string>> dictionaries = new Dictionary<DictionaryId, Dictionary<string, string>>();
    /// <summary>
    /// For each subscribed source Field, the mapped Fields of the same instrument that
    /// fieldCache_BeforeChanged fills whenever that source changes.
    /// </summary>
    private Dictionary<Field, List<Field>> fieldMapping = new Dictionary<Field, List<Field>>();
    /// <summary>
    /// Source field id to every mapped field id that reads from it; filled in InitializeMetaData
    /// for the sources that feed two mapped fields.
    /// </summary>
    private Dictionary<string, List<string>> fieldMappingsWithSameSourceField = new Dictionary<string, List<string>>();
    /// <summary>
    /// Source fields that have been subscribed but have not yet delivered a valid value.
    /// OnFieldAdded uses it to decide whether a newly requested field can be released at once.
    /// </summary>
    private List<Field> waitingForRecap = new List<Field>();
    /// <summary>
    /// Consumer that holds the source-field subscriptions and routes their changes to
    /// fieldCache_BeforeChanged and RecapsReceivedCallback; created last in the constructor and
    /// disposed in Dispose.
    /// </summary>
    private FieldsConsumer fields;
    /// <summary>
    /// Name of the mappings file, looked up in the Databases directory by
    /// ReadDictionaryProviderMappingsFromXML.
    /// </summary>
    private const string fileNameDictionaryProviderXML = "DictionaryProviderMappings.xml";
    /// <summary>
    /// Proxy handed to every DownloadRequest built in this class.
    /// </summary>
    private IWebProxy proxy;
    /// <summary>
    /// Text placed between translated parts in MultiFieldMapping; read from settings, with " | " as
    /// the default.
    /// </summary>
    private readonly string valueSeperator = AppUtils.Settings.GetString("DFP_VALUE_SEPERATOR", " | ");

    #region DictionaryFieldMapItem

    /// <summary>
    /// Field metadata for one mapped field. It adds the id of the source field whose value is
    /// translated, the table used, and whether the source value holds several ';'-separated keys.
    /// </summary>
    [Serializable]
    public class DictionaryFieldMapItem : FieldMetaData
    {
      private string sourceId;
      private DictionaryId dictionaryId;
      private bool hasSplittableMultiValues;

      /// <summary>
      /// Passes String.Empty for the base constructor's fourth argument. The three extra values are
      /// kept read-only.
      /// </summary>
      internal DictionaryFieldMapItem(string id, string sourceId, string providerId, string name, string description, FieldDataType dataType, DictionaryId dictionaryId, bool hasSplittableMultiValues)
        : base(id, providerId, name, String.Empty, description, dataType)
      {
        this.sourceId = sourceId;
        this.dictionaryId = dictionaryId;
        this.hasSplittableMultiValues = hasSplittableMultiValues;
      }

      /// <summary>
      /// Overload for single-key fields; it sets hasSplittableMultiValues to false.
      /// </summary>
      internal DictionaryFieldMapItem(string id, string sourceId, string providerId, string name, string description, FieldDataType dataType, DictionaryId dictionaryId)
        : this(id, sourceId, providerId, name, description, dataType, dictionaryId, false)
      {

      }

      public string SourceId
      {
        get
        {
          return sourceId;
        }
      }

      internal DictionaryId DictionaryId
      {
        get
        {
          return dictionaryId;
        }
      }

      public bool HasSplittableMultiValues
      {
        get
        {
          return hasSplittableMultiValues;
        }
      }
    }

    #endregion

    /// <summary>
    /// Selects which file ReadData loads. ExchangeNames goes through a download chain, while WmData
    /// is read from a local file only.
    /// </summary>
    internal enum DictionaryFile
    {
      ExchangeNames,
      WmData
    }

    /// <summary>
    /// Keys of the table store. ReadDictionaryProviderMappingsFromXML turns the XML Id text into a
    /// member with Enum.Parse, so renaming a member breaks any XML entry that uses the old name. A
    /// member with no filled table makes its mapped fields resolve to nothing.
    /// </summary>
    internal enum DictionaryId
    {
      ExchangeNames,
      WmDividendType,
      WmSecurityGroup,
      WmIssuerSystem,
      WmSecurityType,
      WmCountry,
      WmSector,
      WmDividendProposal,
      WmKindOfMeeting,
      WmInterestCalculationMethod,
      WmInterestPaymentMode,
      Compensation,
      Miscellaneous,
      TradingHold,
      TradingHoldInfo,
      WmSectorSimplified,
      InterestTypeIndicator,
      MarketSegment,
      QuotingMethod,
      InterestPeriod,
      TypeOfSecruties,
      LegalMarketSegment,
      ReferenceRate,
      WMRelevanceFATCA,
      WmEffectsNote,
      WmSpecialCalltype,
      WmEffectsNoteShortcut,
      WmOgawAif,
      WmOgawAifTextMapping,
      GicsSector,
      GicsIndustryGroup,
      GicsIndustry,
      GicsSubIndustry,
      WmTypeOfWithholdingTax,
      TradeType,
      WmMifiD2849,
      WmMifiD2850,
      WmMifiD2851,
      WmMifiD2852,
      WmMifiD2853,
      WmMifiD2854,
      WmMifiD2855,
      WmMifiD2856,
      WmMifiD2857,
      WmMifiD2858,
      WmMifiD2859,
      WmMifiD2861,
      WmMifiD2862,
      WmMifiD2863,
      WmMifiD2864,
      WmMifiD2865,
      WmMifiD2866,
      WmMifiD2867,
      WmMifiD2868,
      WmMifiD2869,
      WmMifiD2870,
      WmMifiD2871,
      WmMifiD2872,
      WmMifiD2873,
      WmMifiD2874,
      WmMifiD2875,
      WmMifiD2876,
      WmMifiD2877
    }

    /// <summary>
    /// Throws ArgumentNullException when dataCore is null. Otherwise it loads all tables and then
    /// wires the source-field consumer to fieldCache_BeforeChanged and RecapsReceivedCallback.
    /// </summary>
    public DictionaryProvider(FieldServer fieldServer, MarketManager.Data.DataCore dataCore)
      : base(fieldServer)
    {
      if (dataCore == null)
      {
        throw new ArgumentNullException("dataCore");
      }

      this.webRequestServer = dataCore.WebRequestServer;

      // For ExchangeNames this only starts a download and returns, and the table appears later
      // from a callback. WmData is read on this thread before the constructor goes on.
      this.ReadData(DictionaryFile.ExchangeNames);
      this.ReadData(DictionaryFile.WmData);

      // This runs before SetCompensationMappings, SetTradingHoldMappings and
      // SetTradingHoldInfoMappings. If the XML file defines one of those ids, the later Add for
      // that id meets a key that already exists.
      // The downloads started above fill dictionaries from another thread.
      lock (this.dictionaries)
      {
        this.ReadDictionaryProviderMappingsFromXML(DictionaryProvider.fileNameDictionaryProviderXML);

        this.SetCompensationMappings();
        this.SetTradingHoldMappings();
        this.SetTradingHoldInfoMappings();
      }

      this.proxy = AppUtils.UrlManager.GetProxy("MIDDLEWARE");
      // Created after the tables so that no source change reaches fieldCache_BeforeChanged before
      // the constructor has added its own tables.
      fields = new FieldsConsumer(dataCore.DataContext, fieldServer, this, null, fieldCache_BeforeChanged, this.RecapsReceivedCallback, null);
    }

    public override string Id
    {
      get
      {
        return "dictionaryProvider";
      }
    }

    /// <summary>
    /// Builds metadata for every mapped field, pairing each id with its source field id and table.
    /// Before the list is published, it removes any item whose source field has no metadata in the
    /// cache. The surviving ids become fieldIds, the set this provider answers for.
    /// </summary>
    protected override void InitializeMetaData()
    {
      List<FieldMetaData> fieldMetaDataList = new List<FieldMetaData>();

      fieldMetaDataList.Add(new DictionaryFieldMapItem("103001", "97", this.Id, AppUtils.Translations["FS.DFP.Börsenlangname"], "", FieldDataType.String, DictionaryId.ExchangeNames));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103002", "39", this.Id, AppUtils.Translations["FS.DFP.Dividendenart"], "", FieldDataType.String, DictionaryId.WmDividendType));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103004", "155", this.Id, AppUtils.Translations["FS.DFP.EmittentenSystematik"], "", FieldDataType.String, DictionaryId.WmIssuerSystem));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103005", "734", this.Id, AppUtils.Translations["FS.DFP.Wertpapierart"], "", FieldDataType.String, DictionaryId.WmSecurityType));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103006", "47", this.Id, AppUtils.Translations["FS.DFP.Land"], "", FieldDataType.String, DictionaryId.WmCountry));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103007", "144", this.Id, AppUtils.Translations["FS.DFP.Branche"], "", FieldDataType.String, DictionaryId.WmSector));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103008", "303", this.Id, AppUtils.Translations["FS.DFP.Kennzeichen Dividendenvorschlag"], "", FieldDataType.String, DictionaryId.WmDividendProposal));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103009", "676", this.Id, AppUtils.Translations["FS.DFP.Art der Hauptversammlung"], "", FieldDataType.String, DictionaryId.WmKindOfMeeting));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103010", "711", this.Id, AppUtils.Translations["FS.DFP.Zinsberechn. Methode"], "", FieldDataType.String, DictionaryId.WmInterestCalculationMethod));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103011", "677", this.Id, AppUtils.Translations["FS.DFP.Zinszahlungsmodus"], "", FieldDataType.String, DictionaryId.WmInterestPaymentMode));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103013", "1725", this.Id, AppUtils.Translations["FS.DFP.Handelsstatus"], "", FieldDataType.String, DictionaryId.TradingHold));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103014", "1711", this.Id, AppUtils.Translations["FS.DFP.Trade Condition 1"], "", FieldDataType.String, DictionaryId.TradingHoldInfo));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103015", "144", this.Id, AppUtils.Translations["FS.DFP.Branche Simplified"], "", FieldDataType.String, DictionaryId.WmSectorSimplified));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103016", "678", this.Id, AppUtils.Translations["FS.DFP.Interest Type Indicator"], "", FieldDataType.String, DictionaryId.InterestTypeIndicator));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103017", "224", this.Id, AppUtils.Translations["FS.DFP.Market Segment"], "", FieldDataType.String, DictionaryId.MarketSegment));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103018", "61", this.Id, AppUtils.Translations["FS.DFP.Quoting Method"], "", FieldDataType.String, DictionaryId.QuotingMethod));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103019", "152", this.Id, AppUtils.Translations["FS.DFP.Interest Period"], "", FieldDataType.String, DictionaryId.InterestPeriod));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103020", "698", this.Id, AppUtils.Translations["FS.DFP.Type of secruties"], "", FieldDataType.String, DictionaryId.TypeOfSecruties));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103021", "54", this.Id, AppUtils.Translations["FS.DFP.Legal market segment"], "", FieldDataType.String, DictionaryId.LegalMarketSegment));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103022", "1997", this.Id, AppUtils.Translations["FS.DFP.Reference rate"], "", FieldDataType.String, DictionaryId.ReferenceRate));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103023", "716", this.Id, AppUtils.Translations["FS.DFP.Relevance FATCA"], "", FieldDataType.String, DictionaryId.WMRelevanceFATCA));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103024", "1571", this.Id, AppUtils.Translations["FS.DFP.Effects note"], "", FieldDataType.String, DictionaryId.WmEffectsNote));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103025", "2264", this.Id, AppUtils.Translations["FS.DFP.Special calltype"], "", FieldDataType.String, DictionaryId.WmSpecialCalltype));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103026", "1571", this.Id, AppUtils.Translations["FS.DFP.Effects note shortcut"], "", FieldDataType.String, DictionaryId.WmEffectsNoteShortcut));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103027", "2578", this.Id, AppUtils.Translations["FS.DFP.OGAW AIF"], "", FieldDataType.String, DictionaryId.WmOgawAif));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103028", "2578", this.Id, AppUtils.Translations["FS.DFP.OGAW AIF TEXT MAPPING"], "", FieldDataType.String, DictionaryId.WmOgawAifTextMapping));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103029", "2594", this.Id, AppUtils.Translations["FS.DFP.Gics sector"], "", FieldDataType.String, DictionaryId.GicsSector));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103030", "2595", this.Id, AppUtils.Translations["FS.DFP.Gics industry group"], "", FieldDataType.String, DictionaryId.GicsIndustryGroup));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103031", "2596", this.Id, AppUtils.Translations["FS.DFP.Gics industry"], "", FieldDataType.String, DictionaryId.GicsIndustry));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103032", "2597", this.Id, AppUtils.Translations["FS.DFP.Gics sub industry"], "", FieldDataType.String, DictionaryId.GicsSubIndustry));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103033", "2297", this.Id, AppUtils.Translations["FS.DFP.Type of withholding tax"], "", FieldDataType.String, DictionaryId.WmTypeOfWithholdingTax));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103034", "797", this.Id, AppUtils.Translations["FS.DFP.TradeType"], "", FieldDataType.String, DictionaryId.TradeType));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103035", "2849", this.Id, AppUtils.Translations["FS.DFP.Herkunft_Quelle_Zielmarktdaten"], "", FieldDataType.String, DictionaryId.WmMifiD2849));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103036", "2850", this.Id, AppUtils.Translations["FS.DFP.Kundenkategorie"], "", FieldDataType.String, DictionaryId.WmMifiD2850, true));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103038", "2851", this.Id, AppUtils.Translations["FS.DFP.Anlageziele"], "", FieldDataType.String, DictionaryId.WmMifiD2851, true));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103037", "2852", this.Id, AppUtils.Translations["FS.DFP.Anlagehorizont"], "", FieldDataType.String, DictionaryId.WmMifiD2852, true));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103039", "2853", this.Id, AppUtils.Translations["FS.DFP.Risikoindikator"], "", FieldDataType.String, DictionaryId.WmMifiD2853));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103040", "2854", this.Id, AppUtils.Translations["FS.DFP.Berechnungsmethode_Risikoindikator"], "", FieldDataType.String, DictionaryId.WmMifiD2854));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103041", "2855", this.Id, AppUtils.Translations["FS.DFP.Risiko_Renditeprofil"], "", FieldDataType.String, DictionaryId.WmMifiD2855));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103042", "2856", this.Id, AppUtils.Translations["FS.DFP.Finanzielle_Verlusttragfähigkeit"], "", FieldDataType.String, DictionaryId.WmMifiD2856));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103043", "2857", this.Id, AppUtils.Translations["FS.DFP.Kenntnisse_und_Erfahrungen"], "", FieldDataType.String, DictionaryId.WmMifiD2857));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103044", "2858", this.Id, AppUtils.Translations["FS.DFP.Vertriebsstrategie"], "", FieldDataType.String, DictionaryId.WmMifiD2858, true));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103045", "2859", this.Id, AppUtils.Translations["FS.DFP.Spezielle_Anforderungen"], "", FieldDataType.String, DictionaryId.WmMifiD2859, true));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103046", "2861", this.Id, AppUtils.Translations["FS.DFP.Kundenkategorie_negativer_Zielmarkt"], "", FieldDataType.String, DictionaryId.WmMifiD2861, true));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103047", "2862", this.Id, AppUtils.Translations["FS.DFP.Anlageziele_negativer_Zielmarkt"], "", FieldDataType.String, DictionaryId.WmMifiD2862, true));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103048", "2863", this.Id, AppUtils.Translations["FS.DFP.Anlagehorizont_negativer_Zielmarkt"], "", FieldDataType.String, DictionaryId.WmMifiD2863, true));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103049", "2864", this.Id, AppUtils.Translations["FS.DFP.Risikoindikator_negativer_Zielmarkt"], "", FieldDataType.String, DictionaryId.WmMifiD2864));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103050", "2865", this.Id, AppUtils.Translations["FS.DFP.Risiko_Renditeprofil_negativer_Zielmarkt"], "", FieldDataType.String, DictionaryId.WmMifiD2865));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103051", "2866", this.Id, AppUtils.Translations["FS.DFP.Finanzielle_Verlusttragfähigkeit_negativer_Zielmarkt"], "", FieldDataType.String, DictionaryId.WmMifiD2866));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103052", "2867", this.Id, AppUtils.Translations["FS.DFP.Kenntnisse_und_Erfahrungen_negativer_Zielmarkt"], "", FieldDataType.String, DictionaryId.WmMifiD2867));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103053", "2868", this.Id, AppUtils.Translations["FS.DFP.Vertriebsstrategie_negativer_Zielmarkt"], "", FieldDataType.String, DictionaryId.WmMifiD2868, true));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103054", "2869", this.Id, AppUtils.Translations["FS.DFP.Spezielle_Anforderungen_negativer_Zielmarkt"], "", FieldDataType.String, DictionaryId.WmMifiD2869, true));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103055", "2870", this.Id, AppUtils.Translations["FS.DFP.Kapitalklasse_MifiD_II"], "", FieldDataType.String, DictionaryId.WmMifiD2870));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103056", "2871", this.Id, AppUtils.Translations["FS.DFP.Assetklasse_MifiD_II"], "", FieldDataType.String, DictionaryId.WmMifiD2871));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103057", "2872", this.Id, AppUtils.Translations["FS.DFP.Zusatz_Assetklasse_MifiD_II"], "", FieldDataType.String, DictionaryId.WmMifiD2872));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103058", "2873", this.Id, AppUtils.Translations["FS.DFP.Kl_FI_RTS_28"], "", FieldDataType.String, DictionaryId.WmMifiD2873));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103059", "2874", this.Id, AppUtils.Translations["FS.DFP.Kennz_Hebelprodukt"], "", FieldDataType.String, DictionaryId.WmMifiD2874));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103060", "2875", this.Id, AppUtils.Translations["FS.DFP.Tickgröße_MifiD_II"], "", FieldDataType.String, DictionaryId.WmMifiD2875));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103061", "2876", this.Id, AppUtils.Translations["FS.DFP.Produktkategorie_K_E"], "", FieldDataType.String, DictionaryId.WmMifiD2876));
      fieldMetaDataList.Add(new DictionaryFieldMapItem("103062", "2877", this.Id, AppUtils.Translations["FS.DFP.Kennz_Produktgenehmigungsprozess"], "", FieldDataType.String, DictionaryId.WmMifiD2877));

      // Source ids "144", "1571" and "2578" each feed two mapped fields. OnFieldAdded reads these
      // lists to wire both fields to one subscription, and OnFieldRemoved reads them to keep the
      // source while a sibling is still requested. The order matters for "144", because the
      // shortened key for WmSectorSimplified persists in the mapping loop.
      List<string> sectors = new List<string>();
      sectors.Add("103007");
      sectors.Add("103015");
      this.fieldMappingsWithSameSourceField.Add("144", sectors);

      List<string> provisions = new List<string>();
      provisions.Add("103024");
      provisions.Add("103026");
      this.fieldMappingsWithSameSourceField.Add("1571", provisions);

      List<string> affiliatedFunds = new List<string>();
      affiliatedFunds.Add("103027");
      affiliatedFunds.Add("103028");
      this.fieldMappingsWithSameSourceField.Add("2578", affiliatedFunds);

      // IsSourceFieldAvailable returns true when the source is missing, so RemoveAll drops exactly
      // those items.
      fieldMetaDataList.RemoveAll(IsSourceFieldAvailable);

      // Published under "dictionaryProvider", the provider Id.
      this.FieldCache.MetaData.Add(this.Id, fieldMetaDataList);

      List<string> fieldIds = new List<string>();

      foreach (FieldMetaData fieldMetaData in fieldMetaDataList)
      {
        fieldIds.Add(fieldMetaData.Id);
      }

      this.fieldIds = fieldIds.ToArray();
    }

    /// <summary>
    /// Predicate for RemoveAll. It returns true only for a DictionaryFieldMapItem whose SourceId
    /// has no metadata entry in the cache, and false for any other item. FieldMetaData here is a
    /// type parameter, so the out variable needs the fully qualified class name.
    /// </summary>
    private bool IsSourceFieldAvailable<FieldMetaData>(FieldMetaData fieldMetaData)
    {
      bool ret = false;

      if (fieldMetaData is DictionaryFieldMapItem)
      {
        DictionaryFieldMapItem mappedFieldMetadata = fieldMetaData as DictionaryFieldMapItem;
        MarketManager.Data.Fields.FieldMetaData sourceFieldMetaData;

        ret = !(this.FieldCache.MetaData.TryGetValue(mappedFieldMetadata.SourceId, out sourceFieldMetaData));
      }

      return ret;
    }

    /// <summary>
    /// Answers for the source field, because the mapped value depends on whatever the source
    /// depends on.
    /// </summary>
    protected internal override bool IsMsApiDependent(string instrument, string fieldId)
    {

      Field dictField = GetSourceField(new FieldRequest(instrument, fieldId, true));
      return this.FieldServer.IsMsApiDependent(instrument, dictField.MetaData);
    }

    /// <summary>
    /// Reads the mappings file into one table per Mapping row, choosing each value's text by the
    /// culture setting. Any exception is logged and ends the read, and the tables added up to that
    /// point remain. A row whose Id is already in dictionaries makes the Add throw into the outer
    /// catch, which stops all later rows.
    /// </summary>
    private void ReadDictionaryProviderMappingsFromXML(string fileName)
    {
      try
      {
        DictionaryProviderMappings dictionaryProviderMappings = new DictionaryProviderMappings();
        Core.Xml.XmlSerializationHelper.LoadXmlFile(Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Databases), fileName), dictionaryProviderMappings, XmlReadMode.IgnoreSchema, true);

        foreach (DictionaryProviderMappings.MappingRow mappingRow in dictionaryProviderMappings.Mapping)
        {
          Dictionary<string, string> dictionary = new Dictionary<string, string>();
          if (!String.IsNullOrEmpty(mappingRow.Id))
          {
            string enumName = mappingRow.Id;
            // This placeholder is never used, because a failed parse always leaves the row through
            // continue.
            DictionaryId dictId = DictionaryId.Compensation;

            try
            {
              // Enum.Parse is case-sensitive here, so the Id must match a member name exactly, for
              // example "Compensation".
              dictId = (DictionaryId)Enum.Parse(typeof(DictionaryId), enumName);
            }
            catch (Exception exEnum)
            {
              AppUtils.Logger.Info("DictionaryProvider: Lesen der Mappings fehlgeschlagen -> Unbekannter Key in XML (" + enumName + ").");
              AppUtils.Logger.Info(exEnum.ToString());
              continue;
            }

            foreach (DictionaryProviderMappings.MappingValueRow mappingValueRow in mappingRow.GetMappingValueRows())
            {
              if (!String.IsNullOrEmpty(mappingValueRow.Key))
              {
                string valueKey = mappingValueRow.Key;
                string valueString = "";
                // "de" uses ValueDe. "en", "fr" and "it" use their own column and fall back to
                // ValueDe when it is null, and any other culture gets ValueDe.
                switch (AppUtils.Settings.CultureString)
                {
                  case "de":
                    valueString = mappingValueRow.ValueDe;
                    break;
                  case "en":
                    if (!mappingValueRow.IsValueEnNull())
                      valueString = mappingValueRow.ValueEn;
                    else
                      valueString = mappingValueRow.ValueDe;
                    break;
                  case "fr":
                    if (!mappingValueRow.IsValueFrNull())
                      valueString = mappingValueRow.ValueFr;
                    else
                      valueString = mappingValueRow.ValueDe;
                    break;
                  case "it":
                    if (!mappingValueRow.IsValueItNull())
                      valueString = mappingValueRow.ValueIt;
                    else
                      valueString = mappingValueRow.ValueDe;
                    break;
                  default:
                    valueString = mappingValueRow.ValueDe;
                    break;
                }

                // A repeated key keeps its first value and is only logged.
                if (dictionary.ContainsKey(valueKey))
                {
                  AppUtils.Logger.Info("DictionaryProvider: Key \"" + valueKey + "\" schon vorhanden in (" + dictId.ToString() + "). Bitte Konfiguration prüfen (" + fileName + ").");
                }
                else
                {
                  dictionary.Add(valueKey, valueString);
                }
              }
            }
            // Rows with an empty Id never reach this point, so they add no table.
            dictionaries.Add(dictId, dictionary);
          }
        }
      }
      catch (Exception ex)
      {
        AppUtils.Logger.Info("DictionaryProvider: Lesen der Mappings fehlgeschlagen (" + fileName + ").");
        AppUtils.Logger.Info(ex.ToString());
      }
    }

    /// <summary>
    /// Parses the exchange-codes XML into the ExchangeNames table, mapping each code to its
    /// localized name. When no name matches the culture, the code maps to its description. Parse
    /// errors are logged with the message only, and the table keeps whatever was added before the
    /// error.
    /// </summary>
    private void ReadExchangeNames(string fileName)
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      // The dictionary is registered before parsing, so a read error still leaves an empty entry
      // for ExchangeNames instead of no entry.
      // The download's callback may run while the constructor still adds its mappings.
      lock (this.dictionaries)
        this.dictionaries.Add(DictionaryId.ExchangeNames, dictionary);

      try
      {
        // Only "de" selects German names, and every other culture looks for the "en" locale.
        string culture = "en";

        if (AppUtils.Settings.CultureString == "de")
        {
          culture = "de";
        }

        using (FileStream fileStream = File.OpenRead(fileName))
        {
          XPathDocument document = new XPathDocument(fileStream);
          // Each matched element is one exchange. Its children code, description and localizedName
          // are read in whatever order they appear.
          XPathNodeIterator nodesGalsatoExchangeCode = document.CreateNavigator().Select("galsatoExchangeCodes/galsatoExchangeCode");

          while (nodesGalsatoExchangeCode.MoveNext())
          {
            string code = string.Empty;
            string localizedName = string.Empty;
            string description = string.Empty;

            XPathNodeIterator nodesGalsatoExchangeCodeChilds = nodesGalsatoExchangeCode.Current.SelectChildren(XPathNodeType.All);

            while (nodesGalsatoExchangeCodeChilds.MoveNext())
            {
              string name = nodesGalsatoExchangeCodeChilds.Current.Name;

              switch (name)
              {
                case "code":
                  code = nodesGalsatoExchangeCodeChilds.Current.Value;
                  break;
                case "description":
                  description = nodesGalsatoExchangeCodeChilds.Current.Value;
                  break;
                case "localizedName":
                  XPathNodeIterator nodesLocalizedName = nodesGalsatoExchangeCodeChilds.Current.Select("name");

                  while (nodesLocalizedName.MoveNext())
                  {
                    // The first name child whose locale attribute equals the chosen culture wins.
                    // When none matches, localizedName stays empty.
                    if (nodesLocalizedName.Current.GetAttribute("locale", string.Empty) == culture)
                    {
                      localizedName = nodesLocalizedName.Current.Value;
                      break;
                    }
                  }
                  break;
              }
            }

            // A code seen twice keeps the first entry.
            if (!dictionary.ContainsKey(code))
            {
              if (string.IsNullOrEmpty(localizedName))
              {
                dictionary.Add(code, description);
                AppUtils.Logger.Info(string.Format("Die Börse mit dem Key '{0}' hat keinen lokalisierten Namen!", code));
              }
              else
              {
                dictionary.Add(code, localizedName);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        AppUtils.Logger.Info("DictionaryProvider: Lesen des Börsennamenverzeichnisses fehlgeschlagen (" + fileName + ", " + ex.Message + ").");
      }
    }

    /// <summary>
    /// Copies one table of the DataSet into the store under dictionaryId, from the key column to
    /// the English or German text column. A missing table is only logged, so that id gets no entry
    /// at all, unlike an empty one.
    /// </summary>
    private void ReadWmData(DataSet dataSet, string tableName, DictionaryId dictionaryId)
    {
      int tableIndex = dataSet.Tables.IndexOf(tableName);

      if (tableIndex == -1)
      {
        AppUtils.Logger.Info("DictionaryProvider: Keine Daten vorhanden für " + dictionaryId.ToString() + " .");
        return;
      }

      DataTable dataTable = dataSet.Tables[tableIndex];

      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      lock (this.dictionaries)
        this.dictionaries.Add(dictionaryId, dictionary);

      // "stbMitteltext_E" is the default, and only the "de" culture switches to "stbMitteltext_D".
      string col_Key = "stbSchlüssel";
      string col_Value = "stbMitteltext_E";

      if (AppUtils.Settings.CultureString == "de")
      {
        col_Value = "stbMitteltext_D";
      }

      foreach (DataRow row in dataTable.Rows)
      {
        string key = null;
        string value = null;

        // Rows whose key or text column is null are skipped. For a repeated key the first row
        // wins.
        if (!row.IsNull(col_Key))
        {
          key = (string)row[col_Key];

          if (!row.IsNull(col_Value))
          {
            value = (string)row[col_Value];

            if (!dictionary.ContainsKey(key))
            {
              dictionary.Add(key, value);
            }
          }
        }
      }
    }

    /// <summary>
    /// Loads the data file into a DataSet and fills every table it feeds from it. The first
    /// exception from any table stops the remaining ones and is logged with its message.
    /// </summary>
    private void ReadWmData(string fileName)
    {
      #region Read data

      DataSet dataSet = new DataSet();

      XmlSerializationHelper.LoadXmlFile(fileName, dataSet, true);
      #endregion

      try
      {
        // Each call adds a new key to dictionaries, so calling this method a second time would
        // throw on the first table.
        this.ReadWmData(dataSet, "E03", DictionaryId.WmDividendType);
        this.ReadWmData(dataSet, "G06", DictionaryId.WmSecurityGroup);
        this.ReadWmData(dataSet, "G07", DictionaryId.WmIssuerSystem);
        this.ReadWmData(dataSet, "GF1", DictionaryId.WmSecurityType);
        this.ReadWmData(dataSet, "L02", DictionaryId.WmCountry);
        this.ReadWmData(dataSet, "Z29", DictionaryId.WmSector);
        this.ReadWmData(dataSet, "E15", DictionaryId.WmDividendProposal);
        this.ReadWmData(dataSet, "H02", DictionaryId.WmKindOfMeeting);
        this.ReadWmData(dataSet, "G14", DictionaryId.WmInterestPaymentMode);
        this.ReadWmData(dataSet, "G68", DictionaryId.InterestTypeIndicator);
        this.ReadWmData(dataSet, "G53", DictionaryId.InterestPeriod);
        this.ReadWmData(dataSet, "G11", DictionaryId.TypeOfSecruties);
        this.ReadWmData(dataSet, "F04", DictionaryId.ReferenceRate);
        this.ReadWmData(dataSet, "GS6", DictionaryId.WMRelevanceFATCA);
        this.ReadWmData(dataSet, "G19", DictionaryId.WmEffectsNote);
        this.ReadWmData(dataSet, "G46", DictionaryId.WmSpecialCalltype);
        this.ReadWmData(dataSet, "GU1", DictionaryId.WmOgawAif);
        this.ReadWmData(dataSet, "G22", DictionaryId.WmTypeOfWithholdingTax);
        this.ReadWmData(dataSet, "GW3", DictionaryId.WmMifiD2849);
        this.ReadWmData(dataSet, "GW6", DictionaryId.WmMifiD2850);
        this.ReadWmData(dataSet, "GW7", DictionaryId.WmMifiD2851);
        this.ReadWmData(dataSet, "GW8", DictionaryId.WmMifiD2852);
        this.ReadWmData(dataSet, "GW5", DictionaryId.WmMifiD2853);
        this.ReadWmData(dataSet, "FD6", DictionaryId.WmMifiD2854);
        this.ReadWmData(dataSet, "GW9", DictionaryId.WmMifiD2855);
        this.ReadWmData(dataSet, "GX1", DictionaryId.WmMifiD2856);
        this.ReadWmData(dataSet, "GX2", DictionaryId.WmMifiD2857);
        this.ReadWmData(dataSet, "GY6", DictionaryId.WmMifiD2858);
        this.ReadWmData(dataSet, "GY7", DictionaryId.WmMifiD2859);
        // The negative ids reuse the same tables as the earlier calls ("GW6" feeds both
        // WmMifiD2850 and WmMifiD2861), and each gets its own copy of the map.
        this.ReadWmData(dataSet, "GW6", DictionaryId.WmMifiD2861);
        this.ReadWmData(dataSet, "GW7", DictionaryId.WmMifiD2862);
        this.ReadWmData(dataSet, "GW8", DictionaryId.WmMifiD2863);
        this.ReadWmData(dataSet, "GW5", DictionaryId.WmMifiD2864);
        this.ReadWmData(dataSet, "GW9", DictionaryId.WmMifiD2865);
        this.ReadWmData(dataSet, "GX1", DictionaryId.WmMifiD2866);
        this.ReadWmData(dataSet, "GX2", DictionaryId.WmMifiD2867);
        this.ReadWmData(dataSet, "GY6", DictionaryId.WmMifiD2868);
        this.ReadWmData(dataSet, "GY7", DictionaryId.WmMifiD2869);
        this.ReadWmData(dataSet, "FB6", DictionaryId.WmMifiD2870);
        this.ReadWmData(dataSet, "FB7", DictionaryId.WmMifiD2871);
        this.ReadWmData(dataSet, "FB8", DictionaryId.WmMifiD2872);
        this.ReadWmData(dataSet, "GZ5", DictionaryId.WmMifiD2873);
        this.ReadWmData(dataSet, "FD4", DictionaryId.WmMifiD2874);
        this.ReadWmData(dataSet, "GY8", DictionaryId.WmMifiD2875);
        this.ReadWmData(dataSet, "GZ3", DictionaryId.WmMifiD2876);
        this.ReadWmData(dataSet, "GZ4", DictionaryId.WmMifiD2877);
      }
      catch (Exception ex)
      {
        AppUtils.Logger.Info("DictionaryProvider: Lesen der Wm-Datenverzeichnisse fehlgeschlagen (" + fileName + ", " + ex.Message + ").");
      }
    }

    /// <summary>
    /// Dispatches a file that is already local to its parser by kind.
    /// </summary>
    private void ReadData(DictionaryFile dictionaryFile, string fileName)
    {
      switch (dictionaryFile)
      {
        case DictionaryFile.ExchangeNames:
          this.ReadExchangeNames(fileName);
          break;
        case DictionaryFile.WmData:
          this.ReadWmData(fileName);
          break;
      }
    }

    /// <summary>
    /// Callback for both steps of the exchange-names download. If the finished file is the .md5,
    /// the local ExchangeNames.xml in the Settings directory is read when its hash matches, and
    /// otherwise the XML is downloaded over it. If the finished file is the XML, it is parsed.
    /// </summary>
    private void downloadRequest_Succeeded(DownloadRequestBase<DictionaryFile> downloadRequest)
    {
      // The .md5 step is told apart only by the local file name of the finished request.
      if (downloadRequest.LocalFileName.EndsWith(".md5"))
      {
        string localFile = Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Settings), "ExchangeNames.xml");

        if (File.Exists(localFile))
        {
          using (FileStream fileStream = new FileStream(downloadRequest.LocalFileName, FileMode.Open))
          {
            using (StreamReader streamReader = new StreamReader(fileStream))
            {
              string remoteHash = streamReader.ReadToEnd();
              string localHash = string.Empty;

              using (MD5 md5 = MD5.Create())
              {
                using (Stream stream = File.OpenRead(localFile))
                {
                  // Gives lowercase hex with no separators: BitConverter gives "AB-01-…", which
                  // becomes "ab01…".
                  localHash = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLower();
                }
              }

              // Compared with exact string equality and no trimming, so the downloaded text must
              // be exactly the 32 lowercase hex digits. On a match no XML download is made.
              if (remoteHash == localHash)
              {
                this.ReadData(downloadRequest.UserData, localFile);

                return;
              }
            }
          }
        }

        NetworkCredential credential = new NetworkCredential(TextUtil.DecryptPassword(AppUtils.ApplicationSettings["EXCHANGE_NAMES_USER"]), TextUtil.DecryptPassword(AppUtils.ApplicationSettings["EXCHANGE_NAMES_PASSWORD"]));
        // The XML is saved over the local file whose hash was just compared, and it comes back to
        // this same method, where the non-.md5 branch parses it.
        DownloadRequest<DictionaryFile> request = new DownloadRequest<DictionaryFile>(AppUtils.UrlManager.GetUrl("EXCHANGE_NAMES") + "GalsatoExchangeCodes.xml",
                                                                                      localFile,
                                                                                      this.proxy,
                                                                                      null,
                                                                                      this.downloadRequest_Succeeded,
                                                                                      this.downloadRequest_Failed,
                                                                                      downloadRequest.UserData,
                                                                                      credential);

        this.webRequestServer.BeginRequest(request);
      }
      else
      {
        // The XML download completed, so its saved copy is parsed.
        this.ReadData(downloadRequest.UserData, downloadRequest.LocalFileName);
      }
    }

    /// <summary>
    /// Failure callback for the same chain. If the hash download fails, it tries the XML download
    /// anyway. If the XML download fails, it falls back to the ExchangeNames.xml shipped in the
    /// Databases directory.
    /// </summary>
    private void downloadRequest_Failed(DownloadRequestBase<DictionaryFile> downloadRequest, Exception ex)
    {
      if (downloadRequest.LocalFileName.EndsWith(".md5"))
      {
        NetworkCredential credential = new NetworkCredential(TextUtil.DecryptPassword(AppUtils.ApplicationSettings["EXCHANGE_NAMES_USER"]), TextUtil.DecryptPassword(AppUtils.ApplicationSettings["EXCHANGE_NAMES_PASSWORD"]));
        DownloadRequest<DictionaryFile> request = new DownloadRequest<DictionaryFile>(AppUtils.UrlManager.GetUrl("EXCHANGE_NAMES") + "GalsatoExchangeCodes.xml",
                                                                                      Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Settings), "ExchangeNames.xml"),
                                                                                      this.proxy,
                                                                                      null,
                                                                                      this.downloadRequest_Succeeded,
                                                                                      this.downloadRequest_Failed,
                                                                                      downloadRequest.UserData,
                                                                                      credential);
        this.webRequestServer.BeginRequest(request);
      }
      else
      {
        // Only ExchangeNames has a fallback file. Any other kind re-reads the local file name of
        // the failed request.
        if (downloadRequest.UserData == DictionaryFile.ExchangeNames)
        {
          this.ReadData(downloadRequest.UserData, Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Databases), "ExchangeNames.xml"));
        }
        else
        {
          this.ReadData(downloadRequest.UserData, downloadRequest.LocalFileName);
        }
      }
    }

    /// <summary>
    /// Starts loading one file. ExchangeNames has a URL, so it begins with the hash download and
    /// returns. WmData has no URL and is parsed at once from the Databases directory.
    /// </summary>
    private void ReadData(DictionaryFile dictionaryFile)
    {
      string url = null;
      NetworkCredential credential = null;
      string localFile = null;

      switch (dictionaryFile)
      {
        case DictionaryFile.ExchangeNames:
          url = AppUtils.UrlManager.GetUrl("EXCHANGE_NAMES") + "GalsatoExchangeCodes.md5";
          credential = new NetworkCredential(TextUtil.DecryptPassword(AppUtils.ApplicationSettings["EXCHANGE_NAMES_USER"]), TextUtil.DecryptPassword(AppUtils.ApplicationSettings["EXCHANGE_NAMES_PASSWORD"]));
          localFile = Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Cache), "ExchangeCodes.md5");
          break;
        case DictionaryFile.WmData:
          localFile = Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Databases), "WMData.xml");
          break;
      }

      // A download needs both a URL and a target file. With only a file the read happens
      // synchronously, and with neither nothing happens.
      if (!string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(localFile))
      {
        DownloadRequest<DictionaryFile> request = new DownloadRequest<DictionaryFile>(url, localFile, this.proxy, null, this.downloadRequest_Succeeded, this.downloadRequest_Failed, dictionaryFile, credential);

        this.webRequestServer.BeginRequest(request);
      }
      else if (!string.IsNullOrEmpty(localFile))
      {
        this.ReadData(dictionaryFile, localFile);
      }
    }

    #region Mappings

    /// <summary>
    /// Registers the Compensation table. Keys "1" and "2" are added only when both translations are
    /// non-empty, and otherwise the table stays empty.
    /// </summary>
    private void SetCompensationMappings()
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      this.dictionaries.Add(DictionaryId.Compensation, dictionary);
      string nominalMargin = AppUtils.Translations["DATA.COMPENSATION_MARGIN_NOMINAL_VALUE"];
      string marketMargin = AppUtils.Translations["DATA.COMPENSATION_MARGIN_MARKET_VALUE"];

      if (!string.IsNullOrEmpty(nominalMargin) && !string.IsNullOrEmpty(marketMargin))
      {
        dictionary.Add("1", nominalMargin);
        dictionary.Add("2", marketMargin);
      }
    }

    /// <summary>
    /// Registers the TradingHold table with keys "2" and "17". Source values have their spaces
    /// removed before lookup, so "1 7" finds "17".
    /// </summary>
    private void SetTradingHoldMappings()
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      this.dictionaries.Add(DictionaryId.TradingHold, dictionary);
      string kaufSperre = AppUtils.Translations["DATA.DFP_TRADING_HOLD_1725_2"];
      string verkaufSperre = AppUtils.Translations["DATA.DFP_TRADING_HOLD_1725_17"];
      dictionary.Add("2", kaufSperre);
      dictionary.Add("17", verkaufSperre);
    }

    /// <summary>
    /// Registers TradingHoldInfo with keys "0" to "7", eight entries, each translated from the key
    /// prefix plus the digit, for example "..._1711_3" for "3".
    /// </summary>
    private void SetTradingHoldInfoMappings()
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      this.dictionaries.Add(DictionaryId.TradingHoldInfo, dictionary);
      string keyString = "DATA.DFP_TRADING_HOLDINFO_1711_";

      for (int i = 0; i < 8; i++)
      {
        string value = AppUtils.Translations[keyString + i.ToString()];
        dictionary.Add(i.ToString(), value);
      }
    }
    #endregion

    /// <summary>
    /// Looks up the requested field's metadata, which must be a DictionaryFieldMapItem or the cast
    /// throws, and returns the cache field for the same instrument with its SourceId.
    /// </summary>
    private Field GetSourceField(FieldRequest request)
    {
      DictionaryFieldMapItem dictionaryFieldMapItem = (DictionaryFieldMapItem)this.FieldCache.MetaData[request.FieldId];
      return this.FieldCache[request.Instrument, dictionaryFieldMapItem.SourceId];
    }

    /// <summary>
    /// Registers the requested field against its source and subscribes the source once per
    /// instrument.
    /// </summary>
    protected override void OnFieldAdded(FieldRequest request)
    {
      Field sourceField = this.GetSourceField(request);

      // The mapping list is built only on the first request for a source. For a shared source it
      // lists every sibling field id, even those not requested yet, so one source update fills
      // them all.
      if (!this.fieldMapping.ContainsKey(sourceField))
      {
        List<Field> list = new List<Field>();
        List<string> fieldIdList = new List<string>();

        if (this.fieldMappingsWithSameSourceField.TryGetValue(sourceField.MetaData.Id, out fieldIdList))
        {
          foreach (string id in fieldIdList)
          {
            list.Add(this.FieldCache[request.Instrument, id]);
          }
        }
        else
        {
          list.Add(this.FieldCache[request.Instrument, request.FieldId]);
        }
        this.fieldMapping.Add(sourceField, list);
      }

      // New source: it is marked as waiting and subscribed, and its first valid value later
      // releases the mapped fields in fieldCache_BeforeChanged.
      if (!this.fields.ContainsField(sourceField))
      {
        this.waitingForRecap.Add(sourceField);
        this.fields.Add(sourceField);
      }
      else
      {
        // The source already delivered a valid value, so no further first value will come to
        // release this field; its pending recap is removed here. While the source is still
        // waiting, the removal is left to fieldCache_BeforeChanged or RecapsReceivedCallback.
        if (!this.waitingForRecap.Contains(sourceField))
        {
          RemovePendingRecap(request.Instrument, request.FieldId);
        }
      }
    }

    /// <summary>
    /// Unsubscribes the source when no sibling still uses it, then drops the requested field from
    /// the cache unless it is still held in the field set chosen by !request.Update.
    /// </summary>
    protected override void OnFieldRemoved(FieldRequest request)
    {
      Field sourceField = this.GetSourceField(request);
      DictionaryFieldMapItem dictionaryFieldMapItem = (DictionaryFieldMapItem)this.FieldCache.MetaData[request.FieldId];
      // The source is unsubscribed and its whole mapping dropped only when no other field mapped
      // from the same source is still requested for the instrument.
      bool sourceStillUsed = false;
      List<string> sharedIds;

      if (this.fieldMappingsWithSameSourceField.TryGetValue(dictionaryFieldMapItem.SourceId, out sharedIds))
      {
        foreach (string id in sharedIds)
        {
          // For "144", "1571" and "2578", any sibling still held for the instrument in either
          // field set keeps the source alive. Sources with a single mapped field are always
          // released.
          if (id != request.FieldId && (this.GetFields(false).Contains(id, request.Instrument) || this.GetFields(true).Contains(id, request.Instrument)))
          {
            sourceStillUsed = true;
          }
        }
      }

      if (!sourceStillUsed)
      {
        this.fields.Remove(this.FieldCache[request.Instrument, dictionaryFieldMapItem.SourceId]);
        this.fieldMapping.Remove(sourceField);
      }

      // The opposite set is checked, so a field still held there stays in the cache.
      if(!this.GetFields(!request.Update).Contains(request.FieldId, request.Instrument)) 
      {
        RemoveFromCache(request.Instrument, new string[]{request.FieldId});
      }
    }

    /// <summary>
    /// Runs before a cache change is published. For every source field in the change that has a
    /// mapping and a valid value, it translates the value into each mapped field. It then appends
    /// those fields to the same list so they are published together with the source. Sources with
    /// no valid value leave their mapped fields untouched.
    /// </summary>
    private void fieldCache_BeforeChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
    {
      foreach (FieldList fieldList in e.Fields.Values)
      {
        List<Field> fieldsToBeAdded = new List<Field>();

        foreach (Field sourceField in fieldList)
        {
          List<Field> fields;
          if (this.fieldMapping.TryGetValue(sourceField, out fields))
          {
            // The first valid value ends the source's wait, which OnFieldAdded checks for later
            // requests.
            if (sourceField.HasValidValue)
            {
              if (this.waitingForRecap.Contains(sourceField))
              {
                this.waitingForRecap.Remove(sourceField);
              }
              string key;

              // For these source ids the key is the integer value as text, for example 12 becomes
              // "12". The other sources use the string value.
              if (sourceField.MetaData.Id == "1571" || sourceField.MetaData.Id == "2594" || sourceField.MetaData.Id == "2595" || sourceField.MetaData.Id == "2596" || sourceField.MetaData.Id == "2597")
              {
                key = sourceField.IntegerValue.ToString();
              }
              else
              {
                key = sourceField.StringValue;

                // Spaces are removed for the trading-hold sources so that the key matches the
                // table keys set in the Set...Mappings methods.
                if (sourceField.MetaData.Id == "1725" || sourceField.MetaData.Id == "1711")
                {
                  key = key.Replace(" ", "");
                }
              }
              Dictionary<string, string> dictionary;

              foreach (Field fieldToMap in fields)
              {
                DictionaryFieldMapItem mapItem = fieldToMap.MetaData as DictionaryFieldMapItem;
                
                // Only the first two characters are kept, so "1234" becomes "12". The change is
                // made to key itself, so any later field in this loop sees the shortened key.
                if(mapItem.DictionaryId == DictionaryId.WmSectorSimplified && key.Length > 2) 
                {
                  key = key.Remove(2, key.Length - 2);
                }

                // A missing table, such as one absent from the data file, leaves the field as it
                // was, but the pending recap is still removed below.
                if (this.dictionaries.TryGetValue(mapItem.DictionaryId, out dictionary))
                {
                  if (mapItem.HasSplittableMultiValues)
                  {
                    this.MultiFieldMapping(key, fieldsToBeAdded, fieldToMap, sourceField, dictionary);
                  }
                  else
                  {
                    this.SingleFieldMapping(key, fieldsToBeAdded, fieldToMap, sourceField, dictionary);
                  }
                }
                // Done for every mapped field whether or not a value was found, so requests never
                // stay pending for a source that has delivered a value.
                RemovePendingRecap(fieldToMap.Instrument, fieldToMap.MetaData.Id);
              }
            }
          }
        }

        // Appended only after the loops, so the list being enumerated is not changed during the
        // foreach.
        foreach (Field fieldToBeAdded in fieldsToBeAdded)
        {
          fieldList.Add(fieldToBeAdded);
        }
      }
    }

    /// <summary>
    /// Translates one key. A hit copies the text, quality and mode from the source and queues the
    /// field once. A miss clears the field to empty with Unknown quality and mode and does not
    /// queue it, so the cleared value is not published with this change.
    /// </summary>
    private void SingleFieldMapping(string key, List<Field> fieldsToBeAdded, Field fieldToMap, Field sourceField, Dictionary<string, string> mappingValues)
    {
      string value;

      if (mappingValues.TryGetValue(key, out value))
      {
        fieldToMap.StringValue = value;
        fieldToMap.Quality = sourceField.Quality;
        fieldToMap.Mode = sourceField.Mode;

        if (!fieldsToBeAdded.Contains(fieldToMap))
        {
          fieldsToBeAdded.Add(fieldToMap);
        }
      }
      else
      {
        fieldToMap.StringValue = string.Empty;
        fieldToMap.Quality = Field.DataQuality.Unknown;
        fieldToMap.Mode = Field.DataMode.Unknown;
      }
    }

    /// <summary>
    /// Splits key on ';', translates each part and joins the hits with valueSeperator; parts not in
    /// the table are dropped. For example, with "1;3;9", 1→A, 3→B and no 9, the result is "A | B".
    /// If nothing is found, the field is cleared exactly as in SingleFieldMapping.
    /// </summary>
    private void MultiFieldMapping(string key, List<Field> fieldsToBeAdded, Field fieldToMap, Field sourceField, Dictionary<string, string> mappingValues)
    {
      string wert = string.Empty;
      string[] keyArray = key.Split(new char[] {';'});

      foreach (string k in keyArray)
      {
        string value = string.Empty;

        if (mappingValues.TryGetValue(k, out value))
        {
          if (wert == string.Empty)
          {
            wert = value;
          }
          else
          {
            wert += valueSeperator + value;
          }
        }
      }

      // An empty key, or one with no known parts, ends here.
      if (string.IsNullOrEmpty(wert))
      {
        fieldToMap.StringValue = string.Empty;
        fieldToMap.Quality = Field.DataQuality.Unknown;
        fieldToMap.Mode = Field.DataMode.Unknown;
      }
      else
      {
        fieldToMap.StringValue = wert;
        fieldToMap.Quality = sourceField.Quality;
        fieldToMap.Mode = sourceField.Mode;

        if (!fieldsToBeAdded.Contains(fieldToMap))
        {
          fieldsToBeAdded.Add(fieldToMap);
        }
      }
    }

    /// <summary>
    /// Called when the consumer reports that recaps have arrived. Sources still without a valid
    /// value release all their mapped fields, so those requests stop waiting.
    /// </summary>
    private void RecapsReceivedCallback()
    {
      foreach (KeyValuePair<Field, List<Field>> fieldMappingKeyValuePair in this.fieldMapping)
      {
        if (!fieldMappingKeyValuePair.Key.HasValidValue)
        {
          foreach (Field mappedField in fieldMappingKeyValuePair.Value)
          {
            RemovePendingRecap(fieldMappingKeyValuePair.Key.Instrument, mappedField.MetaData.Id);
          }
        }
      }
      // Every waiting mark is cleared, including ones for sources that are still invalid. Later
      // requests for those sources then release at once in OnFieldAdded.
      this.waitingForRecap.Clear();
    }

    /// <summary>
    /// Returns the live ExchangeNames table, not a copy. It returns null until ReadExchangeNames
    /// has registered it.
    /// </summary>
    internal Dictionary<string, string> GetExchangeNames()
    {
      Dictionary<string, string> dictionary = null;

      if (this.dictionaries.TryGetValue(DictionaryId.ExchangeNames, out dictionary))
      {
        return dictionary;
      }

      return null;
    }

    /// <summary>
    /// Disposes the consumer and nulls the field, so a second Dispose skips it before the base
    /// cleanup.
    /// </summary>
    public override void Dispose()
    {
      if (this.fields != null)
      {
        this.fields.Dispose();
        this.fields = null;
      }

      base.Dispose();
    }
  }

  #endregion
}
