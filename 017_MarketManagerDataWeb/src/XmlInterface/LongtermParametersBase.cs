using System;
using System.Collections.Generic;
using static MarketManager.Core.AppUtils;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using Raldator.Common.Data;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Stellt die Basisparameter für Longterm-Abfragen dar.
    /// </summary>
    public class LongtermParametersBase : TimeSeriesParameters
    {
        /// <summary>
        /// Legt den zu verwendenden Ticktyp fest.
        /// </summary>
        protected TickType tickType;
        /// <summary>
        /// Legt die zu verwendende Währung fest.
        /// </summary>
        protected string currency;
        /// <summary>
        /// Legt fest ob Dividenden einfließen sollen.
        /// </summary>
        protected bool withDividends;
        /// <summary>
        /// Legt fest ob Corporate Actions einfließen sollen.
        /// </summary>
        protected bool withCorporateActions;
        /// <summary>
        /// Legt fest ob das Ende einer Aggregationsperiode angeglichen werden soll.
        /// </summary>
        protected bool alignEndWithAggregationPeriod;

        #region Konstruktoren.
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="id">Eindeutiger Anfragebezeichner.</param>
        /// <param name="instrument">Anzufragendes Symbol.</param>
        /// <param name="secType">Wertetyp des Symbols.</param>
        /// <param name="startDateTime">Anfragedatum und -uhrzeit des ersten anzufragenden Datenpunkts.</param>
        /// <param name="endDateTime">Anfragedatum und -uhrzeit des letzten anzufragenden Datenpunkts. Ist aggregateCount größer 0, so wird dieser Parameter überschrieben.</param>
        /// <param name="aggregation">Aggregationseinheit der anzufragenden Zeitreihe.</param>
        /// <param name="timeSeriesValues">Werteelemente der anzufragenden Zeitreihe. In letzter Linie entscheidend ist jedoch die erhaltene Antwort von der XML-Schnittstelle. Wenn die XML-Schnittstelle die angefragten Werte in ihrer Antwort nicht enthält, so ist die erhaltene Zeitreihe nicht nutzbar.</param>
        /// <param name="ignoreCount">Gibt an, ob die Einstellung im Requestconfig für die Obergrenze zu empfangender und einfügender Zeitreihenelementen für diese und alle folgenden Anfragen ignoriert werden soll.</param>
        /// <param name="aggregateCount">Anzahl der anzufragenden Zeitreihenelemente. Wird der Parameter endDateTime nicht im vereinbarten Wertebereich angefragt, wird zweitweise der Parameter endDateTime in der aktuellen Sessiondatei verwendet, wenn lastUsedRequestRange aktiviert ist.</param>
        /// <param name="dataSeries">Dataseries für eingehende DataRecords als Ziel.</param>
        /// <param name="currency">Währung der anzufragenden Zeitreihe.</param>
        /// <param name="withDividends">Legt fest, ob die anzufragenden Daten Dividendenangaben enthalten sollen.</param>
        /// <param name="withCorporateActions">Legt fest, ob die anzufragenden Daten Kapitalmaßnahmenangaben enthalten sollen.</param>
        public LongtermParametersBase(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, int aggregateCount, IDataSeries dataSeries, string currency, bool withDividends, bool withCorporateActions)
            : this(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, aggregateCount, dataSeries, TickType.Trade, currency, withDividends, withCorporateActions)
        { }
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="id">Eindeutiger Anfragebezeichner.</param>
        /// <param name="instrument">Anzufragendes Symbol.</param>
        /// <param name="secType">Wertetyp des Symbols.</param>
        /// <param name="startDateTime">Anfragedatum und -uhrzeit des ersten anzufragenden Datenpunkts.</param>
        /// <param name="endDateTime">Anfragedatum und -uhrzeit des letzten anzufragenden Datenpunkts. Ist aggregateCount größer 0, so wird dieser Parameter überschrieben.</param>
        /// <param name="aggregation">Aggregationseinheit der anzufragenden Zeitreihe.</param>
        /// <param name="timeSeriesValues">Werteelemente der anzufragenden Zeitreihe. In letzter Linie entscheidend ist jedoch die erhaltene Antwort von der XML-Schnittstelle. Wenn die XML-Schnittstelle die angefragten Werte in ihrer Antwort nicht enthält, so ist die erhaltene Zeitreihe nicht nutzbar.</param>
        /// <param name="ignoreCount">Gibt an, ob die Einstellung im Requestconfig für die Obergrenze zu empfangender und einfügender Zeitreihenelementen für diese und alle folgenden Anfragen ignoriert werden soll.</param>
        /// <param name="aggregateCount">Anzahl der anzufragenden Zeitreihenelemente. Wird der Parameter endDateTime nicht im vereinbarten Wertebereich angefragt, wird zweitweise der Parameter endDateTime in der aktuellen Sessiondatei verwendet, wenn lastUsedRequestRange aktiviert ist.</param>
        /// <param name="dataSeries">Dataseries für eingehende DataRecords als Ziel.</param>
        /// <param name="currency">Währung der anzufragenden Zeitreihe.</param>
        /// <param name="withDividends">Legt fest, ob die anzufragenden Daten Dividendenangaben enthalten sollen.</param>
        /// <param name="withCorporateActions">Legt fest, ob die anzufragenden Daten Kapitalmaßnahmenangaben enthalten sollen.</param>
        /// <param name="alignEndWithAggregationPeriod">Legt fest, ob das Ende der zu aggregierenden Zeitreihe angeglichen werden soll.</param>
        public LongtermParametersBase(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, int aggregateCount, IDataSeries dataSeries, string currency, bool withDividends, bool withCorporateActions,bool alignEndWithAggregationPeriod)
            : this(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, aggregateCount, dataSeries, TickType.Trade, currency, withDividends, withCorporateActions, alignEndWithAggregationPeriod)
        {
            // These three fields are already set by the chained constructor; setting them again
            // does not change anything.
            this.currency = currency;
            this.withDividends = withDividends;
            this.withCorporateActions = withCorporateActions;
        }
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="id">Eindeutiger Anfragebezeichner.</param>
        /// <param name="instrument">Anzufragendes Symbol.</param>
        /// <param name="secType">Wertetyp des Symbols.</param>
        /// <param name="startDateTime">Anfragedatum und -uhrzeit des ersten anzufragenden Datenpunkts.</param>
        /// <param name="endDateTime">Anfragedatum und -uhrzeit des letzten anzufragenden Datenpunkts. Ist aggregateCount größer 0, so wird dieser Parameter überschrieben.</param>
        /// <param name="aggregation">Aggregationseinheit der anzufragenden Zeitreihe.</param>
        /// <param name="timeSeriesValues">Werteelemente der anzufragenden Zeitreihe. In letzter Linie entscheidend ist jedoch die erhaltene Antwort von der XML-Schnittstelle. Wenn die XML-Schnittstelle die angefragten Werte in ihrer Antwort nicht enthält, so ist die erhaltene Zeitreihe nicht nutzbar.</param>
        /// <param name="ignoreCount">Gibt an, ob die Einstellung im Requestconfig für die Obergrenze zu empfangender und einfügender Zeitreihenelementen für diese und alle folgenden Anfragen ignoriert werden soll.</param>
        /// <param name="dataSeries">Dataseries für eingehende DataRecords als Ziel.</param>
        /// <param name="currency">Währung der anzufragenden Zeitreihe.</param>
        /// <param name="withDividends">Legt fest, ob die anzufragenden Daten Dividendenangaben enthalten sollen.</param>
        /// <param name="withCorporateActions">Legt fest, ob die anzufragenden Daten Kapitalmaßnahmenangaben enthalten sollen.</param>
        public LongtermParametersBase(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, IDataSeries dataSeries, string currency, bool withDividends, bool withCorporateActions)
            : this(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, 0, dataSeries, TickType.Trade, currency, withDividends, withCorporateActions)
        { }
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="id">Eindeutiger Anfragebezeichner.</param>
        /// <param name="instrument">Anzufragendes Symbol.</param>
        /// <param name="secType">Wertetyp des Symbols.</param>
        /// <param name="startDateTime">Anfragedatum und -uhrzeit des ersten anzufragenden Datenpunkts.</param>
        /// <param name="endDateTime">Anfragedatum und -uhrzeit des letzten anzufragenden Datenpunkts. Ist AggregateCount größer 0, so wird dieser Parameter überschrieben.</param>
        /// <param name="aggregation">Aggregationseinheit der anzufragenden Zeitreihe.</param>
        /// <param name="timeSeriesValues">Werteelemente der anzufragenden Zeitreihe. In letzter Linie entscheidend ist jedoch die erhaltene Antwort von der XML-Schnittstelle. Wenn die XML-Schnittstelle die angefragten Werte in ihrer Antwort nicht enthält, so ist die erhaltene Zeitreihe nicht nutzbar.</param>
        /// <param name="ignoreCount">Gibt an, ob die Einstellung im Requestconfig für die Obergrenze zu empfangender und einfügender Zeitreihenelementen für diese und alle folgenden Anfragen ignoriert werden soll.</param>
        /// <param name="aggregateCount">Anzahl der anzufragenden Zeitreihenelemente. Wird der Parameter endDateTime nicht im vereinbarten Wertebereich angefragt, wird zweitweise der Parameter endDateTime in der aktuellen Sessiondatei verwendet, wenn lastUsedRequestRange aktiviert ist.</param>
        /// <param name="dataSeries">Dataseries für eingehende DataRecords als Ziel.</param>
        /// <param name="tickType">Der zu verwendenden Ticktyp.</param>
        /// <param name="currency">Währung der anzufragenden Zeitreihe.</param>
        /// <param name="withDividends">Legt fest, ob die anzufragenden Daten Dividendenangaben enthalten sollen.</param>
        /// <param name="withCorporateActions">Legt fest, ob die anzufragenden Daten Kapitalmaßnahmenangaben enthalten sollen.</param>
        public LongtermParametersBase(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, int aggregateCount, IDataSeries dataSeries, TickType tickType, string currency, bool withDividends, bool withCorporateActions)
            : this(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, aggregateCount, dataSeries,tickType,currency,withDividends,withCorporateActions, false)
        { }
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="id">Eindeutiger Anfragebezeichner.</param>
        /// <param name="instrument">Anzufragendes Symbol.</param>
        /// <param name="secType">Wertetyp des Symbols.</param>
        /// <param name="startDateTime">Anfragedatum und -uhrzeit des ersten anzufragenden Datenpunkts.</param>
        /// <param name="endDateTime">Anfragedatum und -uhrzeit des letzten anzufragenden Datenpunkts. Ist aggregateCount größer 0, so wird dieser Parameter überschrieben.</param>
        /// <param name="aggregation">Aggregationseinheit der anzufragenden Zeitreihe.</param>
        /// <param name="timeSeriesValues">Werteelemente der anzufragenden Zeitreihe. In letzter Linie entscheidend ist jedoch die erhaltene Antwort von der XML-Schnittstelle. Wenn die XML-Schnittstelle die angefragten Werte in ihrer Antwort nicht enthält, so ist die erhaltene Zeitreihe nicht nutzbar.</param>
        /// <param name="ignoreCount">Gibt an, ob die Einstellung im Requestconfig für die Obergrenze zu empfangender und einfügender Zeitreihenelementen für diese und alle folgenden Anfragen ignoriert werden soll.</param>
        /// <param name="aggregateCount">Anzahl der anzufragenden Zeitreihenelemente. Wird der Parameter endDateTime nicht im vereinbarten Wertebereich angefragt, wird zweitweise der Parameter endDateTime in der aktuellen Sessiondatei verwendet, wenn lastUsedRequestRange aktiviert ist.</param>
        /// <param name="dataSeries">Dataseries für eingehende DataRecords als Ziel.</param>
        /// <param name="tickType">Der zu verwendenden Ticktyp.</param>
        /// <param name="currency">Währung der anzufragenden Zeitreihe.</param>
        /// <param name="withDividends">Legt fest, ob die anzufragenden Daten Dividendenangaben enthalten sollen.</param>
        /// <param name="withCorporateActions">Legt fest, ob die anzufragenden Daten Kapitalmaßnahmenangaben enthalten sollen.</param>
        /// <param name="alignEndWithAggregationPeriod">Legt fest, ob das Ende der zu aggregierenden Zeitreihe angeglichen werden soll.</param>
        public LongtermParametersBase(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, int aggregateCount, IDataSeries dataSeries, TickType tickType, string currency, bool withDividends, bool withCorporateActions,bool alignEndWithAggregationPeriod)
            : base(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, aggregateCount, dataSeries)
        {
            this.tickType = tickType;
            this.currency = currency;
            this.withDividends = withDividends;
            this.withCorporateActions = withCorporateActions;
            this.alignEndWithAggregationPeriod = alignEndWithAggregationPeriod;
        }
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="id">Eindeutiger Anfragebezeichner.</param>
        /// <param name="instrument">Anzufragendes Symbol.</param>
        /// <param name="secType">Wertetyp des Symbols.</param>
        /// <param name="startDateTime">Anfragedatum und -uhrzeit des ersten anzufragenden Datenpunkts.</param>
        /// <param name="endDateTime">Anfragedatum und -uhrzeit des letzten anzufragenden Datenpunkts. Ist aggregateCount größer 0, so wird dieser Parameter überschrieben.</param>
        /// <param name="aggregation">Aggregationseinheit der anzufragenden Zeitreihe.</param>
        /// <param name="timeSeriesValues">Werteelemente der anzufragenden Zeitreihe. In letzter Linie entscheidend ist jedoch die erhaltene Antwort von der XML-Schnittstelle. Wenn die XML-Schnittstelle die angefragten Werte in ihrer Antwort nicht enthält, so ist die erhaltene Zeitreihe nicht nutzbar.</param>
        /// <param name="ignoreCount">Gibt an, ob die Einstellung im Requestconfig für die Obergrenze zu empfangender und einfügender Zeitreihenelementen für diese und alle folgenden Anfragen ignoriert werden soll.</param>
        /// <param name="dataSeries">Dataseries für eingehende DataRecords als Ziel.</param>
        /// <param name="tickType">Der zu verwendenden Ticktyp.</param>
        /// <param name="currency">Währung der anzufragenden Zeitreihe.</param>
        /// <param name="withDividends">Legt fest, ob die anzufragenden Daten Dividendenangaben enthalten sollen.</param>
        /// <param name="withCorporateActions">Legt fest, ob die anzufragenden Daten Kapitalmaßnahmenangaben enthalten sollen.</param>
        public LongtermParametersBase(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, IDataSeries dataSeries, TickType tickType, string currency, bool withDividends, bool withCorporateActions)
            : this(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, 0, dataSeries, tickType, currency, withDividends, withCorporateActions)
        { }
        #endregion

        /// <summary>
        /// Stellt die Antwort der XML-Schnittstelle im Klartext dar.
        /// </summary>
        public MSC_HistoricData Result
        {
            // Returns null when no response has been set yet or when the response block is of
            // another type.
            get { return responseBlock as MSC_HistoricData; }
        }
        /// <summary>
        /// Gibt den gesetzten Ticktyp zurück.
        /// </summary>
        public TickType TickType
        {
            get { return tickType; }
        }
        /// <summary>
        /// Gibt die angeforderte Währung zurück.
        /// </summary>
        public string Currency
        {
            get { return currency; }
        }
        /// <summary>
        /// Gibt zurück ob in den angeforderten Daten Dividendenangaben enthalten sein sollen.
        /// </summary>
        public bool WithDividends
        {
            get { return withDividends; }
        }
        /// <summary>
        /// Gibt zurück ob in den angeforderten Daten Kapitalmaßnahmenangaben enthalten sein sollen.
        /// </summary>
        public bool WithCorporateActions
        {
            get { return withCorporateActions; }
        }
        /// <summary>
        /// Gibt an ob das Ende der zu aggregierenden Zeitreihe angeglichen werden soll.
        /// </summary>
        public bool AlignEndWithAggregationPeriod
        {
            get { return alignEndWithAggregationPeriod; }
        }
        /// <summary>
        /// Enthält die beantwortete Anfrage im Klartext.
        /// </summary>
        internal override GeneratedByXsd.BlockType ResponseBlock
        {
            get { return responseBlock; }
            set
            {
                // The base setter must run first so that Result reads the new block.
                base.ResponseBlock = value;
                var result = (Result as MSC_HistoricData);

                // Unlike the intraday case, there is no check for cancellation or count limits
                // here and no follow-up request is started.
                if (result != null)
                {
                    // Tradetype des Requests wird für alle erhaltenen QL2
                    if (Result.items.GetType() == typeof(BinaryTimeseries))
                    {
                        ((BinaryTimeseries)Result.items).TickType = GetProtobufTradeType();
                    }

                    // Always passes true for trade identifiers and for the last-request flag,
                    // because a historic answer is handled as a single complete request.
                    FillDataSeriesInternal(dataSeries, result.items, ignoreCount, true, true);
                }
            }
        }

        /// <summary>
        /// Gibt an ob der TickType LME-Typen enthält.
        /// </summary>
        private bool IsLMESpecificTickType
        {
            get
            {
                // These tick types cannot be requested directly. They are requested as TRADE, with
                // a field mapping that comes from GetLMESpecificTickTypeField.
                switch (tickType)
                {
                    case TickType.OfficialAsk:
                    case TickType.OfficialBid:
                    case TickType.UnofficialAsk:
                    case TickType.UnofficialBid:
                    case TickType.InterpoClosing:
                    case TickType.ProvEvaluation:
                    case TickType.Settlement:
                        return true;
                    default :
                        return false;
                }
            }
        }
        /// <summary>
        /// Gibt an ob der TickType futurespezifische Typen enthält.
        /// </summary>
        private bool IsFutureSpecificTickType
        {
            get
            {
                // These tick types are requested as TRADE as well, with a field mapping that comes
                // from GetFutureSpecificTickTypeField.
                switch (tickType)
                {
                    case TickType.PreviousClose:
                    case TickType.PreviousSettlement:
                        return true;
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// Gibt an ob der Tickypte nicht von der langfristabfrage unterstützt wird.
        /// </summary>
        public bool IsNotRequestableTickType
        {
            get
            {
                // LastPrice is the only tick type that is sent as TRADE without any field mapping.
                TickType pTickType = tickType;
                switch (pTickType)
                {
                    case TickType.LastPrice:
                        return true;
                    default :
                        return false;
                }
            }
        }

        /// <summary>
        /// Erstellt die für den XML-String notwendige Requested-Block-Anweisung.
        /// </summary>
        /// <param name="instrument">Anzufragendes Symbol.</param>
        /// <param name="secType">Wertetyp des Symbols, wird ignoriert.</param>
        protected override void CreateRequestedBlock(string instrument, SecType secType)
        {
            // Die Aggregationseinheit wird im string-Format gespeichert
            String aggregation = AggregationString;

            // Stores secType first because GetTimeSeriesValues reads this.secType.
            this.secType = secType;
            // Bestimmt die Elemente.
            if (GetTimeSeriesValues(aggregation, this.secType, ref timeSeriesValues))
            {
                // If GetTimeSeriesValues returns false, requestedBlock stays unchanged and the
                // base call below still runs.
                RequestedBlockType fullRequestedBlock = new RequestedBlockType();
                
                fullRequestedBlock.key = "MSC_HistoricData";
                fullRequestedBlock.id = Id;
                
                var paramaterList = new List<RequestedBlockTypeParameter>();

                switch(Request.Config.HistoricDataFormat)
                {
                    case "PROTOBUF":
                        paramaterList.Add(new RequestedBlockTypeParameter("format", "PROTOBUF"));
                        break;
                    case "XML":
                        paramaterList.Add(new RequestedBlockTypeParameter("format", "XML"));
                        break;
                    // An unknown format only writes a log entry. No format parameter is sent, so
                    // the service answers with its default.
                    default:
                        var msg = "LongtermParametersBase: Unbekanntes MscHistoricDataFormat '" + Request.Config.HistoricDataFormat + "'. Parameter wird nicht gesetzt.";
                        MarketManager.Core.AppUtils.Logger.Info(msg);
                        // kein format setzen => xml !
                        break;
                }

                paramaterList.Add(new RequestedBlockTypeParameter("symbol", instrument));
                paramaterList.Add(new RequestedBlockTypeParameter("symbolStrategy", "vwdcode"));
                paramaterList.Add(new RequestedBlockTypeParameter("aggregation", aggregation));
                paramaterList.Add(new RequestedBlockTypeParameter("start", startDateTime.ToString(dateTimeFormatString)));

                // DateTime.MinValue means no end was given, so the end parameter is left out.
                if (endDateTime != DateTime.MinValue)
                {
                    paramaterList.Add(new RequestedBlockTypeParameter("end", endDateTime.ToString(dateTimeFormatString)));
                }

                // For Default, no type parameter is sent, so the service picks the element type
                // itself.
                if(timeSeriesValues != TimeSeriesValues.Default)
                    paramaterList.Add(new RequestedBlockTypeParameter("type", timeSeriesValues.ToString().ToUpper()));

                // The order of these checks matters, because each tick type falls into at most one
                // group and the plain tick type is only used as the last fallback.
                if(IsLMESpecificTickType)
                {
                    paramaterList.Add(new RequestedBlockTypeParameter("tickType", TickType.Trade.ToString().ToUpper()));
                    String lMESpecificTickTypeField = GetLMESpecificTickTypeField();
                    // All four price fields are mapped to the same source field. Example: for
                    // field F the value reads "O=F,H=F,L=F,C=F".
                    String mappingParameter = "O="+lMESpecificTickTypeField+",H="+lMESpecificTickTypeField+",L="+lMESpecificTickTypeField+",C="+lMESpecificTickTypeField;
                    paramaterList.Add(new RequestedBlockTypeParameter("baseField", mappingParameter));
                }
                else if(IsFutureSpecificTickType)
                {
                    paramaterList.Add(new RequestedBlockTypeParameter("tickType", TickType.Trade.ToString().ToUpper()));
                    String lMESpecificTickTypeField = GetFutureSpecificTickTypeField();
                    String mappingParameter = "O="+lMESpecificTickTypeField+",H="+lMESpecificTickTypeField+",L="+lMESpecificTickTypeField+",C="+lMESpecificTickTypeField;
                    paramaterList.Add(new RequestedBlockTypeParameter("baseField", mappingParameter));
                }
                else if(IsNotRequestableTickType)
                {
                    paramaterList.Add(new RequestedBlockTypeParameter("tickType", TickType.Trade.ToString().ToUpper()));
                }
                else
                {
                    paramaterList.Add(new RequestedBlockTypeParameter("tickType", tickType.ToString().ToUpper()));
                }

                // When currency is null or empty, no currency parameter is sent.
                if (!String.IsNullOrEmpty(currency))
                {
                    paramaterList.Add(new RequestedBlockTypeParameter("currency", currency));
                }

                // Booleans are sent upper-cased as TRUE or FALSE.
                paramaterList.Add(new RequestedBlockTypeParameter("blendDividends", withDividends.ToString().ToUpper()));
                paramaterList.Add(new RequestedBlockTypeParameter("blendCorporateActions", withCorporateActions.ToString().ToUpper()));
                paramaterList.Add(new RequestedBlockTypeParameter("alignEndWithAggregationPeriod", alignEndWithAggregationPeriod.ToString().ToUpper()));

                // Unlike the intraday request, numTrades is sent for any date range as soon as
                // aggregateCount is greater than 0.
                if(aggregateCount > 0)
                {
                    paramaterList.Add(new RequestedBlockTypeParameter("numTrades", aggregateCount.ToString()));
                }

                fullRequestedBlock.parameter = paramaterList.ToArray();

                requestedBlock = fullRequestedBlock;
            }

            base.CreateRequestedBlock(instrument, secType);
        }

        /// <summary>
        /// Ermittelt den Protobuf-Typ der gelieferten Zeitreihenelemente; kann von abgeleiteten Klassen überschrieben werden.
        /// </summary>
        public virtual Type GetProtobufTradeType()
        {
            // Requires a response block to be set; if Result is null, this throws.
            switch (Result.type)
            {
                case TickElementDataType.TICK:
                    return typeof(protobuf.Tick);
                case TickElementDataType.CLOSE:
                case TickElementDataType.OHLC:
                case TickElementDataType.OHLCV:
                    return typeof(protobuf.Ohlcv);
                case TickElementDataType.FUND:
                    return typeof(protobuf.FundPrice);
                default:
                    return typeof(object);
            }
        }
        
        /// <summary>
        /// Gibt das entsprechende Feld für den TickType zurück.
        /// </summary>
        private string GetLMESpecificTickTypeField()
        {
            // For a tick type that is not in this list, an empty string is returned; the caller
            // only calls this when IsLMESpecificTickType is true.
            String lMESpecificTickTypeField = String.Empty;

            switch(tickType)
            {
                case TickType.OfficialAsk:
                {
                    lMESpecificTickTypeField = "1168";
                    break;
                }
                case TickType.OfficialBid:
                {
                    lMESpecificTickTypeField = "1169";
                    break;
                }
                case TickType.UnofficialAsk:
                {
                    lMESpecificTickTypeField = "1170";
                    break;
                }
                case TickType.UnofficialBid:
                {
                    lMESpecificTickTypeField = "1171";
                    break;
                }
                case TickType.InterpoClosing:
                {
                    lMESpecificTickTypeField = "235";
                    break;
                }
                case TickType.ProvEvaluation:
                {
                    lMESpecificTickTypeField = "236";
                    break;
                }
                case TickType.Settlement:
                {
                    lMESpecificTickTypeField = "71";
                    break;
                }
            }

            return lMESpecificTickTypeField;
        }
        /// <summary>
        /// Gibt das entsprechende Feld für den TickType zurück.
        /// </summary>
        private string GetFutureSpecificTickTypeField()
        {
            // For a tick type that is not in this list, an empty string is returned; the caller
            // only calls this when IsFutureSpecificTickType is true.
            String lMESpecificTickTypeField = String.Empty;

            switch(tickType)
            {
                case TickType.PreviousClose:
                {
                    lMESpecificTickTypeField = "122";
                    break;
                }
                case TickType.PreviousSettlement:
                {
                    lMESpecificTickTypeField = "43";
                    break;
                }
            }

            return lMESpecificTickTypeField;
        }
    }
}
