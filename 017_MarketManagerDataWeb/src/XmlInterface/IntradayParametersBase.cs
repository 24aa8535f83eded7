 using System;
using System.Collections.Generic;

using static MarketManager.Core.AppUtils;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using Raldator.Common.Data;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Stellt die Basisparameter für Intradayabfragen dar.
    /// </summary>
    public class IntradayParametersBase : TimeSeriesParameters, ICloneable
    {
        /// <summary>
        /// Legt den zu verwendenden Ticktyp fest.
        /// </summary>
        protected TickType tickType;
        /// <summary>
        /// Gibt an ob TradeIdentifier ignoriert werden sollen
        /// </summary>
        protected bool ignoreTradeIdentifier;

        /// <summary>
        /// Speichert die übergeordneten Parameter der Zeitreihenanfrage, wenn diese rekursiv erfolgt
        /// </summary>
        private IntradayParametersBase parentParameters = null;

        #region Konstruktoren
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
        /// <param name="ignoreTradeIdentifier">Gibt an, ob TradeIdentifier ignoriert werden sollen</param>
        /// <param name="aggregateCount">Anzahl der anzufragenden Zeitreihenelemente. Wird der Parameter endDateTime nicht im vereinbarten Wertebereich angefragt, wird zweitweise der Parameter endDateTime in der aktuellen Sessiondatei verwendet, wenn lastUsedRequestRange aktiviert ist.</param>
        /// <param name="dataSeries">Dataseries für eingehende DataRecords als Ziel</param>
        /// <param name="tickType">Der zu verwendenden Ticktyp.</param>
        public IntradayParametersBase(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, bool ignoreTradeIdentifier, int aggregateCount, IDataSeries dataSeries, TickType tickType)
            : base(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, aggregateCount, dataSeries)
        {
            // The tick type is stored as given; TickTypeAsString sends it upper-cased as the
            // tickType parameter of every intraday request.
            this.tickType = tickType;
            // The shorter constructors always pass true here, so only this overload can turn
            // trade-identifier handling back on.
            this.ignoreTradeIdentifier = ignoreTradeIdentifier;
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
        /// <param name="aggregateCount">Anzahl der anzufragenden Zeitreihenelemente. Wird der Parameter endDateTime nicht im vereinbarten Wertebereich angefragt, wird zweitweise der Parameter endDateTime in der aktuellen Sessiondatei verwendet, wenn lastUsedRequestRange aktiviert ist.</param>
        /// <param name="dataSeries">Dataseries für eingehende DataRecords als Ziel</param>
        /// <param name="tickType">Der zu verwendenden Ticktyp.</param>
        public IntradayParametersBase(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, int aggregateCount, IDataSeries dataSeries, TickType tickType)
            : this(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, true, aggregateCount, dataSeries, tickType)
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
        /// <param name="dataSeries">Dataseries für eingehende DataRecords als Ziel</param>
        /// <param name="tickType">Der zu verwendenden Ticktyp.</param>
        public IntradayParametersBase(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, IDataSeries dataSeries, TickType tickType)
            : this(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, true, 0, dataSeries, tickType)
        { }
        #endregion         

        /// <summary>
        /// Stellt die Antwort der XML-Schnittstelle im Klartext dar.
        /// </summary>
        public MSC_TickData Result
        {
            // Returns null when no response has been set yet or when the response block is of
            // another type.
            get { return responseBlock as MSC_TickData; }
        }
        /// <summary>
        /// Gibt den gesetzten Ticktyp zurück.
        /// </summary>
        public TickType TickType
        {
            get { return tickType; }
        }
        /// <summary>
        /// Gibt an ob die Einstellung im Requestconfig für ignoreTradeIdentifier ignoriert werden soll.
        /// </summary>
        public bool IgnoreTradeIdentifier
        {
            get { return ignoreTradeIdentifier; }
        }
        /// <summary>
        /// Stellt TickType als string dar.
        /// </summary>
        protected virtual string TickTypeAsString
        {
            // Enum name upper-cased, so a member named Trade is sent as TRADE; derived classes may
            // override this to send a different value.
            get { return tickType.ToString().ToUpper(); }
        }
        /// <summary>
        /// Enthält die beantwortete Anfrage im Klartext.
        /// </summary>
        internal override GeneratedByXsd.BlockType ResponseBlock
        {
            get { return responseBlock; }
            set
            {
                // The base setter must run first so that Result reads the new block instead of the
                // previous one.
                base.ResponseBlock = value;
                var result = (Result as MSC_TickData);

                if (result != null)
                {
                    // Holding canceledLock keeps a cancellation from slipping in between the
                    // Canceled check and the start of a follow-up request.
                    lock (canceledLock)
                    {
                        if (!Canceled)
                        {
                            // Die Enddaten der Anfrage übernehmen
                            bool lastRequest = !result.nextRequestEnd.HasValue;

                            // Neither the received limit nor the inserted limit may be reached
                            // before data is filled in; otherwise the answer is dropped and no
                            // follow-up request is started.
                            if (!MaxCountExceeded)
                            {
                                if (!InsertedCountExceeded)
                                {
                                    // Tradetype des Requests wird für alle erhaltenen QL2

                                    if(Result.items.GetType() == typeof(BinaryTimeseries))
                                    {
                                        ((BinaryTimeseries)Result.items).TickType = GetProtobufTradeType();
                                    }
                                    

                                    // lastRequest is true only when the service sent no
                                    // nextRequestEnd, meaning this answer ends the series.
                                    FillDataSeriesInternal(dataSeries, Result.items, ignoreCount, ignoreTradeIdentifier, lastRequest);

                                    // Überprüfen, ob die maximale Anzahl an Datensätzen einzufügender Records erreicht wurde
                                    if (!InsertedCountExceeded)
                                    {
                                        // Überprüfen, ob ein weiterer Request nötig ist
                                        if (!lastRequest)
                                        {
                                            // Registering before the sub-request starts keeps the
                                            // parent request counted as pending until one of the
                                            // callbacks below unregisters it.
                                            Request.RegisterSubRequestsPending(this);

                                            // Sub-Request setzen
                                            XmlInterfaceRequestBase<object> subRequest = CreateSubRequest<Object>(subRequest_SucceededCallback, subRequest_FailedCallback, null);
                                            // The clone keeps the ignoreTradeIdentifier value of
                                            // this instance for the follow-up request.
                                            IntradayParametersBase subRequestParameters = Clone();
                                            // Only the end moves to the value sent by the service;
                                            // start, aggregation and aggregateCount stay the same
                                            // for the follow-up request.
                                            subRequestParameters.endDateTime = result.nextRequestEnd.Value;
                                            subRequest.Add(subRequestParameters);
                                            // The parent link makes ReceivedCount, InsertedCount,
                                            // MaxCountExceeded and Canceled of the follow-up
                                            // request take this chain into account, so limits and
                                            // cancellation apply across all linked requests.
                                            subRequestParameters.parentParameters = this;

                                            // Starts the next request only after the parameters
                                            // are fully set up, because the callbacks resolve them
                                            // through request[Id].
                                            Request.BeginSubRequest(subRequest);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Zum Einstellen der Obergrenze zu empfangender Zeitreihenelemente für diese und alle folgenden Anfragen.
        /// </summary>
        public override int ReceivedCount
        {
            get
            {
                if (parentParameters != null)
                {
                    // Adds the parent total to this instance's own counter. Example: a parent
                    // total of 500 and 200 received here gives 700.
                    return (parentParameters.ReceivedCount + receivedCount);
                }
                else return base.ReceivedCount;
            }
        }
        /// <summary>
        /// Zum Einstellen der Obergrenze einzufügender Zeitreihenelemente für diese und alle folgenden Anfragen.
        /// </summary>
        public override int InsertedCount
        {
            get
            {
                if (parentParameters != null)
                {
                    // Adds the parent total to this instance's own counter, so aggregateCount
                    // limits the whole chain and not a single answer.
                    return (parentParameters.InsertedCount + insertedCount);
                }
                else return base.InsertedCount;
            }
        }
        /// <summary>
        /// Zum Prüfen, ob die maximal einzufügende Anzahl an Zeitreihenelementen erreicht wurde.
        /// </summary>
        public override bool InsertedCountExceeded
        {
            // An aggregateCount of 0 or less means there is no limit, so this is never true in
            // that case.
            get { return ((aggregateCount > 0) && (InsertedCount >= aggregateCount)); }
        }
        /// <summary>
        /// Abfrage ob Maximalanzahl an empfangbaren Zeitreihenelementen erreicht.
        /// </summary>
        public override bool MaxCountExceeded
        {
            get
            {
                // Reads the parent's field and not its property, so only a flag set directly on
                // the parent counts here.
                if ((parentParameters != null) && (parentParameters.maxCountExceeded))
                {
                    return true;
                }
                else return base.MaxCountExceeded;
            }
        }
        /// <summary>
        /// Zum Einstellen oder Ermitteln des Zustands von Canceled.
        /// </summary>
        public override bool Canceled
        {
            get
            {
                // Cancelling any request earlier in the chain also cancels every follow-up
                // request.
                if ((parentParameters != null) && (parentParameters.Canceled))
                {
                    return true;
                }
                else return base.Canceled;
            }
        }

        /// <summary>
        /// Erstellt die für den XML-String notwendige Requested-Block-Anweisung.
        /// </summary>
        /// <param name="instrument">Anzufragendes Symbol</param>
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

                fullRequestedBlock.key = "MSC_TickData";
                fullRequestedBlock.id = Id;

                var paramaterList = new List<RequestedBlockTypeParameter>();

                // Only the PROTOBUF format sets this flag; it selects the wider day limit for
                // numTrades further down.
                var binaryData = false;
                switch(Request.Config.TickDataFormat)
                {
                    case "PROTOBUF":
                        paramaterList.Add(new RequestedBlockTypeParameter("format", "PROTOBUF"));
                        // Im PROTOBUF-Format werden evtl. binäre Zeitreihen geliefert.
                        binaryData = true;
                        break;
                    case "XML":
                        paramaterList.Add(new RequestedBlockTypeParameter("format", "XML"));
                        break;
                    default:
                        // An unknown format only writes a log entry. No format parameter is sent,
                        // so the service answers with its default.
                        var msg = "IntradayParametersBase: Unbekanntes MscTickDataFormat '" + Request.Config.TickDataFormat + "'. Parameter wird nicht gesetzt.";
                        MarketManager.Core.AppUtils.Logger.Info(msg);
                        // kein format setzen => xml !
                        break;
                }

                paramaterList.Add(new RequestedBlockTypeParameter("symbol", instrument));
                paramaterList.Add(new RequestedBlockTypeParameter("symbolStrategy", "vwdcode"));
                paramaterList.Add(new RequestedBlockTypeParameter("aggregation", aggregation));
                paramaterList.Add(new RequestedBlockTypeParameter("start", startDateTime.ToString(dateTimeFormatString)));

                // DateTime.MinValue means no end was given, so the end parameter is left out.
                if(endDateTime != DateTime.MinValue)
                {
                    paramaterList.Add(new RequestedBlockTypeParameter("end", endDateTime.ToString(dateTimeFormatString)));
                }
 
                paramaterList.Add(new RequestedBlockTypeParameter("type", timeSeriesValues.ToString().ToUpper()));

                if(aggregateCount > 0)
                {
                    // Beim rekursiven Abfragen erhöhte Sicherheitsmaßnahmen, um ein Dauerendlosloop zu verhindern
                    if(binaryData)
                    {
                        // numTrades is sent only for ranges of 14 whole days or less with binary
                        // data (7 days with XML). TimeSpan.Days truncates, so 14 days and 23 hours
                        // still counts as 14.
                        if((endDateTime - startDateTime).Days <= 14)
                        {
                            paramaterList.Add(new RequestedBlockTypeParameter("numTrades", aggregateCount.ToString()));
                        }
                    }
                    else
                    {
                        if((endDateTime - startDateTime).Days <= 7)
                        {
                            paramaterList.Add(new RequestedBlockTypeParameter("numTrades", aggregateCount.ToString()));
                        }
                    }
                }

                paramaterList.Add(new RequestedBlockTypeParameter("tickType", TickTypeAsString));
                
                fullRequestedBlock.parameter = paramaterList.ToArray();

                requestedBlock = fullRequestedBlock;
            }

            base.CreateRequestedBlock(instrument, secType);
        }
        /// <summary>
        /// Legt eine an dieser XmlInterfaceRequestBase geknüpfte XmlInterfaceRequestBase an.
        /// Wird benötigt, wenn die Zeitreihe des vorhergehenden Requests aufgrund der Record-Obergrenze unvollständig war.
        /// </summary>
        /// <typeparam name="T">Datentyp des userdatas</typeparam>
        /// <param name="succeededCallback">Funktion, welche bei Erfolg aufgerufen wird.</param>
        /// <param name="failedCallback">Funktion, welche im Fehlerfall aufgerufen wird.</param>
        /// <param name="userData">Zusätzlicher Datensatz, der beim erfolgreichen oder unerfolgreichen Callback als Parameter zurückgegeben wird.</param>
        /// <returns>eine angeknüpfte XmlInterfaceRequestBase</returns>
        protected virtual XmlInterfaceRequestBase<T> CreateSubRequest<T>(XmlInterfaceRequestBase<T>.XmlInterfaceSucceededCallbackDelegate succeededCallback, XmlInterfaceRequestBase<T>.XmlInterfaceFailedCallbackDelegate failedCallback, T userData)
        {
            // The sub-request gets the authentication, locales and configuration of the current
            // request, so the follow-up request runs with the same settings.
            XmlInterfaceRequestBase<T> subRequest = new XmlInterfaceRequestBase<T>(succeededCallback, failedCallback, userData);

            if (Request != null)
            {
                subRequest.Authentication = Request.Authentication;
                subRequest.AuthenticationType = Request.AuthenticationType;
                subRequest.Locales = Request.Locales;
                subRequest.Config.Copy(Request.Config);
            }

            return subRequest;
        }
        /// <summary>
        /// Übernimmt die Zählerstände des erfolgreichen Sub-Requests und meldet diesen ab.
        /// </summary>
        /// <param name="request"></param>
        private void subRequest_SucceededCallback(XmlInterfaceRequestBase<Object> request)
        {
            // The sub-request holds the clone under the same Id, so this lookup returns the
            // follow-up parameters.
            IntradayParametersBase response = (IntradayParametersBase)request[Id];

            // Erlaubte Abfragehoechstzahlen werden ggf. hier aktualisiert.
            receivedCount += response.receivedCount;
            // The sub-request's counters are added to this instance. Its ReceivedCount and
            // InsertedCount properties also add the parent total, so only the raw fields are read
            // here.
            insertedCount += response.insertedCount;

            if(response.maxCountExceeded)
            {
                // The flag is only ever set here, never cleared, so once a sub-request exceeds the
                // limit the whole chain keeps that state.
                maxCountExceeded = true;
            }

            // Passing null instead of an exception marks the sub-request as completed without
            // error.
            Request.UnregisterSubRequestsPending(this, null);
        }

        private void subRequest_FailedCallback(XmlInterfaceRequestBase<Object> request, Exception ex)
        {
            // The exception is passed on so the parent request can report the failure; the
            // counters are not changed.
            Request.UnregisterSubRequestsPending(this, ex);
        }

        /// <summary>
        /// Ermittelt den Protobuf-Typ der gelieferten Zeitreihenelemente; kann von abgeleiteten Klassen überschrieben werden.
        /// </summary>
        /// <returns></returns>
        public virtual Type GetProtobufTradeType()
        {
            // Requires a response block to be set; if Result is null, this throws.
            switch(Result.type)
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
                    // Unknown element types map to object, so binary data of that kind is not read
                    // as a known protobuf type.
                    return typeof(object);
            }
        }

        /// <summary>
        /// Erstellt eine Kopie der Parameter, z.B. für rekursive Folgeanfragen.
        /// </summary>
        public virtual IntradayParametersBase Clone()
        {
            // parentParameters is not copied; the caller sets the parent link itself.
            return new IntradayParametersBase(Id, Instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, ignoreTradeIdentifier, aggregateCount, dataSeries, tickType);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
